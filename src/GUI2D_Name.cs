/*
 * Draws a name tag and health bar over a networked soldier that this machine does not own,
 * projecting world targets to the screen on each OnGUI call. The cameras are looked up from the
 * server's real_player and looked up again on each call while still missing. When the aim camera
 * is active, the tag is drawn through it and the method returns. Otherwise, if a main camera was
 * found, a group-filtered tag is drawn through Camera.main with fixed offsets. GUI.skin is global,
 * so its font, colours and background are set for drawing and then put back.
 */
using UnityEngine;

public class GUI2D_Name : MonoBehaviour {
    public Camera cam_ads;
    private Camera cam_main;
    public Transform hip_body;
    public Transform soldier;
    public Transform first_person;
    public Transform real_player;
    public Transform name_target;
    public Transform health_target;
    public int x_n = 150;
    public int y_n = 50;
    public Font font;
    public Font font2;
    public int font_size;
    private string name = string.Empty;
    public Color32 HP_BG_color = new Color32(0,0,0,255);
    public Color32 HP_BAR_color = new Color32(0,0,0,255);
    private Texture2D HP_BG_texture;
    private Texture2D HP_BAR_texture;
    private player_health script_health;
    private Server script_server;

    /// <summary>
    /// Builds 1x1 textures from the two colours; GUI.Label stretches a label background over its
    /// whole rect, so each texture becomes a solid bar of any size.
    /// </summary>
    private void Start() {
        script_server = GameObject.Find("server").GetComponent<Server>();
        HP_BG_texture = new Texture2D(1, 1, TextureFormat.ARGB32, true);
        HP_BAR_texture = new Texture2D(1, 1, TextureFormat.ARGB32, true);
        HP_BG_texture.SetPixel(0, 0, HP_BG_color);
        HP_BG_texture.Apply();
        HP_BAR_texture.SetPixel(0, 0, HP_BAR_color);
        HP_BAR_texture.Apply();
        script_health = first_person.GetComponent<player_health>();
    }

    private void OnGUI() {
        // The lookups sit in try blocks because real_player or its components may not exist yet;
        // any exception is ignored and the lookup runs again on the next OnGUI.
        if (cam_ads == null) {
            try {
                real_player = script_server.real_player;
                cam_ads = real_player.GetComponent<server_link>().camera_zoom.camera;
            }
            catch {}
        }
        if (cam_main == null) {
            try {
                real_player = script_server.real_player;
                cam_main = real_player.GetComponent<shoot_alert>().cam;
            }
            catch {}
        }
        if (cam_ads != null) {
            // The return below is reached only inside this branch, so when the aim camera is
            // inactive, drawing falls through to the main-camera path.
            if (cam_ads.active && !soldier.networkView.isMine) {
                if (soldier.position.y < 10000f) {
                    name = soldier.name;
                    Vector3 name_screen = cam_ads.WorldToScreenPoint(name_target.position);
                    // Screen points count y from the bottom and GUI rects count from the top, so y
                    // is flipped: on a 768-high screen, a point at y 700 is drawn at 68.
                    name_screen.y = Screen.height - name_screen.y;
                    Vector3 health_screen = cam_ads.WorldToScreenPoint(health_target.position);
                    health_screen.y = Screen.height - health_screen.y;
                    Vector3 name_viewport = cam_ads.WorldToViewportPoint(name_target.position);
                    GUI.skin.label.font = font;
                    GUI.skin.label.fontSize = font_size;
                    // Viewport x and y within 0..1 and a positive z mean the target is on screen
                    // and in front of the camera; points behind the camera also get screen
                    // coordinates, so z must be checked.
                    if (name_viewport.x >= 0f && name_viewport.x <= 1f && name_viewport.y >= 0f && name_viewport.y <= 1f && name_viewport.z > 0f) {
                        GUI.skin.label.alignment = TextAnchor.UpperCenter;
                        GUI.skin.label.normal.textColor = Color.black;
                        // The black copy is drawn 2 pixels right of and below the coloured one as
                        // a shadow; with x_n at 150, the 300-wide centred label lands centred on
                        // the target.
                        GUI.Label(new Rect(name_screen.x - (x_n - 2), name_screen.y - 33f, 300f, 100f), name);
                        GUI.skin.label.normal.textColor = new Color32(180,255,0,255);
                        GUI.Label(new Rect(name_screen.x - x_n, name_screen.y - 35f, 300f, 100f), name);
                        GUI.skin.label.normal.background = HP_BG_texture;
                        // The bar takes its x from health_target and its y from the name point;
                        // the 50-pixel background is drawn first and the fill is drawn over it.
                        GUI.Label(new Rect(health_screen.x - 25f, name_screen.y - 5f, 50f, 2f), string.Empty);
                        GUI.skin.label.normal.background = HP_BAR_texture;
                        // The width scales HP_S to 50 pixels: HP_S 100 gives 50 and HP_S 60 gives
                        // 30.
                        GUI.Label(new Rect(health_screen.x - 25f, name_screen.y - 5f, script_health.HP_S * 50 / 100 , 2f), string.Empty);
                        GUI.skin.label.normal.background = null;
                        GUI.skin.label.alignment = TextAnchor.UpperRight;
                    }
                    GUI.skin.label.normal.textColor = Color.white;
                    GUI.skin.label.font = font2;
                    return;
                }
            }
            if (cam_main != null && !soldier.networkView.isMine) {
                if (soldier.position.y < 10000f) {
                    // Because && binds tighter than ||, the HP_S != 0 test applies only to the
                    // Group_player 2 and layer 12 case.
                    if (script_server.Group_player == 1 && hip_body.gameObject.layer == 11 || 
                        script_server.Group_player == 2 && hip_body.gameObject.layer == 12 && script_health.HP_S != 0) {
                        name = soldier.name;
                        // cam_main only decides whether this branch runs; the projection itself
                        // uses Camera.main.
                        Vector3 name_screen = Camera.main.WorldToScreenPoint(name_target.position);
                        name_screen.y = Screen.height - name_screen.y;
                        Vector3 health_screen = Camera.main.WorldToScreenPoint(health_target.position);
                        health_screen.y = Screen.height - health_screen.y;
                        Vector3 name_viewport = Camera.main.WorldToViewportPoint(name_target.position);
                        GUI.skin.label.font = font;
                        GUI.skin.label.fontSize = font_size;
                        if (name_viewport.x >= 0f && name_viewport.x <= 1f && name_viewport.y >= 0f && name_viewport.y <= 1f && name_viewport.z > 0f) {
                            GUI.skin.label.normal.textColor = Color.black;
                            // This path uses fixed offsets instead of x_n, and it draws the bar 10
                            // pixels below the name point instead of 5 above it.
                            GUI.Label(new Rect(name_screen.x - 148f, name_screen.y - 48f, 300f, 100f), name);
                            GUI.skin.label.normal.textColor = new Color32(180,255,0,255);
                            GUI.Label(new Rect(name_screen.x - 150f, name_screen.y - 50f, 300f, 100f), name);
                            GUI.skin.label.normal.background = HP_BG_texture;
                            GUI.Label(new Rect(health_screen.x - 25f, name_screen.y + 10f, 50f, 2f), string.Empty);
                            GUI.skin.label.normal.background = HP_BAR_texture;
                            GUI.Label(new Rect(health_screen.x - 25f, name_screen.y + 10f, script_health.HP_S * 50 / 100, 2f), string.Empty);
                            GUI.skin.label.normal.background = null;
                        }
                        GUI.skin.label.normal.textColor = Color.white;
                        GUI.skin.label.font = font2;
                    }
                }
            }
        }
    }

}
