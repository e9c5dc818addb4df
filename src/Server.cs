using UnityEngine;
using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;

public class Server : MonoBehaviour {

//-------------------------------------------------------------------
/* PUBLIC VARIABLES : */

	//NETWORK :
	
	const string typeName = "CYVEBEXServerGamesBlackAndWhitetest";
	string gameName = "blackandwhitetest";
	public int connectPort = 31000;
	public string ipaddress = "127.0.0.1";
	public int playerMax = 12;

	string server_details = String.Empty;
	public HostData[] hostList = new HostData[20];

	
		public Transform player;
		public GameObject joysticks;
       	public AudioSource chat_alarm;
		public Transform real_player;

	public int Group_player = 0;
	public int pose_player = 0;



		bool server_connected;
		public int server_num = 0;


		bool isRefreshingHostList = false;
		int server_group = 0;


	//-----------------

	//GUIS :

	public GUISkin skin;
	public Font font;
	public int font_size = 22;
	float X = 1024;
	float Y = 768;

	public bool show_result=false;
		public bool show_menu = false;
		public bool show_WinMessage = false;
	
	public bool show_helpMessage= true;
	
	public bool show_endMessage= false;
		public bool show_ask = false;
		
		
	
		public int endMessageNumber = 0;
		float alpha_endMessage= 1;
	
		public Texture2D up_messagegui;
		
		public Texture2D button_normal;
		public Texture2D button_hover;

		public Texture2D white_icon;	
		public Texture2D black_icon;
		public Texture2D white_die;	
		public Texture2D black_die;

		public Texture2D loading_bg;
		
		public EasyButton next_btn;	
		public EasyButton menu_btn;	
		public EasyButton shop_btn;	
		public EasyButton change_btn;

		public EasyButton[] easy_buttons;
		
		public EasyJoystick[] easy_joysticks;

	float round_timer;
	bool timer_stop = false;
	bool invert_timer_stop = false;
	bool remaining_timer_stop = false;
	int minute;
	int second;
		int con_second;
		float sleep_timer;
		float round_timer_amount = 240;
		
		float sleep_amount = 60;
		
		
		

	//-----------------

	//GAME :
		public List<bool> groupOnePositions = new List<bool>();
		public List<bool> groupTwoPositions = new List<bool>();
		

	public int round_number = 0;
	public int count_player = 0;
	public int groupOneCount= 0;
	public int groupTwoCount = 0;
	public int playerGroupOne = 0;
	public int playerGroupTwo = 0;
	
	public int groupOneWinners = 0;
	public int groupTwoWinners = 0;

		public roundStatus_enum roundStatus;

	public List<players_info_class> players_info = new List<players_info_class>();
	public List<players_totalInfo_class> players_toalInfo = new List<players_totalInfo_class>();
	public List<players_totalInfo_class> GroupRanking = new List<players_totalInfo_class>();


	

	public Color32 red_color = new Color32(125,125,125,200);	
	public Color32 gray_color = new Color32(125,125,125,200);
	public Color32 balck_color = new Color32(0,0,0,200);	
	public Color32 white_color = new Color32(255,255,255,200);
	public Color32 balck_color_hover = new Color32(0,0,0,200);	
	public Color32 white_color_hover = new Color32(255,255,255,200);

	Texture2D guis_bg_red;
	Texture2D guis_bg_gray;
	Texture2D guis_bg_black;
	Texture2D guis_bg_blackHover;
	Texture2D guis_bg_white;
	Texture2D guis_bg_whiteHover;

	
		string[] persian_words = {"سیاه","سفید","نفر","برد","در حال انتظار","بازگشت","خروج","کشتن : ","مردن : ","راند","پینگ شما : ","ستاره کل : ","رمز ورود","ورود","رمز 4 رقمی","انتخاب گروه","آره","نه","لطفا کمی صبر نمایید ...","گروه خود را انتخاب نمایید","شما در حالت انتظار قرار دارید. و راند قبلی هنوز به اتمام نرسیده است.","لطفا تا شروع راند بعد منتظر بمانید. و از بخواب رفتن دستگاه خود","جلوگیری نمایید.","باشه"};
		
		string[] mode_names = {"در حال انتظار","شمارش معکوس","در حال بازی","پایان"};
		string[] end_messages = {"گروه سیاه برنده شد","گروه سفید برنده شد","مساوی","شروع","گروه سیاه برنده بازی می باشد","گروه سفید برنده بازی می باشد","آیا تمایل به ترک بازی و دیدن تبلیغ مورد نظر را دارید؟"};

		
		public Texture2D bg_progressbar;
		public Texture2D progressbar_texture;
	public Color32 bg_progressbar_color = new Color32(0,222,255,200);	
	public Color32 progressbar_color = new Color32(0,222,255,200);

		int mode_number = 0;
		


	public AudioClip[] audio_clips;

		 	
//-----------------
//CHAT :
	public int serverMessgaeNum = 0;
		public string[] messageWords = {"گروه","سیاه","سفید","کشته شد","توسط","از گروه","به","رفت","به گروه","پیوست","بازی را ترک کرد"};
		public string[] serverMessageEvents = {String.Empty,String.Empty,String.Empty,String.Empty,String.Empty};

		public string[] serverMessageEvents_shaow = {String.Empty,String.Empty,String.Empty,String.Empty,String.Empty};
		
				
		
		
	
		public int serverMessageLength = 5;
		public float removeTimer = 0;
		public float removeTimerAmount = 1;

		public bool stop_removeTimer = false;
		
		public server_modes server_mode;
		
		
	[HideInInspector]
	public TouchScreenKeyboard keyboard;
	[HideInInspector]
	public string chatField = String.Empty;
		public bool show_chat_field = false;
		public bool stop_chat_field = false;
		string[,] chatMessages = {{String.Empty,String.Empty},{String.Empty,String.Empty},{String.Empty,String.Empty},{String.Empty,String.Empty},{String.Empty,String.Empty},{String.Empty,String.Empty},{String.Empty,String.Empty},{String.Empty,String.Empty},{String.Empty,String.Empty}};
		int chatMaxLength = 30;
		int chatMessageNum = 0;
		int chatMessageLength = 9;
		float chatTimer = 0;
		float chatTimerAmount = 12;
	
		[HideInInspector]
		public float activeTimer = 0;
		[HideInInspector]
		public float activeTimerAmount = 0.15f;

//-----------------
//PING :

		public int ping;
		public int ping_limit;
		public float ping_timer = 5;
		public float ping_timerAmount = 5;
		public float limit_test = 5;
//-----------------

	ToFarsi farsi;
	Menu_Details script_menu;
		chat_filter script_fillter;
		player_shoot script_shoot;
	FPSInputController script_fps;
		player_controller script_controller;
		player_anim script_anim;

public JoystickEvent script_joystick;
	public Ammo_Box script_ammo;


	public camera_ads script_ads;

		string pass = String.Empty;
		
		Regex rgx_number = new Regex("[^0-9]");

//-------------------

//LOADING :
public bool loading = false;
AsyncOperation async;

//-------------------
//-------------------------------------------------------------------

	void Start() {

		guis_bg_red = new Texture2D (1,1,TextureFormat.ARGB32,true);
		guis_bg_gray = new Texture2D (1,1,TextureFormat.ARGB32,true);
		guis_bg_black = new Texture2D (1,1,TextureFormat.ARGB32,true);
		guis_bg_white = new Texture2D (1,1,TextureFormat.ARGB32,true);
		guis_bg_blackHover = new Texture2D (1,1,TextureFormat.ARGB32,true);
		guis_bg_whiteHover = new Texture2D (1,1,TextureFormat.ARGB32,true);
		bg_progressbar = new Texture2D (1,1,TextureFormat.ARGB32,true);
		progressbar_texture = new Texture2D (1,1,TextureFormat.ARGB32,true);

		guis_bg_red.SetPixel(0,0,red_color);
		guis_bg_red.Apply();
		guis_bg_gray.SetPixel(0,0,gray_color);
		guis_bg_gray.Apply();
		guis_bg_black.SetPixel(0,0,balck_color);
		guis_bg_black.Apply();
		guis_bg_white.SetPixel(0,0,white_color);
		guis_bg_white.Apply();
		guis_bg_blackHover.SetPixel(0,0,balck_color_hover);
		guis_bg_blackHover.Apply();
		guis_bg_whiteHover.SetPixel(0,0,white_color_hover);
		guis_bg_whiteHover.Apply();
		bg_progressbar.SetPixel(0,0,bg_progressbar_color);
		bg_progressbar.Apply();
		progressbar_texture.SetPixel(0,0,progressbar_color);
		progressbar_texture.Apply();

		farsi = GetComponent<ToFarsi>();

		for(int i = 0; i < persian_words.Length; i++) {
			persian_words[i] = farsi.tabdilfarsi(true,persian_words[i]);	
		}
		for(int i = 0; i < mode_names.Length; i++) {
			mode_names[i] = farsi.tabdilfarsi(true,mode_names[i]);	
		}
		for(int i = 0; i < end_messages.Length; i++) {
			end_messages[i] = farsi.tabdilfarsi(true,end_messages[i]);	
		}
		for(int i = 0; i < messageWords.Length; i++) {
			messageWords[i] = farsi.tabdilfarsi(true,messageWords[i]);	
		}

		for(int i = 0; i < serverMessageEvents.Length; i++) {
		serverMessageEvents[i] = String.Empty;
		serverMessageEvents_shaow[i] = String.Empty;}
		chatField = String.Empty;
		script_fillter = GetComponent<chat_filter>();
		
		joysticks=GameObject.Find("joysticks");
		script_menu=GameObject.Find("menu_details").GetComponent<Menu_Details>();
		
		hostList[0] = script_menu.server_data;
		if (hostList[0].passwordProtected==false){JoinServer(hostList[0]);}
}



// Update is called once per frame

