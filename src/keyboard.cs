/*
 * Draws a full-screen on-screen keyboard laid out on a 1024x768 virtual canvas and scaled to the
 * real screen through GUI.matrix. Each OnGUI call draws buttons for digits, the character table,
 * backspace, DONE and a wide blank key. The GUI.Button results are not used here; the text field
 * at the top is the only state the GUI changes, capped at 100 characters.
 */
using UnityEngine;

public class keyboard : MonoBehaviour {
    public Font font;
    public GUISkin skin;
    public char back_space;
    public char smile;
    public int font_size = 20;
    /// <summary>
    /// The rows below index into this table: entries 0 to 9 fill the second row, 10 to 18 the
    /// third, 19 to 29 the fourth, and 30 to 35 the bottom row. All 36 entries are used, and their
    /// order sets the layout.
    /// </summary>
    private string[] keyboard_characters = new string[]{
        "q", 
        "w", 
        "e", 
        "r", 
        "t", 
        "y", 
        "u", 
        "i", 
        "o", 
        "p", 
        "a", 
        "s", 
        "d", 
        "f", 
        "g", 
        "h", 
        "j", 
        "k", 
        "l", 
        "*", 
        "z", 
        "x", 
        "c", 
        "v", 
        "b", 
        "n", 
        "m", 
        ",", 
        ".", 
        ":", 
        ":-)", 
        "$", 
        "/", 
        "_", 
        "-", 
        "@"
    };
    public int back_space_code = 0x2190;
    public int smile_code = 0x263a;
    private string textfield = string.Empty;
    private float X = 1024f;
    private float Y = 768f;
	
    private void Start() {
        // Turns the code fields into characters; slot 30 is overwritten with the smile character,
        // so the ':-)' text is never shown.
        back_space = (char)back_space_code;
        smile = (char)smile_code;
        keyboard_characters[30] = smile.ToString();
    }

    private void Update() {
    }

    private void OnGUI() {
        // Scales x by Screen.width/1024 and y by Screen.height/768; on a 2048x1536 screen, a
        // button at x 23 lands at 46.
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1f * Screen.width / X, 1f * Screen.height / Y, 1f));
        GUI.skin.button.font = font;
        GUI.skin.button.fontSize = font_size;
        GUI.skin.box.normal.background = skin.GetStyle("button").normal.background;
        GUI.Box(new Rect(0f, Y / 2f - 40f, X, Y / 2f + 40f), string.Empty);
        GUI.skin.button.normal.background = skin.GetStyle("button").normal.background;
        for (int i = 0; i < 10; i++) {
            GUI.Button(new Rect(23 + i * 99, Y / 2f - 20f, 88f, 70f), i.ToString());
        }
        for (int i = 0; i < 10; i++) {
            GUI.Button(new Rect(23 + i * 90, Y / 2f + 60f, 80f, 70f), keyboard_characters[i]);
        }
        // A larger font is set for the backspace and smile keys and then reset to font_size.
        GUI.skin.button.fontSize = font_size + 10;
        GUI.Button(new Rect(923f, Y / 2f + 60f, 80f, 70f), back_space.ToString());
        GUI.skin.button.fontSize = font_size;
        for (int i = 0; i < 9; i++) {
            GUI.Button(new Rect(70 + i * 90, Y / 2f + 140f, 80f, 70f), keyboard_characters[i + 10]);
        }
        GUI.Button(new Rect(880f, Y / 2f + 140f, 123f, 70f), "DONE");
        for (int i = 0; i < 11; i++) {
            GUI.Button(new Rect(23 + i * 90, Y / 2f + 220f, 80f, 70f), keyboard_characters[i + 19]);
        }
        GUI.skin.button.fontSize = font_size + 20;
        GUI.Button(new Rect(23f, Y / 2f + 300f, 80f, 70f), keyboard_characters[30]);
        GUI.skin.button.fontSize = font_size;
        for (int i = 1; i < 3; i++) {
            GUI.Button(new Rect(23 + i * 90, Y / 2f + 300f, 80f, 70f), keyboard_characters[i + 30]);
        }
        for (int i = 0; i < 3; i++) {
            GUI.Button(new Rect(743 + i * 90, Y / 2f + 300f, 80f, 70f), keyboard_characters[i + 33]);
        }
        GUI.Button(new Rect(293f, Y / 2f + 300f, 440f, 70f), string.Empty);
        GUI.skin.textField.font = font;
        GUI.skin.textField.fontSize = font_size;
        textfield = GUI.TextField(new Rect(20f, 20f, 200f, 50f), textfield, 100);
    }
}