	void Update () {

               if (isRefreshingHostList && MasterServer.PollHostList().Length > 0){
			isRefreshingHostList = false;
			hostList = MasterServer.PollHostList();
			server_num = hostList.Length;
		}
		

		

		if (Input.GetKeyDown(KeyCode.Tab)&&Group_player!=0) {
			if (!show_menu) {
				script_shoot.shopping=false;
				show_menu = true;
			}
			else {show_menu = false;show_ask=false;}
		}
	

		if (!show_chat_field && !stop_chat_field) {
			if (Input.GetKeyDown(KeyCode.Return)) {
			}
		}
		else if (show_chat_field && !stop_chat_field) {
			if (keyboard.done) {
				chatField = keyboard.text;
							if (chatField.Length>chatMaxLength) {chatField = chatField.Substring(0,chatMaxLength);}
							
				chatField = script_fillter.checkText(chatField);
				
				

							networkView.RPC("addNewChatMessage", RPCMode.All, chatField,Group_player,real_player.name);
				show_chat_field = false;
				chatField = String.Empty;

							if (!show_result && server_mode != server_modes.advertisment) {script_joystick.enable_joystick();}
			}
			else {
				if (keyboard.wasCanceled) {
					show_chat_field = false;
					chatField = String.Empty;

                                        if (!show_result && server_mode != server_modes.advertisment) {script_joystick.enable_joystick();}
				}
			}
		}
		if (stop_chat_field) {show_chat_field = false;}


		#if UNITY_ANDROID
		if (Application.platform == RuntimePlatform.Android) {
				if (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Moved ||  Input.GetTouch(0).phase == TouchPhase.Ended)) {sleep_timer = sleep_amount;}
		}
		#endif
		#if UNITY_IPHONE
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
						if (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Moved ||  Input.GetTouch(0).phase == TouchPhase.Ended)) {sleep_timer = sleep_amount;}
		}
		#endif
	}
//-------------------



//-------------------
//MAIN GUIS FUNCTION:
	void OnGUI () {
	

		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (1.0f*Screen.width/X, 1.0f*Screen.height/Y, 1));
		GUI.skin = skin;
		GUI.skin.label.font=font;
		GUI.skin.label.fontSize=font_size;
		GUI.skin.button.font=font;
		GUI.skin.button.fontSize=font_size;
		GUI.skin.textField.font=font;
		GUI.skin.textField.fontSize=font_size;

		GUI.skin.button.normal.background = button_normal;
		GUI.skin.button.hover.background = button_hover;
		GUI.skin.button.active.background = button_hover;
		GUI.skin.button.onNormal.background = button_hover;
		GUI.skin.button.onHover.background = button_hover;
		GUI.skin.button.onActive.background = button_hover;

		GUI.skin.button.normal.textColor = new Color32(255,255,255,200);
		GUI.skin.button.hover.textColor = new Color32(10,10,10,200);
		GUI.skin.button.active.textColor = new Color32(255,255,255,200);
		GUI.skin.button.onNormal.textColor = new Color32(255,255,255,200);
		GUI.skin.button.onHover.textColor = new Color32(10,10,10,200);
		GUI.skin.button.onActive.textColor = new Color32(255,255,255,200);


	



		if (!loading) {
		
		GUI.depth=-10;
			if (!server_connected && hostList[0].passwordProtected == true) {
				GUI.skin.box.normal.background = guis_bg_black;
				GUI.Box(new Rect(X/2-200,Y/2-150,400,300),"");
			GUI.SetNextControlName("pass");
			GUI.skin.label.normal.background=null;
			GUI.skin.label.alignment=TextAnchor.UpperRight;
			GUI.skin.label.normal.textColor=Color.black;
			GUI.Label(new Rect(X/2-100, Y/2-100, 200, 50), persian_words[12]);
			GUI.Label(new Rect(X/2-100, Y/2-100, 200, 50), "<color=#888888>"+persian_words[12]+"</color>");
			GUI.skin.label.alignment=TextAnchor.UpperLeft;
			if (pass.Length!=0 || GUI.GetNameOfFocusedControl() == "pass") {
				GUI.skin.textField.alignment=TextAnchor.MiddleLeft;
					pass = GUI.TextField(new Rect(X/2-100, Y/2-60, 200, 50), pass);
						pass = rgx_number.Replace(pass, String.Empty);
			}
			else {
				GUI.skin.textField.alignment=TextAnchor.MiddleRight;
				GUI.TextField(new Rect(X/2-100, Y/2-60, 200, 50), persian_words[14]);
				GUI.skin.textField.alignment=TextAnchor.MiddleLeft;
			}
			if (GUI.Button(new Rect(X/2-75, Y/2+20, 150, 50), persian_words[13])) {
				JoinServer(hostList[0]);
			}
		}

		if (server_connected && Group_player==0 && !show_menu && !show_result) {
				GUI.skin.label.alignment=TextAnchor.MiddleCenter;
				GUI.skin.label.fontSize=font_size+2;
						GUI.skin.label.normal.textColor=Color.black;
						GUI.Label(new Rect(X-268, 100+2, 240, 70), persian_words[19]);
						GUI.skin.label.normal.textColor=Color.white;
						GUI.skin.label.normal.background=up_messagegui;
						GUI.Label(new Rect(X-270, 100, 240, 70), persian_words[19]);
				GUI.skin.label.alignment=TextAnchor.UpperRight;
				GUI.skin.label.normal.background=null;
		}

				if (server_connected && Group_player!=0 && !show_menu  && !show_result && !script_shoot.shopping) {
						GUI.skin.label.alignment=TextAnchor.UpperRight;
						GUI.skin.label.normal.background=null;
						GUI.skin.label.fontSize=font_size;
					
				int con = 0;
						GUI.depth=10;
						for (int i=0; i<serverMessageEvents.Length;i++) {
							if (serverMessageEvents[i]!=string.Empty) {
								GUI.skin.label.normal.textColor=Color.black; GUI.Label(new Rect(X - 1022, 122+(30*con), 1000, 50), "<b>"+serverMessageEvents_shaow[i]+"</b>");
								GUI.Label(new Rect(X - 1020, 120+(30*con), 1000, 50), serverMessageEvents[i]);
								GUI.skin.label.normal.textColor=Color.white;
								GUI.skin.label.normal.background=null;
								con+=1;
							}
						}
						
						GUI.skin.label.alignment=TextAnchor.UpperLeft;
						con = 0;
							for (int i = 0 ; i < chatMessageLength; i++) {
						if (chatMessages[i,0]!=string.Empty) {
										GUI.skin.label.fontSize=font_size;
										if (chatMessages[i,1]=="1") {GUI.skin.label.normal.textColor=Color.black; GUI.Label(new Rect(20+2, 240+2+(30*con), 1000, 100), chatMessages[i,0]);GUI.skin.label.normal.textColor=new Color32 (255,235,0,255);GUI.Label(new Rect(20, 240+(30*con), 1000, 100), chatMessages[i,0]);}
										if (chatMessages[i,1]=="2") {GUI.skin.label.normal.textColor=Color.black; GUI.Label(new Rect(20+2, 240+2+(30*con), 1000, 100), chatMessages[i,0]);GUI.skin.label.normal.textColor=Color.white;GUI.Label(new Rect(20, 240+(30*con), 1000, 100), chatMessages[i,0]);}
										
										GUI.skin.label.normal.textColor=Color.white;
									con+=1;
						}
							}
						GUI.depth=-1;
					}



		if (show_endMessage) {
				GUI.skin.label.alignment=TextAnchor.MiddleCenter;
				GUI.skin.label.normal.background=null;
			GUI.skin.label.fontSize=font_size+44;
			GUI.color = new Color (1,1,1,alpha_endMessage);
			
			if (endMessageNumber==0) {
				GUI.skin.label.normal.textColor=Color.white;
			}
			else if (endMessageNumber==1) {
				GUI.skin.label.normal.textColor=Color.black;
			}
			else if (endMessageNumber==2) {
				GUI.skin.label.normal.textColor=Color.white;
			}
					

			
			GUI.Label(new Rect(X/2-398, Y/2-198, 800, 200), end_messages[endMessageNumber]);

			if (endMessageNumber==0) {
				GUI.skin.label.normal.textColor = Color.black;
			}
			else if (endMessageNumber==1) {
				GUI.skin.label.normal.textColor = Color.white;
			}
			else if (endMessageNumber==2) {
				GUI.skin.label.normal.textColor = Color.gray;
			}
			
			
			GUI.Label(new Rect(X/2-400, Y/2-200, 800, 200), end_messages[endMessageNumber]);
				GUI.skin.label.normal.textColor=Color.white;
					GUI.color = new Color (1,1,1,1);
					}
					
					

		if (server_connected && show_menu || show_result) {
			GUI.color = new Color (1,1,1,0.6f);
			GUI.skin.box.normal.background = guis_bg_black;
			GUI.Box(new Rect(0,0,X,Y),"");
			GUI.color = new Color (1,1,1,1);
				GUI.skin.box.normal.background = null;
					GUI.skin.box.normal.background=guis_bg_red;
					GUI.Box(new Rect(X-250,22,232,270),"");
						GUI.skin.box.normal.background=null;
								GUI.skin.label.alignment=TextAnchor.MiddleCenter;
										GUI.skin.label.fontSize=font_size+4;
								GUI.skin.label.normal.background=guis_bg_gray;
							GUI.skin.label.normal.textColor=Color.black;
						GUI.Label(new Rect(X-245,27,222,60), persian_words[15]);
							GUI.skin.label.normal.background=null;
								GUI.skin.label.normal.textColor=Color.white;
						GUI.Label(new Rect(X-247,25,222,60), persian_words[15]);



			if(groupOneCount!=-1 && groupTwoCount<=groupOneCount) {GUI.enabled = true;}
			else {GUI.enabled = false;}

			GUI.skin.button.normal.background = white_icon;
			GUI.skin.button.hover.background = white_icon;
			GUI.skin.button.active.background = white_icon;
						GUI.skin.label.alignment=TextAnchor.UpperCenter;
						GUI.skin.label.normal.background=null;
						GUI.skin.label.fontSize=font_size+4;
						GUI.skin.label.normal.textColor=Color.black;
						GUI.Label(new Rect(X-128,257,110,110), persian_words[1]);
						GUI.skin.label.normal.textColor=Color.white;
						GUI.Label(new Rect(X-130,255,110,110), persian_words[1]);
						if (GUI.Button(new Rect(X-130,100,105,135), "")) {
							if (Group_player==0) {networkView.RPC("client_group_req", RPCMode.Server, 2);
							}
							else if (players_toalInfo[0].playerInBattle || (groupOneCount==1 && groupTwoCount==0) || (groupOneCount==0 && groupTwoCount==1)) {networkView.RPC("client_change_req", RPCMode.Server, 2);
							}
						}

			if(groupTwoCount!=-1 && groupOneCount<=groupTwoCount) {GUI.enabled = true;}
			else {GUI.enabled = false;}

			GUI.skin.button.normal.background = black_icon;
			GUI.skin.button.hover.background = black_icon;
			GUI.skin.button.active.background = black_icon;
								GUI.skin.label.alignment=TextAnchor.UpperCenter;
									GUI.skin.label.normal.background=null;
										GUI.skin.label.fontSize=font_size+4;
								GUI.skin.label.normal.textColor=Color.black;
						GUI.Label(new Rect(X-248,257,110,110), persian_words[0]);
							GUI.skin.label.normal.textColor=Color.white;
						GUI.Label(new Rect(X-250,255,110,110), persian_words[0]);
						if (GUI.Button(new Rect(X-245,100,105,135), "")) {
							if (Group_player==0) {networkView.RPC("client_group_req", RPCMode.Server, 1);
							}
							else if (players_toalInfo[0].playerInBattle || (groupOneCount==1 && groupTwoCount==0) || (groupOneCount==0 && groupTwoCount==1)) {networkView.RPC("client_change_req", RPCMode.Server, 1);
							}
						}

				GUI.skin.button.normal.background = button_normal;
				GUI.skin.button.hover.background = button_hover;
				GUI.skin.button.active.background = button_hover;
				GUI.skin.button.onNormal.background = button_hover;
				GUI.skin.button.onHover.background = button_hover;
				GUI.skin.button.onActive.background = button_hover;

			GUI.enabled = true;

		
			 if (GUI.Button(new Rect(20,Y-170,230,75), persian_words[5]) && !show_result) {
					show_menu = false;
					show_ask = false;

                                        if (server_mode != server_modes.advertisment && Group_player!=0) {
                                                                                   script_joystick.enable_joystick();
						menu_btn.enable = true;
						 } else {
								 next_btn.enable = true;
								 menu_btn.enable = true;
						 }
						 
						 
						
			 }
			 
			 if (GUI.Button(new Rect(20,Y-85,230,75), persian_words[6])) {
				 	loading = true;

				 	if (Network.connections.Length>0) {
						Network.CloseConnection(Network.connections[0], true);
					}

				 	Caching.CleanCache();
				 	StartCoroutine(LoadALevel("S0"));					
					script_menu.disconnect = false;

			 }
			 
			 


				GUI.skin.label.alignment=TextAnchor.UpperLeft;


				

			 GUI.skin.label.normal.background=guis_bg_black;
			 GUI.Label(new Rect(X-747,Y/2-285,230,60), "");
			 GUI.skin.label.normal.background=guis_bg_white;
			 GUI.Label(new Rect(X-507,Y/2-285,230,60), "");

				
				GUI.skin.label.alignment=TextAnchor.UpperRight;
				GUI.skin.label.normal.background=null;
				 GUI.skin.label.fontSize=font_size+8;

				 		GUI.skin.label.normal.textColor=Color.black;
						GUI.Label(new Rect(X-550,Y/2-270,200,60), "("+groupTwoWinners+" / 10) "+persian_words[1]);
						GUI.skin.label.normal.textColor=Color.white;
						GUI.Label(new Rect(X-790,Y/2-270,200,60), "("+groupOneWinners+" / 10) " + persian_words[0]);

       					 GUI.skin.label.normal.background=black_icon;
						 GUI.Label(new Rect(X-577,Y/2-285,60,60), "");
						 GUI.skin.label.normal.background=white_icon;
						 GUI.Label(new Rect(X-337,Y/2-285,60,60), "");
			
                        int con1=0;
						for(int i=0; i<GroupRanking.Count; i++) {
                            if (GroupRanking[i].playerGroup==1) {
									GUI.skin.label.alignment=TextAnchor.UpperLeft;
				 	GUI.skin.label.normal.background=guis_bg_black;
				 	GUI.Label(new Rect(X-747,Y/2-(220-con1*60),230,55), "");
					if (GroupRanking[i].die==false) {
						GUI.skin.label.normal.background=black_icon;
					}
					else{
						GUI.skin.label.normal.background=black_die;
					}
				 	GUI.Label(new Rect(X-565,Y/2-(215-con1*60),45,45), "");

									GUI.skin.label.fontSize=font_size+4;
								GUI.skin.label.alignment=TextAnchor.UpperLeft;
							 GUI.skin.label.normal.background=null;
							GUI.skin.label.normal.textColor=Color.white;
					GUI.Label(new Rect(X-742,Y/2-(218-con1*60),230,55), string.Format("{0:xxxxxxxxxx}",GroupRanking[i].playerName).ToLower());

					
									GUI.skin.label.fontSize=font_size-2;
									GUI.skin.label.alignment=TextAnchor.UpperRight;
					GUI.Label(new Rect(X-802,Y/2-(195-con1*60),230,55), GroupRanking[i].kills+persian_words[7]);
					GUI.Label(new Rect(X-892,Y/2-(195-con1*60),230,55), GroupRanking[i].dies+persian_words[8]);
					con1+=1;
                            }
                        }

                        int con2=0;
									for(int i=0; i<GroupRanking.Count; i++) {
                            if (GroupRanking[i].playerGroup==2) {
							
									GUI.skin.label.alignment=TextAnchor.UpperLeft;
				 	GUI.skin.label.normal.background=guis_bg_white;
				 	GUI.Label(new Rect(X-507,Y/2-(220-con2*60),230,55), "");
					if (GroupRanking[i].die==false) {
						GUI.skin.label.normal.background=white_icon;
					}
					else{
						GUI.skin.label.normal.background=white_die;
					}

					GUI.Label(new Rect(X-325,Y/2-(215-con2*60),45,45), "");
								GUI.skin.label.fontSize=font_size+4;
								GUI.skin.label.alignment=TextAnchor.UpperLeft;
							 GUI.skin.label.normal.background=null;
							GUI.skin.label.normal.textColor=Color.black;
					GUI.Label(new Rect(X-502,Y/2-(218-con2*60),230,55), string.Format("{0:xxxxxxxxxx}",GroupRanking[i].playerName).ToLower());

									GUI.skin.label.fontSize=font_size-2;
									GUI.skin.label.alignment=TextAnchor.UpperRight;
					GUI.Label(new Rect(X-562,Y/2-(195-con2*60),230,55), GroupRanking[i].kills+persian_words[7]);
					GUI.Label(new Rect(X-652,Y/2-(195-con2*60),230,55), GroupRanking[i].dies+persian_words[8]);
					
							GUI.skin.label.normal.textColor=Color.white;
					
					con2+=1;}
                        }


				GUI.skin.label.alignment=TextAnchor.MiddleCenter;
				GUI.skin.label.fontSize=font_size+4;
				 GUI.skin.label.normal.background=guis_bg_gray;
						GUI.skin.label.normal.textColor=Color.black;
						GUI.Label(new Rect(X-250,300+2,232,70), ping+persian_words[10]);
							GUI.skin.label.normal.background=null;
								GUI.skin.label.normal.textColor=Color.white;
						GUI.Label(new Rect(X-252,300,232,70), ping+persian_words[10]);


				GUI.skin.label.fontSize=font_size;



			}

		if (server_connected) {
		GUI.skin.label.alignment=TextAnchor.UpperCenter;



			if (!show_WinMessage) {

								GUI.skin.label.normal.background=guis_bg_black;
								GUI.Label(new Rect(X/2-75,20,150,70), "");
								GUI.skin.label.normal.background=null;
									GUI.skin.label.fontSize=font_size+8;
									GUI.Label(new Rect(X/2-100,42,200,50), minute.ToString("00") + " : " + second.ToString("00"));
										 GUI.skin.label.fontSize=font_size-2;
								GUI.Label(new Rect(X/2-100,22,200,50), round_number+" "+persian_words[9]);
								GUI.Label(new Rect(X/2-100,68,200,50), mode_names[mode_number]);
								GUI.skin.label.fontSize=font_size;


			              GUI.skin.label.normal.background=guis_bg_white;
			              GUI.Label(new Rect(X/2+75,20,90,70), "");
			              GUI.Label(new Rect(X/2-165,20,90,70), "");
				GUI.skin.label.alignment=TextAnchor.UpperRight;
				GUI.skin.label.normal.background=null;
									GUI.skin.label.normal.textColor=Color.black;
						GUI.Label(new Rect(X/2+70,25,90,70), playerGroupTwo + " / "+groupTwoCount+"  :"+persian_words[2]);
						GUI.Label(new Rect(X/2+70,60,90,70), groupTwoWinners + " / 10  :"+persian_words[3]);
						GUI.Label(new Rect(X/2-170,25,90,70), playerGroupOne + " / "+groupOneCount+"  :"+persian_words[2]);
						GUI.Label(new Rect(X/2-170,60,90,70), groupOneWinners + " / 10  :"+persian_words[3]);
									GUI.skin.label.normal.textColor=Color.white;
						GUI.skin.label.normal.background=white_icon;
						GUI.Label(new Rect(X/2+165,20,70,70), "");
						GUI.skin.label.normal.background=black_icon;
						GUI.Label(new Rect(X/2-235,20,70,70), "");


			}
			else {
								GUI.skin.label.fontSize=font_size+16;
								GUI.skin.label.normal.background=guis_bg_red;
								GUI.Label(new Rect(X/2-235,20,470,70), "");
								
									if (endMessageNumber==0) {
											GUI.skin.label.normal.background=null;
											GUI.skin.label.normal.textColor=Color.white;
										GUI.Label(new Rect(X/2-233,42,470,70), end_messages[4]);
											GUI.skin.label.normal.textColor=Color.black;
										GUI.Label(new Rect(X/2-235,40,470,70), end_messages[4]);
									}
									else if (endMessageNumber==1) {
											GUI.skin.label.normal.background=null;
											GUI.skin.label.normal.textColor=Color.black;
										GUI.Label(new Rect(X/2-233,42,470,70), end_messages[5]);
											GUI.skin.label.normal.textColor=Color.white;
										GUI.Label(new Rect(X/2-235,40,470,70), end_messages[5]);
									}
			}
			GUI.skin.label.normal.background=null;
			}



		if (show_ask) {
				menu_btn.enable = false;
				next_btn.enable = false;
			GUI.skin.button.fontSize=font_size+8;
			GUI.skin.label.fontSize=font_size+12;
				GUI.skin.box.normal.background = guis_bg_black;
				GUI.Box(new Rect(X/2-400,Y/2-250,800,500),"");
				GUI.skin.label.normal.background=null;
				GUI.skin.label.alignment=TextAnchor.UpperCenter;
					GUI.skin.label.normal.textColor=Color.black;
						GUI.Label(new Rect(X/2-398,Y/2-48,800,100), end_messages[6]);
							GUI.skin.label.normal.textColor=Color.white;
						GUI.Label(new Rect(X/2-400,Y/2-50,800,100), end_messages[6]);
					if (GUI.Button(new Rect(X/2-200,Y/2+100,150,75), persian_words[17])) {
						show_ask = false;
						menu_btn.enable = true;
				        next_btn.enable = true;
					}
					if (GUI.Button(new Rect(X/2+50,Y/2+100,150,75), persian_words[16])) {
						show_ask = false;
						menu_btn.enable = true;
				        next_btn.enable = true;
					    script_menu.disconnect = true;
					    Network.CloseConnection(Network.connections[0], true);
					    script_ads.OpenUrl();
					}

				GUI.skin.label.alignment=TextAnchor.UpperRight;
		}

		if (show_helpMessage && Group_player!=0 && !show_menu && !show_result) {
				menu_btn.enable = false;
				next_btn.enable = false;
			GUI.skin.button.fontSize=font_size+8;
			GUI.skin.label.fontSize=font_size+8;
				GUI.skin.box.normal.background = guis_bg_black;
				GUI.Box(new Rect(X/2-400,Y/2-250,800,500),"");
				GUI.skin.label.normal.background=null;
				GUI.skin.label.alignment=TextAnchor.UpperRight;
					GUI.skin.label.normal.textColor=Color.black;
						GUI.Label(new Rect(X/2-418,Y/2-118,800,100), persian_words[20]);
							GUI.skin.label.normal.textColor=Color.white;
						GUI.Label(new Rect(X/2-420,Y/2-120,800,100), persian_words[20]);
							GUI.skin.label.normal.textColor=Color.black;
						GUI.Label(new Rect(X/2-418,Y/2-58,800,100), persian_words[21]);
							GUI.skin.label.normal.textColor=Color.white;
						GUI.Label(new Rect(X/2-420,Y/2-60,800,100), persian_words[21]);
							GUI.skin.label.normal.textColor=Color.black;
						GUI.Label(new Rect(X/2-418,Y/2+2,800,100), persian_words[22]);
							GUI.skin.label.normal.textColor=Color.white;
						GUI.Label(new Rect(X/2-420,Y/2,800,100), persian_words[22]);
					if (GUI.Button(new Rect(X/2-75,Y/2+100,150,75), persian_words[23])) {
						show_helpMessage = false;
						menu_btn.enable = true;
				        next_btn.enable = true;
					}

				GUI.skin.label.alignment=TextAnchor.UpperRight;
		}

		}
		else if (loading) {
				script_joystick.disable_joystick();

				menu_btn.gameObject.SetActive(false); 
				next_btn.gameObject.SetActive(false);

		script_joystick.chatButton.guiDepth = 0;
		script_joystick.chatButton.enable = false;
		script_joystick.chatButton.enabled = false;

		easy_buttons[easy_buttons.Length-1].enable = false;
		easy_buttons[easy_buttons.Length-1].enabled = false;

			GUI.depth=2;

		    GUI.skin.label.normal.background=loading_bg;
		    GUI.Label(new Rect(0, 0, X, Y), "");
				GUI.skin.label.normal.background=null;
		GUI.skin.label.alignment=TextAnchor.UpperRight;
			GUI.skin.label.fontSize=font_size;
				GUI.skin.label.normal.textColor=Color.black;
		     	GUI.Label(new Rect(X/2-148, Y-78, 300, 25), persian_words[18]);
		     		GUI.skin.label.normal.textColor=white_color;
				GUI.Label(new Rect(X/2-150, Y-80, 300, 25), persian_words[18]);

		                  GUI.skin.label.normal.background=progressbar_texture;
                                if (async!=null) {
	              GUI.Label(new Rect(X/2+150, Y-45, -(async.progress*100)*3, 5), "");
                                }
				GUI.skin.label.normal.background=null;
		}
}
//-------------------------------------------------------------------

	void Set_Server_Details() { 
		MasterServer.ipAddress = ipaddress;
		MasterServer.port = 23500;
		Network.natFacilitatorIP = ipaddress;
		Network.natFacilitatorPort = 50050;
	}

	void RefreshHostList() {

		Set_Server_Details();
		
		isRefreshingHostList = true;
		MasterServer.ClearHostList();
		hostList=null;
		MasterServer.RequestHostList(typeName);
	}

	void JoinServer(HostData hostData) {
                if (hostData.passwordProtected==false) { 
                    Network.Connect(hostData);
                }
                else {
                    Network.Connect(hostData,pass);
	            }
	}


	void StartServer() {
	    
	    Set_Server_Details();
	    
	    NetworkConnectionError Creator;
	    while(true) {
                Creator = Network.InitializeServer(16, connectPort, !Network.HavePublicAddress());
                if (connectPort < 32000 && Creator != NetworkConnectionError.NoError) {
                    connectPort+=1;
                }
                else {
                    break;
	            }
	            }
					if (Creator != NetworkConnectionError.NoError) {
	   		Debug.Log(Creator);
						}
					else {

						MasterServer.RegisterHost(typeName, gameName);
			}
						
					
	}

	void OnConnectedToServer() {
            server_connected = true;
            NetworkViewID playerViewID;
            playerViewID = Network.AllocateViewID();
	    Spawnplayer();
		ping_timer = ping_timerAmount;
	    StartCoroutine(ping_calculate());
	}


	void OnServerInitialized(NetworkPlayer player) {
	    
		server_details = "Server initialized and ready with ipAddress:" + player.ipAddress + " and externalIP:" + player.externalIP + "and Port:" + player.port;
	    server_connected = true;
	    Spawnplayer();

	}

	void Spawnplayer ()
	{
	    real_player=Network.Instantiate(player,new Vector3(100000, 100000, 100000), Quaternion.identity, 0) as Transform;
	    real_player.name=script_menu.name;
            players_toalInfo[0].playerName = real_player.name;
	    players_toalInfo[0].playerView=real_player.networkView.viewID;
	    players_toalInfo[0].kills=0;
        players_toalInfo[0].dies=0;

        networkView.RPC("player_exist",RPCMode.Server,players_toalInfo[0].playerName,players_toalInfo[0].playerView);
		script_shoot=real_player.GetComponent<server_link>().Fps_Controller.GetComponent<player_shoot>();	
		
		#if UNITY_ANDROID
		if (Application.platform == RuntimePlatform.Android) {
			sleep_timer = sleep_amount;
			StartCoroutine(check_sleep());
		}
		#endif
		#if UNITY_IPHONE
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			sleep_timer = sleep_amount;
			StartCoroutine(check_sleep());
		}
		#endif
	}

	void OnDisconnectedFromServer (NetworkDisconnection info) {
		Network.RemoveRPCs(Network.player);

				 	try {
						Network.DestroyPlayerObjects(Network.player);
					}
					catch (Exception e) {}

			if (!loading) {script_menu.disconnect = true;}
				


				if (Network.connections.Length>0) {Network.CloseConnection(Network.connections[0], true);}

				if (async==null) { StartCoroutine(LoadALevel("S0"));	}				
				
	}


	void OnPlayerConnected(NetworkPlayer player) {
	}


	void OnPlayerDisconnected(NetworkPlayer player) {
	    Network.RemoveRPCs(player);
	    Network.DestroyPlayerObjects(player);}


	[RPC] void player_exist(string name,NetworkViewID viewID, NetworkMessageInfo info)
	{
		
	}

	[RPC] void send_client_info()
	{
			NetworkViewID local_viewID = real_player.GetComponent<NetworkView>().viewID;
			string local_name = real_player.name;
			networkView.RPC("recive_client_info",RPCMode.Server,local_viewID,local_name,script_menu.mail);
			
	}

	[RPC] void recive_client_info(NetworkViewID viewID, string name, string mail,NetworkMessageInfo info)
	{
		
	}

	[RPC] void server_info(int group_one_numbers, int group_two_numbers,int groupOneWinnerNum, int groupTwoWinnerNum)
	{
		groupOneCount = group_one_numbers;
		groupTwoCount = group_two_numbers;
		groupOneWinners = groupOneWinnerNum;
		groupTwoWinners = groupTwoWinnerNum;
        calculateRanking();
    }

    [RPC] void client_group_req(int group, NetworkMessageInfo info)
	{

    }

	[RPC] void server_group_res(int group,int pose,int group_one_numbers,int group_two_numbers,int timer_round, int round_num)
	{
		round_number = round_num;
		groupOneCount = group_one_numbers;
		groupTwoCount = group_two_numbers;
			
			if (group!=0 && Group_player==0) {
				remainingTime(timer_round);
				players_toalInfo[0].playerGroup = group;
				Group_player = group;
				pose_player = pose;
				real_player.networkView.RPC("player_setLayer",RPCMode.AllBuffered,Group_player, real_player.name);

				if (Group_player==1) {
					real_player.GetComponent<server_link>().Fps_Controller.gameObject.layer = 15;
						real_player.GetComponent<server_link>().First_personMesh.materials = real_player.GetComponent<server_link>().black_material2;
						real_player.GetComponent<server_link>().Third_personMesh.materials = real_player.GetComponent<server_link>().black_material1;
					}

				else if (Group_player==2) {
					real_player.GetComponent<server_link>().Fps_Controller.gameObject.layer = 16;
						real_player.GetComponent<server_link>().First_personMesh.materials = real_player.GetComponent<server_link>().white_material2;
						real_player.GetComponent<server_link>().Third_personMesh.materials = real_player.GetComponent<server_link>().white_material1;
					}
					
					
					if (!show_result) {
	 				show_menu = false;
					show_ask = false;
						script_joystick.enable_joystick();
				}
			}
	}

     
	[RPC] void client_change_req(int group, NetworkMessageInfo info)
	{
    }

	[RPC] void server_change_res(int group, int pose,int group_one_numbers,int group_two_numbers)
	{
			groupOneCount = group_one_numbers;
			groupTwoCount = group_two_numbers;

			if (group!=0 && Group_player!=0) {
				players_toalInfo[0].playerGroup = group;
				Group_player = group;
				pose_player = pose;
				
				real_player.networkView.RPC("player_setLayer_die",RPCMode.All,Group_player,groupOneCount,groupTwoCount);
			}
		

		if((groupOneCount==1 && groupTwoCount==0) || (groupOneCount==0 && groupTwoCount==1)) {
					server_mode = server_modes.watting;
					show_result = false;
						show_WinMessage = false;
					mode_number = 0;
										timer_stop=true;
										invert_timer_stop = true;
										

										real_player.GetComponent<server_link>().enable_character();
										real_player.GetComponent<server_link>().server_tasks(0);
										
					 	show_menu = false;
					show_ask = false;
						script_joystick.enable_joystick();
						script_joystick.enableSelectWeapon();
		}

	}


	
	[RPC] void watting_mode(int group, int pOneNumbers,int pTwoNumbers)
	{
			if (Group_player!=0) {
					
					show_helpMessage = false;
					server_mode = server_modes.watting;
					show_result = false;
						show_WinMessage = false;
					mode_number = 0;
										timer_stop=true;
										invert_timer_stop = true;
										
										real_player.GetComponent<server_link>().enable_character();
										real_player.GetComponent<server_link>().server_tasks(0);
						
						if (group==1) {
							groupOneWinners+=1;
							if (groupOneWinners>=10) {groupOneWinners=10;}
						}
						else if (group==2) {
							groupTwoWinners+=1;
							if (groupTwoWinners>=10) {groupTwoWinners=10;}
						}
	
				 	show_menu = false;
					show_ask = false;
						menu_btn.enable = true;
						script_joystick.enable_joystick();
						script_joystick.enableSelectWeapon();
			}

						playerGroupOne = pOneNumbers;
						playerGroupTwo = pTwoNumbers;
						
						audio.Pause();
	}

	[RPC] void advertisment_mode(int pOneNumbers,int pTwoNumbers)
	{
		playerGroupOne = pOneNumbers;
		playerGroupTwo = pTwoNumbers;
		
		timer_stop=true;
		invert_timer_stop = true;
		
		real_player.GetComponent<server_link>().ads_mode();
		server_mode = server_modes.advertisment;
		
		show_menu = false;
		show_ask = false;
		script_joystick.disable_joystick();

		audio.Pause();
	}

	[RPC] void countDown_mode(int round)
	{
        round_number = round;
		if (Group_player!=0 ) {
					
					show_helpMessage = false;
					show_result = false;
						show_WinMessage = false;
					mode_number = 1;

										real_player.GetComponent<server_link>().enable_character();
										networkView.RPC("client_ready",RPCMode.All,real_player.networkView.viewID);
										StopCoroutine("remainingTimer");
										remaining_timer_stop=true;

										timer_stop=true;
										invert_timer_stop = false;
										round_timer = 10;
										StartCoroutine("invert_timer");
										server_mode = server_modes.count_down;
							script_shoot.shopping = false;
					 	show_menu = false;
					show_ask = false;
						menu_btn.enable = true;
						script_joystick.enable_joystick();	
						script_joystick.enableSelectWeapon();
		}
	}

	[RPC] void start_mode(int playerOneNumbers,int playerTwoNumbers)
	{	
		playerGroupOne = playerOneNumbers;
		playerGroupTwo = playerTwoNumbers;
		script_ammo.allow_reload = true;

		StartCoroutine(star_record(script_menu.mail,script_shoot.round_star,players_toalInfo[0].round_kill,players_toalInfo[0].round_death));
		
		if (Group_player!=0) {
						show_helpMessage = false;
						audio.loop = false;
							audio.clip = audio_clips[1];
						audio.Play();
					mode_number = 2;


											real_player.GetComponent<server_link>().unlock_player();
											invert_timer_stop = true;

											timer_stop=false;
										round_timer = round_timer_amount;
											StartCoroutine("roundTimer");

											players_toalInfo[0].round_kill=0;
											players_toalInfo[0].round_death=0;
											script_shoot.round_star=0;

											server_mode = server_modes.start;
												script_shoot.shopping = false;
							
							show_menu = false;
					show_ask = false;
						menu_btn.enable = true;
						script_joystick.enable_joystick();
						script_joystick.enableChatButton();
						script_joystick.enableChangeWeapon();
						script_shoot.allow_reshoot();
		}

		}

	[RPC] void finish_mode(int group)
	{

		if (group==1) {
				groupOneWinners+=1;
				if (groupOneWinners>=10) {groupOneWinners=10;}	
				else {
					show_endMessage = true;
					endMessageNumber = 0;
					alpha_endMessage = 5;
					StartCoroutine(alphaEndMessage());
				}
				if (group==Group_player) {
				script_shoot.money+=500;
					script_shoot.money_S+=500;}
		}
		else if (group==2) {
				groupTwoWinners+=1;
				if (groupTwoWinners>=10) {groupTwoWinners=10;	}
				else {
					show_endMessage = true;
					endMessageNumber = 1;
					alpha_endMessage = 5;
					StartCoroutine(alphaEndMessage());
				}
				if (group==Group_player) {
				script_shoot.money+=500;
					script_shoot.money_S+=500;}
		}
		else {
			show_endMessage = true;
			endMessageNumber = 2;
			alpha_endMessage = 5;
			StartCoroutine(alphaEndMessage());
		}

		if (Group_player!=0) {
		real_player.GetComponent<server_link>().lock_player();
			}
		script_shoot.shopping = false;
		server_mode = server_modes.finish;
					timer_stop = true;
						script_joystick.disable_joystick();
						
						audio.Pause();
	}

	[RPC] void end_mode(int group)
	{

		if (group==1) {
				groupOneWinners+=1;
				if (groupOneWinners>=10) {
					groupOneWinners=10;
					show_endMessage = true;
					endMessageNumber = 0;
					alpha_endMessage = 5;
					StartCoroutine(alphaEndMessage());
				}	
		}
		else if (group==2) {
				groupTwoWinners+=1;
				if (groupTwoWinners>=10) {
					groupTwoWinners=10;
					show_endMessage = true;
					endMessageNumber = 1;
					alpha_endMessage = 5;
					StartCoroutine(alphaEndMessage());
				}
		}

		if (Group_player!=0) {
			real_player.GetComponent<server_link>().lock_player();
		}
		audio.Pause();
		server_mode = server_modes.end;
		mode_number = 3;
					timer_stop = true;
						script_shoot.shopping = false;
						script_joystick.disable_joystick();
	}


	
		[RPC] void reset_mode()
	{
		groupOneWinners = 0;
		groupTwoWinners = 0;

				script_shoot.money = 0;
				script_shoot.money_S = 0;

		for (int i=0; i<script_shoot.weapon_shop.Length; i++) {
            if (script_shoot.weapon_shop[i].num!=3 && script_shoot.weapon_shop[i].num!=0 && script_shoot.weapon_shop[i].num!=12) {script_shoot.weapon_shop[i].active=false;script_shoot.weapon_shop[i].selled=false;}
            else {script_shoot.weapon_shop[i].active=true;script_shoot.weapon_shop[i].selled=true;}
        }


		script_shoot.active_weapons[0,0]=0;
        script_shoot.active_weapons[1,0]=3;
        script_shoot.active_weapons[2,0]=12;
        script_shoot.active_weapons[3,0]=13;
		script_shoot.weapon_num=script_shoot.active_weapons[0,0];
		if (script_shoot.con_weapon != script_shoot.weapon_num)
        {
            script_shoot.last_weapon=script_shoot.con_weapon;
            script_shoot.con_weapon=script_shoot.weapon_num;
            script_shoot.change_weapon();
        }

	}

	 [RPC] void client_ready(NetworkViewID viewID, NetworkMessageInfo info)
	{
        int index = players_toalInfo.FindIndex(item => item.playerView == viewID);
		if (index!=-1){
            if (players_toalInfo[index].playerGroup==1 && !players_toalInfo[index].playerInBattle) {players_toalInfo[index].playerInBattle=true;}
            else if (players_toalInfo[index].playerGroup==2 && !players_toalInfo[index].playerInBattle) {players_toalInfo[index].playerInBattle=true;}
        }
    }

    [RPC] void new_player(NetworkPlayer player, string name,NetworkViewID viewID)
	{
			if (real_player.networkView.owner != player) {
			NetworkView p_networkView = NetworkView.Find(viewID);
			p_networkView.gameObject.name = name;
		players_toalInfo.Add(new players_totalInfo_class(){playerNet=player,playerView=viewID,playerName=name});
		networkView.RPC("new_playerInfo",RPCMode.Server,player,players_toalInfo[0].playerNet,players_toalInfo[0].playerView,players_toalInfo[0].playerGroup,players_toalInfo[0].playerName,players_toalInfo[0].kills,players_toalInfo[0].dies,players_toalInfo[0].playerInBattle);
		
		calculateRanking();
			}
	}

	[RPC] void new_playerInfo(NetworkPlayer player, NetworkPlayer self_player,NetworkViewID viewID,int group, string name, int kills, int dies,bool playerInBattle)
	{
			NetworkView p_networkView = NetworkView.Find(viewID);
			p_networkView.gameObject.name = name;
		players_toalInfo.Add(new players_totalInfo_class(){playerNet=self_player,playerView=viewID,playerGroup=group, playerName=name,kills=kills,dies=dies,playerInBattle=playerInBattle});
		   p_networkView.gameObject.GetComponent<server_link>().set_layer_again(group);
		calculateRanking();
	}

	 [RPC] void remove_playerInfo(NetworkPlayer player, NetworkViewID viewID, int groupOne, int groupTwo, int playersOne, int playersTwo)
	{	
		groupOneCount = groupOne;
		groupTwoCount = groupTwo;
		playerGroupOne = playersOne;
		playerGroupTwo = playersTwo;
		if (real_player.networkView.owner != player) {
			
			 	int index = players_toalInfo.FindIndex(item => item.playerNet == player);
				if (index==-1) {
					index = players_toalInfo.FindIndex(item => item.playerView == viewID);
				}
				if (players_toalInfo[index].playerGroup==1) {
					addNewMessageEvent("<b><color=#78a35b>"+messageWords[10]+"</color> <color=#ffeb00>"+players_toalInfo[index].playerName+"</color></b>",messageWords[10]+" "+players_toalInfo[index].playerName);
						if (playerGroupOne<=0) {
							playerGroupOne = 0;
						}
					}

				else if (players_toalInfo[index].playerGroup==2) {
					addNewMessageEvent("<b><color=#78a35b>"+messageWords[10]+"</color> <color=#ffffff>"+players_toalInfo[index].playerName+"</color></b>",messageWords[10]+" "+players_toalInfo[index].playerName);
						if (playerGroupTwo<=0) {
							playerGroupTwo = 0;
						}
					}

					players_toalInfo.RemoveAt(index);

					calculateRanking();
					

		}
	}


	[RPC] public void player_die(NetworkViewID killer, NetworkViewID Slain, int kill_state)
	{
		NetworkView p_networkView = NetworkView.Find(Slain);
		p_networkView.gameObject.GetComponent<network_management>().script_ragdoll.ragdoll();

		int index = players_toalInfo.FindIndex(item => item.playerView == killer);

		if (killer!=Slain) {

                        string killer_name = String.Empty;
                        string slain_name = String.Empty;

		players_toalInfo[index].kills+=1;
                        killer_name = players_toalInfo[index].playerName;
		index = players_toalInfo.FindIndex(item => item.playerView == Slain);
		players_toalInfo[index].playerInBattle = false;
		players_toalInfo[index].dies+=1;
					players_toalInfo[index].die = true;
                        slain_name = players_toalInfo[index].playerName;

                        if (players_toalInfo[index].playerGroup==1) {
                        	if (kill_state==0) {
                        		addNewMessageEvent("<b><color=#78a35b>"+messageWords[3]+"</color> <color=#ffffff>"+killer_name+"</color> <color=#78a35b>"+messageWords[4]+"</color> <color=#ffeb00>"+slain_name+"</color></b>",messageWords[3]+" "+killer_name+" "+messageWords[4]+" "+slain_name);
                        	}
                        	else if (kill_state==1) {
	                        	addNewMessageEvent("<b><color=#b43c3c>(HEAD SHOT !) </color><color=#78a35b>"+messageWords[3]+"</color> <color=#ffffff>"+killer_name+"</color> <color=#78a35b>"+messageWords[4]+"</color> <color=#ffeb00>"+slain_name+"</color></b>","(HEAD SHOT !) "+messageWords[3]+" "+killer_name+" "+messageWords[4]+" "+slain_name);
                        	}
                        	else if (kill_state==2) {
	                        	addNewMessageEvent("<b><color=#b43c3c>(GRENADE !) </color><color=#78a35b>"+messageWords[3]+"</color> <color=#ffffff>"+killer_name+"</color> <color=#78a35b>"+messageWords[4]+"</color> <color=#ffeb00>"+slain_name+"</color></b>","(GRENADE !) "+messageWords[3]+" "+killer_name+" "+messageWords[4]+" "+slain_name);
                        	}
                        	else if (kill_state==3) {
	                        	addNewMessageEvent("<b><color=#b43c3c>(KNIFE !) </color><color=#78a35b>"+messageWords[3]+"</color> <color=#ffffff>"+killer_name+"</color> <color=#78a35b>"+messageWords[4]+"</color> <color=#ffeb00>"+slain_name+"</color></b>","(KNIFE !) "+messageWords[3]+" "+killer_name+" "+messageWords[4]+" "+slain_name);
                        	}
                        }
                        else if (players_toalInfo[index].playerGroup==2) {
                        	if (kill_state==0) {
                        		addNewMessageEvent("<b><color=#78a35b>"+messageWords[3]+"</color> <color=#ffeb00>"+killer_name+"</color> <color=#78a35b>"+messageWords[4]+"</color> <color=#ffffff>"+slain_name+"</color></b>",messageWords[3]+" "+killer_name+" "+messageWords[4]+" "+slain_name);
                        	}
                        	else if (kill_state==1) {
	                        	addNewMessageEvent("<b><color=#b43c3c>(HEAD SHOT !) </color><color=#78a35b>"+messageWords[3]+"</color> <color=#ffeb00>"+killer_name+"</color> <color=#78a35b>"+messageWords[4]+"</color> <color=#ffffff>"+slain_name+"</color></b>","(HEAD SHOT !) "+messageWords[3]+" "+killer_name+" "+messageWords[4]+" "+slain_name);
                        	}
                        	else if (kill_state==2) {
	                        	addNewMessageEvent("<b><color=#b43c3c>(GRENADE !) </color><color=#78a35b>"+messageWords[3]+"</color> <color=#ffeb00>"+killer_name+"</color> <color=#78a35b>"+messageWords[4]+"</color> <color=#ffffff>"+slain_name+"</color></b>","(GRENADE !) "+messageWords[3]+" "+killer_name+" "+messageWords[4]+" "+slain_name);
                        	}
                        	else if (kill_state==3) {
	                        	addNewMessageEvent("<b><color=#b43c3c>(KNIFE !) </color><color=#78a35b>"+messageWords[3]+"</color> <color=#ffeb00>"+killer_name+"</color> <color=#78a35b>"+messageWords[4]+"</color> <color=#ffffff>"+slain_name+"</color></b>","(KNIFE !) "+messageWords[3]+" "+killer_name+" "+messageWords[4]+" "+slain_name);
                        	}
                        }


			if (killer == players_toalInfo[0].playerView) {

				script_shoot.money+=500;
					script_shoot.money_S+=500;

				script_shoot.round_star+=5;
				
				script_shoot.total_star+=5;
				
				script_menu.score+=5;
				
				script_menu.total_score+=5;
				
				script_menu.kills+=1;
                                players_toalInfo[0].round_kill+=1;
					
				}
                        else if (Slain == players_toalInfo[0].playerView) {
                        	p_networkView = NetworkView.Find(killer);
                        	if (p_networkView!=null) {
                                script_ads = real_player.GetComponent<server_link>().camera_zoom.GetComponent<camera_ads>();
                                script_ads.killer_show=true;
                                script_ads.killer_pos = p_networkView.gameObject.GetComponent<server_link>().killer_pos;
								script_ads.killer_zoom_target = p_networkView.gameObject.GetComponent<server_link>().zoom_target;
							}

								script_shoot.round_star-=4;

				script_shoot.total_star-=4;
				if (script_shoot.total_star<0) {script_shoot.total_star=0;}
				
				script_menu.score-=4;
				if (script_menu.score<0) {script_menu.score=0;}
				
				script_menu.total_score-=4;
				if (script_menu.total_score<0) {script_menu.total_score=0;}
				
				
				players_toalInfo[0].round_death+=1;
				script_menu.deaths+=1;	
				}
			}

			index = players_toalInfo.FindIndex(item => item.playerView == Slain);

			if (killer==Slain) {
		        if (players_toalInfo[index].playerGroup==1) {
		        	addNewMessageEvent("<b><color=#78a35b>"+messageWords[7]+"</color> <color=#ffeb00>"+messageWords[1]+"</color> <color=#78a35b>"+messageWords[6]+"</color> <color=#ffffff>"+messageWords[2]+"</color> <color=#78a35b>"+messageWords[5]+"</color> <color=#ffeb00>"+players_toalInfo[index].playerName+"</color></b>",messageWords[7]+" "+messageWords[1]+" "+messageWords[6]+" "+messageWords[2]+" "+messageWords[5]+" "+players_toalInfo[index].playerName);
		        }
		        if (players_toalInfo[index].playerGroup==2) {
		        	addNewMessageEvent("<b><color=#78a35b>"+messageWords[7]+"</color> <color=#ffffff>"+messageWords[2]+"</color> <color=#78a35b>"+messageWords[6]+"</color> <color=#ffeb00>"+messageWords[1]+"</color> <color=#78a35b>"+messageWords[5]+"</color> <color=#ffffff>"+players_toalInfo[index].playerName+"</color></b>",messageWords[7]+" "+messageWords[2]+" "+messageWords[6]+" "+messageWords[1]+" "+messageWords[5]+" "+players_toalInfo[index].playerName);
		        }

			}


	        if (players_toalInfo[index].playerGroup==1) {
				if (players_toalInfo[index].playerInBattle) {
				players_toalInfo[index].playerInBattle=false;
					players_toalInfo[index].die = true;
				if (playerGroupOne<=0) {
					playerGroupOne = 0;
				}
				}
			}
            else if (players_toalInfo[index].playerGroup==2) {
				if (players_toalInfo[index].playerInBattle) {
				players_toalInfo[index].playerInBattle=false;
					players_toalInfo[index].die = true;
				if (playerGroupTwo<=0) {
					playerGroupTwo = 0;
				}
				}
			}
			
			calculateRanking();
		}

	[RPC] void amar_groupCounts(int groupOne, int groupTwo)
	{
		groupOneCount = groupOne;
		groupTwoCount = groupTwo;
	}

	[RPC] void amar_battlePlayers(int PlayersOne, int playersTwo)
	{
		playerGroupOne = PlayersOne;
		playerGroupTwo = playersTwo;
	}

	void remainingTime(int remainTime){
								invert_timer_stop = true;
								timer_stop = false;
								remaining_timer_stop=false;
								round_timer = remainTime;
								StartCoroutine("remainingTimer");
	}
	
	
	IEnumerator roundTimer () {
	while ((round_timer>0 && !timer_stop))
		{
		    round_timer -= Time.deltaTime;
		    
			minute = (int)round_timer/60;
			second = (int)(round_timer-(minute*60));
			
		    yield return null;
		}
		
		minute = 0;
		second = 0;
		StopCoroutine("roundTimer");
	}

		IEnumerator remainingTimer () {
	while ((round_timer>0 && !remaining_timer_stop))
		{
		    round_timer -= Time.deltaTime;
		    
			minute = (int)round_timer/60;
			second = (int)(round_timer-(minute*60));
			
		    yield return null;
		}
		
		minute = 0;
		second = 0;
		StopCoroutine("remainingTimer");
	}

	IEnumerator invert_timer () {
	while ((round_timer>0 && !invert_timer_stop))
		{
		    round_timer -= Time.deltaTime;
		    
			minute = (int)round_timer/60;
			second = (int)(round_timer-(minute*60));

				if (!audio.isPlaying) {audio.loop = true;
							audio.clip = audio_clips[0];
						audio.Play();}
			
		    yield return null;
		}
		
		minute = 0;
		second = 0;
		StopCoroutine("invert_timer");
	}

	IEnumerator alphaEndMessage () {
	while (alpha_endMessage>0)
		{
		    alpha_endMessage -= Time.deltaTime;
			
		    yield return null;
		}
		alpha_endMessage = 0;
		show_endMessage = false;

		if (groupOneWinners==10 || groupTwoWinners==10) {
			show_result = true;
			show_WinMessage = true;
			script_joystick.disable_joystick();
		}
	StopCoroutine("alphaEndMessage");
	}

        void calculateRanking() {
        int con1 = 0;
        int con2 = 0;
        for(int i=0; i<players_toalInfo.Count; i++) {
            players_toalInfo[i].rank = (players_toalInfo[i].kills*10) + (players_toalInfo[i].dies*-5);

            if (players_toalInfo[i].playerGroup==1) {
                con1+=1;
            }
            else if (players_toalInfo[i].playerGroup==2) {
                con2+=1;
            }
        }
        groupOneCount = con1;
        groupTwoCount = con2;
        GroupRanking.Clear();
        GroupRanking = players_toalInfo.OrderByDescending(item => item.rank).ToList();
    }
    
    
    
    public void addNewMessageEvent(string text,string shadow_text) {
		for (int i=serverMessageLength-1; i>=1; i--) {
			serverMessageEvents[i] = serverMessageEvents[i-1];
			serverMessageEvents_shaow[i] = serverMessageEvents_shaow[i-1];
		}
		serverMessageEvents[0] = text;
			serverMessageEvents_shaow[0] = shadow_text;
		if (removeTimer==0) {
			stop_removeTimer = true;
			StopCoroutine("removeEventMessages");
			removeTimer = removeTimerAmount;
			stop_removeTimer = false;
		StartCoroutine(removeEventMessages());
		}
}
	[RPC]
	public void addNewChatMessage(string text, int group,string name) {
		chat_alarm.audio.Play();
		for (int i=chatMessageLength-1; i>=1; i--) {
			chatMessages[i,0] = chatMessages[i-1,0];
			chatMessages[i,1] = chatMessages[i-1,1];
		}
		if (group==1) {chatMessages[0,0] = name+": "+text;chatMessages[0,1]="1";}
		else  {chatMessages[0,0] = name+": "+text;chatMessages[0,1]="2";}
		
		if (chatTimer==0) {
			chatTimer = chatTimerAmount;
			StartCoroutine(removeChatMessages());
		}
}

	IEnumerator removeEventMessages () {
	while ((removeTimer>0) && !stop_removeTimer)
		{
		    removeTimer -= Time.deltaTime;
		    yield return null;
		}
	if (!stop_removeTimer) {
		for	(int i=serverMessageLength-1; i>=0; i--) {
			if (serverMessageEvents[i]!=string.Empty) {
			serverMessageEvents[i]=string.Empty;
				serverMessageEvents_shaow[i]=String.Empty;
			break;
			}
		}
		removeTimer=0;
		StopCoroutine("removeEventMessages");
		checkEventMessages();
	}
}

	IEnumerator removeChatMessages () {
	while ((chatTimer>0))
		{
		    chatTimer -= Time.deltaTime;
		    yield return null;
		}
		for	(int i=chatMessageLength-1; i>=0; i--) {
			if (chatMessages[i,0]!=string.Empty) {
			chatMessages[i,0]=string.Empty;
			break;
			}
		}
		chatTimer=0;
		StopCoroutine("removeChatMessages");
		script_joystick.enableChatButton();
		checkChatMessages();
}

void checkEventMessages () {
		for	(int i=0; i<serverMessageLength; i++) {
			if (serverMessageEvents[i]!=string.Empty) {
				removeTimer = removeTimerAmount;
			StartCoroutine(removeEventMessages());
			break;
			}
		}
}
void checkChatMessages () {
		for	(int i=0; i<chatMessageLength; i++) {
			if (chatMessages[i,0]!=string.Empty) {
				chatTimer = chatTimerAmount;
			StartCoroutine(removeChatMessages());
			break;
			}
		}
	}

	public void activeChatFieldCoroutine () {
		activeTimer = activeTimerAmount;
		StartCoroutine("activeChatField");
	}

	public IEnumerator activeChatField () {
		while (activeTimer>0) {
		    activeTimer -= Time.deltaTime;
		    yield return null;
		}
		if (!show_chat_field) {
			show_chat_field = true;
		}
		StopCoroutine("activeChatField");
	}


	IEnumerator star_record(string mail, int karma, int kill, int death) {
	  WWWForm post_data = new WWWForm();
	    post_data.AddField("action", "record");
	    post_data.AddField("mail", mail);
	    post_data.AddField("karma", karma);
	    post_data.AddField("kill", kill);
	    post_data.AddField("death", death);
	  WWW post = new WWW("http://www.game-stats.example/Products/black_and_white/star_record.php", post_data);
	  yield return post;
	}
	
	IEnumerator ping_calculate() {
	while ((ping_timer>0) )
		{
		    ping_timer -= Time.deltaTime;
		    yield return null;
		}
		if(Network.connections.Length == 1 ) {
			ping = Network.GetAveragePing(Network.connections[0]);
			
			if (ping>ping_limit) {
				limit_test-=1;
					if (limit_test<=0) {
						script_menu.disconnect = true;
						Network.CloseConnection(Network.connections[0], true);
					}
					else {
						check_pingFunction();
					}
			}
			else {
				check_pingFunction();
			}

		}
	}



		IEnumerator check_sleep() {
			while (sleep_timer>0 ) {
				if (server_mode!=server_modes.advertisment || Group_player==0) {
				sleep_timer -= Time.deltaTime;}
				yield return null;
			}
			script_menu.disconnect = true;
			Network.CloseConnection(Network.connections[0], true);
		}
		
	

	void check_pingFunction () {
		StopCoroutine("ping_calculate");
		ping_timer = ping_timerAmount;
		StartCoroutine(ping_calculate());
	}
	
	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus && Network.connections.Length > 0) {
		script_menu.disconnect = true;
		Network.CloseConnection(Network.connections[0], true);
		}
	}

	 IEnumerator LoadALevel (string levelName) {
	     AudioListener.pause = true;
		 AudioListener.volume = 0;
 
	     loading=true;
	     
	     async = Application.LoadLevelAsync(levelName);
	     yield return async; 

	 }

	[Serializable]
	public class players_totalInfo_class {
		public string playerName =String.Empty;
		public NetworkPlayer playerNet;
		public NetworkViewID playerView;
		public bool playerInBattle;
		public int playerGroup = 0;
		public int kills = 0;
		public int dies = 0;
		public int rank = 0;

	                public int round_kill = 0;
	                public int round_death = 0;

					public bool die;
					public string mail =String.Empty;
	}

	public class players_info_class {
		public string playerName =String.Empty;
		public NetworkPlayer playerNet;
		public NetworkViewID playerView;
		public int pose = 0;
		public int group = 0;
	}

	[Serializable]
	public class playersRankingClass {
		public int num = 0;
	}

	public enum server_modes {watting,start,count_down,finish,end,advertisment}
	public enum roundStatus_enum {idle,watting,dellay_start,start,finish,end}

}
