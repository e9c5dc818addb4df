/*
 * Runs the game's start menu: Start passes every UI text array through farsi.tabdilfarsi, builds
 * flat-colour 1x1 textures, and then either spawns the persistent menu_details object and starts
 * the coroutines that load server, advert and news data, or copies that data from the existing
 * Menu_Details and starts querying the master server for each game type in turn. Update eases
 * three scrolling carousels toward their target indexes and adds up online players from
 * MasterServer.PollHostList results. It also animates the loading indicator, times out the
 * master-server connection and opens a message box on Escape. The fields page, show_loading,
 * show_progress and message_box_num are shared by these steps and choose what the menu shows next.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Net.Sockets;
using System.Net.NetworkInformation;

public partial class Menu : MonoBehaviour {
	/// <summary>
	/// Index into typeNamesArray (and total_online_userss) whose player count Update refreshes when
	/// a pending host-list refresh completes.
	/// </summary>
	private int level_num ;
	public GameObject menu_details ;
	string version = "2.5" ;
	public AudioSource btn_sound ;
	public Texture2D[] Levels;
	public Texture2D bg_login ;
	public Texture2D bg_server;
	public Texture2D bg_about_us;
	public Texture2D bg_box;
	public Texture2D menu_button_normal;
	public Texture2D menu_button_hover;
	public Texture2D right_button_normal;
	public Texture2D right_button_hover;
	public Texture2D left_button_normal;
	public Texture2D left_button_hover;
	public Texture2D main_pic;
	public Texture2D loading_bg;
	public Texture2D bg_profile;
	
	public Texture2D[] ad_explain ; 
	public Texture2D[] help_pics;
	public Texture2D def_pic ;
	public Texture2D scroll_thumb ;
	public Texture2D server_btn_normal ;
	public Texture2D server_btn_hover ;
	public Texture2D textField_normal ;
	public Texture2D progressbar_texture ;


	public string name = string.Empty;
	public string mail = string.Empty ;
	public string mobile_number = string.Empty ;
	public string pass = string.Empty ;
	public string mail_sign = string.Empty ;
	public string pass_sign = string.Empty ;
		
	public bool signin ;
	public bool stepOneLogin ;
	private string edit_name = string.Empty;
	private string last_pass = string.Empty ;
	private string new_pass = string.Empty ;
	private string repeat_pass = string.Empty ;
	public bool pass_remind ;
	private bool show_updates ;





	public menu_items page  = menu_items.main ;
	/// <summary>
	/// Each label array below is rewritten in place by Start, so after Start every element holds
	/// the farsi.tabdilfarsi result, not the literal written here.
	/// </summary>
	private string[] menu_buttons = new string[]{"شروع" , "پروفایل" , "تنظیمات" , "درباره ما" , "تبلیغات" , "راهنما" , "خروج" , "بازگشت" , "ورود" ,"رمزم یادم نیست" , "ثبت نام", "ویرایش" , "اعمال" , "حساسیت نشانه گیری", "صدا" , "قطع" , "وصل" , "کم" , "متوسط" , "زیاد" , "جزئیات صحنه" , "کیفیت" , "رزولوشن" , "ارسال" , "سایر محصولات" , "تبدیل به پول" , "ارسال در خواست" , "سرورهای عمومی" , "سرورهای خصوصی" , "ساخت سرور خصوصی"  , "به روز رسانی" , "مشاهده" , "اعضای برتر" , "لیست نقشه ها" , "نسخه 5.2"};	
	private string[] persian_words = new string[]{"نفرات آنلاین : " , "در حال برقراری ارتباط با سرور ..." , "لطفا کمی صبر کنید ..." , "متاسفانه ارتباط با سرور برقرار نشد" , "محصولات دیگه به زودی میاد!", "متاسفانه به یکی از دلایل زیر ارتباط شما با سرور قطع شده است:" , "1- عدم فعالیت و واکنش در بازی بیش از مدت زمانی 60 ثانیه" , "2- دستگاه شما به حالت خواب )peelS( رفته است" , "3- از بازی توسط دکمه خانه )emoH( بیرون آمدید" , "4- ورود به یکی از سایت های تبلیغاتی" , "5- پینگ لیمیت شما از حد مجاز بالاتر رفته است" , "6- مشکل در اتصال اینترنت" , "جهت مشاهده شرایط قرار دادن تبلیغات در بازی" , "به لینک زیر مراجه نمایید." , "لطفا کمی صبر نمایید ..."};
	private string[] btn_words = new string[]{"سرور" , "اتصال" , "باشه" , "خروج" , "آره" , "نه"};	
	private string[] server_words = new string[]{"شماره روم" , "ظرفیت" , "نفرات آنلاین" , "اتصال به سرور" , "کل اعضا : " , "بازدید امروز : " , "بازدید کل : "};	
	private string[] bet_users_words = new string[]{"رتبه" , "نام" , "امتیاز" , "کشتن" , "مردن" , "لیست 20 نفر برتر بازی"};
	private string[] login_words = new string[]{"پست الکترونیکی : ]لطفا معتبر باشد[" , "شماره موبایل" , "نام شما در بازی" , "رمز عبور: )حداقل 4 و حداکثر 6 رقم(", "پست الکترونیکی : " , "رمز عبور : " , ")این نام مجاز نمی باشد("};
	private string[] profile_words = new string[]{"نام : " , "پست الکترونیکی :" , "شماره موبایل : " , "تاریخ عضویت : " , "امتیاز کل : " , "امتیاز : " , "پول : " , "تعداد کشتن ها : " , "تعداد مردن ها : " , "تاریخ آخرین درخواست : " };
	private string[] editProfile_words = new string[]{"تغییر نام : " , "رمز عبور فعلی : " , "رمز عبور جدید :" , "تکرار رمز عبور جدید :" , "ثبت"};


	private string[] message_us = new string[]{"هم میهن گرامی سلام…  " , "این بازی که تقدیم حضورتان می گردد یک بازی سه بعدی از نوع بازیهای مولتی پلیر اول شخص اکشن" , "ویژه اندروید می باشد، که هزینه مالی و زمانی زیادی برای تولید آن صرف شده" , "و تلاش زیادی کردیم تا نظر علاقه مندان را به تولیدات و محصولات داخلی جلب نماییم." , "امیدواریم بتوانیم دست در دست شما عزیزان روز به روز، کیفیت و محتوای بازیهای داخلی را" , "افزایش و بهبود بخشیم.مطمئن  باشید نظرات، پیشنهادات و حتی انتقادات سازنده ی شما" , "باعث پیشرفت روز افزون ما خواهد شد.در این راستا میخواهیم آنقدر تلاش کنیم" , "تا همراهی، حمایت  و نهایتا رضایت شما هموطن گرانقدر سرمایه ی واقعی ما شود." , "محصولات ما را به دوستانتان نیز پیشنهاد کنید، حمایتتان را از تولیدکنندگان داخلی دریغ ننمایید." , "بزودی بازیهایی با سبکهای متنوع تر و موضوعات جدید تری را از استودیو نمونه" ,  "ارائه خواهیم کرد برای آشنایی با سایر محصولات ما به پایگاه اینترنتی مان مراجعه کنید." , "با تشکر ویژه از شما، جهت انتخاب این محصول..."};


	private string[] updates_status = new string[]{"لیست آپدیت ها" , "افزودن مپ صحرای جدید" , "مواردی که درصورت رعایت نکردن آنها از بازی محروم خواهید شد:" , "1- استفاده از نرم افزار های هک که باعث افزایش پول، جان و ... میشوند" , "2- بکار بردن الفاظ رکیک ویا فحاشی در چت" , "3- انتخاب  نام های زشت و زننده در بازی" , "و هرگونه فعالیتی که باعث اختلال در روند بازی و موجب اعتراض سایرین در بازی شود" , "از این پس می توانید جهت گزارش تخلف و یا هرگونه سوال در مورد بازی." , "به بخش راهنما مراجعه کنید"};
	public GUISkin skin ;
	public Font font ;
	public Font font2 ;
	public int font_size = 22 ;
	public Color32 server_btn_normal_color = new Color32(0, 222, 255, 20) ;
	public Color32 server_btn_hover_color = new Color32(0, 222, 255, 200) ;
	public Color32 bg_progressbar_color = new Color32(0, 222, 255, 200) ;
	public Color32 progressbar_color = new Color32(0, 222, 255, 200);
	public Color32 text_color = new Color32(0, 222, 255, 200);
	public Color32 text_color2 = new Color32(255, 0 , 40 , 200);
	public Color32 text_color_gray = new Color32(100 , 100 , 100 ,255);
	public Color32 textFieldColor = new Color32(20 , 20 , 20 , 255);

	public float main_button_width = 200 ;
	public float padding_up_main = 200 ;
	public float padding_right_main = 200 ;
	public float padding_right_setting = 200 ;



	/// <summary>
	/// Carousel state: adver_num is the displayed position that Update eases toward adver_change
	/// while adver_dec or adver_inc is set. The work_ and help_ groups below work the same way.
	/// </summary>
	private float adver_num ;
	private int adver_change ;
	private bool adver_dec ;
	private bool adver_inc ;




	private float work_num ;
	private int work_change ;
	private bool work_dec ;
	private bool work_inc ;




	private float help_num ;
	private int help_change ;
	private bool help_dec ;
	private bool help_inc ;
	
	public int X = 1024 ;
	public int Y = 768 ;
	

	public List<products_details> works = new List<products_details>();
	public List<advers_details> advers = new List<advers_details>();
	public List<news_details> news = new List<news_details>();
	/// <summary>
	/// Counter used by dellay_news. Start sets it to news_dellay_amount on the first load, before
	/// that coroutine starts.
	/// </summary>
	private float news_dellay = 4 ;
	public float news_dellay_amount = 8 ;
	private int new_num ;
	private int news_pic_num ;
	private int message_num ;
	public List<messages_details> messages = new List<messages_details>();
	
	public List<masters_details> masters_ip = new List<masters_details>() ;
	
	private bool best_users_load ;
	public List<best_users_class> best_users = new List<best_users_class>();
	
	private bool server_connection_work ;
	private bool watting_work ;

	private bool server_connection_adver ;
	private bool watting_adver ;
	/// <summary>
	/// Update only takes a host-list refresh result while this is true. The first-run path in Start
	/// clears it, and the master-connection timeout in Update sets it back.
	/// </summary>
	private bool adver_complete = true ;
	
	public HostData[] hostList ;
	private int server_num ;



	/// <summary>
	/// Set true elsewhere when a host-list request is pending. Update clears it once a non-empty
	/// poll arrives while adver_complete is true.
	/// </summary>
	private bool isRefreshingHostList = false;
	/// <summary>
	/// Position in typeNamesArray of the game type whose host list is being collected in sequence.
	/// Update uses it to index isHostLists, so it must stay below typeNamesArray.Length.
	/// </summary>
	private int hostlist_num  = 0 ;
	private string typeName = "NHBServerGamesBlackAndWhiteSAnbar";
	private string gameName = "baw25";

	/// <summary>
	/// One flag per typeNamesArray entry, sized in Start. Update reacts to the flag at
	/// hostlist_num, clears it and moves to the next type.
	/// </summary>
	public List<bool> isHostLists = new List<bool>();

	private Vector2 scroll_masters = new Vector2(0 , 0);

	public bool show_loading ;
	public bool show_progress ;


	/// <summary>
	/// Loading animation timer: every count_loading_amount seconds (0.1 by default) loading_num
	/// steps through 0, 1, 2, 3 and wraps back to 0.
	/// </summary>
	private float count_loading = 0.2f ;
	private float count_loading_amount = 0.1f ;
	private int loading_num ;
	private int connectPort = 31000;


	private AsyncOperation async ;




	private string[] box_messages = new string[]{"در حال برقراری ارتباط با سرور ...","متاسفانه ارتباط با سرور برقرار نشد.","لطفا وضعیت اینترنت خود را چک کرده و مجددا تلاش کنید." , "لطفا تمام فیلد ها را با دقت پر نمایید." , "شماره موبایل نا معتبر است." , "رمز حداقل 4 رقم و حداکثر 6 رقم باشد." , "پست الکترونیکی نا معتبر می باشد." , "این شماره موبایل توسط کاربر دیگری استفاده شده است." , "این پست الکترونیکی توسط کاربر دیگری استفاده شده است." , "اطلاعات شما با موفقیت ثبت شد." , "عملیات با موفقیت انجام شد." , "خوش آمدید." , "پست الکترونیکی اشتباه می باشد." , "رمز عبور اشتباه می باشد." , "رمز عبور باید حداقل 4 و حداکثر 6 کاراکتر باشد." , "هیچ فیلدی را خالی نگذارید." , "رمزها یکسان نمی باشند." , "رمز فعلی و جدید نباید یکسان باشد." , "عملیات ناموفق بود لطفا مجددا تلاش فرمایید." , "عملیات تغییر نام با موفقیت انجام شد." , "عملیات تغییر رمز با موفقیت انجام شد." , "عملیات با موفقیت انجام شد." , "رمز عبور به پست الکترونیکی شما )بخش xobni یا maps( ارسال شد." , "عملیات تبدیل پول با موفقیت انجام شد." , "در خواست شما با موفقیت ارسال شد.پس از بررسی صحت" , "آن، از طریق پست الکترونیکی با شما مکاتبه خواهیم کرد." , "پست الکترونیکی خود را وارد نمایید" , "آیا تمایل به خروج از بازی را دارید؟" , "این نام توسط کاربر دیگری استفاده شده است" , "لطفا از نام دیگری استفاده نمایید" , "شما بدلیل تخلف، تا چند روز از بازی محروم خواهید بود"};

	/// <summary>
	/// Selects which message box the menu shows. Update sets 2 on connection failure, 27 after a
	/// disconnect on the main page and 30 on Escape, and 1 means the normal first-connect state.
	/// </summary>
	public int message_box_num = 1 ;

	/// <summary>
	/// Countdown in seconds while master_connecting is true. When it reaches zero, Update checks
	/// once whether any hosts arrived.
	/// </summary>
	public float count_watting ;
	public float count_wattingAmount = 60 ;
	private bool master_connecting ;
	private bool connection_faild ;



	public int total_online_users_int ;
	public string total_users = "-";
	public string total_online_users = "-";
	public string total_day_visit = "-";
	public string total_visit = "-";
	/// <summary>
	/// Per game type online-player counts, parallel to typeNamesArray. total_online_users_int is
	/// kept as their running sum.
	/// </summary>
	public List<int> total_online_userss = new List<int>();

	public int multiple_user ;
	public int multiple_online ;

	string msg_line1 = string.Empty;
	string msg_line2 = string.Empty;
	string btn_text = string.Empty;
	string url_update = string.Empty;

	/// <summary>
	/// rgx_number matches any character that is not a digit, and rgx_En matches anything outside
	/// ASCII letters, digits, '@', '#', '*' and space. With Regex.Replace these strip disallowed
	/// characters from input.
	/// </summary>
	Regex rgx_number = new Regex("[^0-9]");
	Regex rgx_En = new Regex("[^a-zA-Z0-9@#* ]");

	public string[] scenes = new string[]{"S2" , "S3" , "S1"};
	/// <summary>
	/// Game-type names sent to the master server, one per map. Both per-type lists are sized from
	/// this array's length in Start.
	/// </summary>
	public string[] typeNamesArray = new string[]{"NHBServerGamesBlackAndWhiteSAnbar" , "NHBServerGamesBlackAndWhiteSHotel" , "NHBServerGamesBlackAndWhiteSMaskoni"};


	Menu_Details script_menu_details ;

	public ToFarsi farsi ;
	public DisplayMetricsAndroid display_info ;
	public chat_filter script_filter ;
	public bool alert_incorrectName ;

	void Start () {
		// Sizes the per-type lists before anything indexes them by hostlist_num or level_num in
		// Update.
		for(int i = 0 ; i < typeNamesArray.Length ; i ++){
			total_online_userss.Add(0);
			isHostLists.Add(false);
		}
		for(int i = 0 ; i < menu_buttons.Length ; i ++){
			menu_buttons[i] = farsi.tabdilfarsi(true ,menu_buttons[i]);
		}
		for(int i = 0 ; i < persian_words.Length ; i ++){
			persian_words[i] = farsi.tabdilfarsi(true ,persian_words[i]);
		}
		for(int i = 0 ; i < btn_words.Length ; i ++){
			btn_words[i] = farsi.tabdilfarsi(true ,btn_words[i]);
		}
		for(int i = 0 ; i < server_words.Length ; i ++){
			server_words[i] = farsi.tabdilfarsi(true ,server_words[i]);
		}
		for(int i = 0 ; i < bet_users_words.Length ; i ++){
			bet_users_words[i] = farsi.tabdilfarsi(true ,bet_users_words[i]);
		}
		for(int i = 0 ; i < box_messages.Length ; i ++){
			box_messages[i] = farsi.tabdilfarsi(true ,box_messages[i]);
		}
		for(int i = 0 ; i < login_words.Length ; i ++){
			login_words[i] = farsi.tabdilfarsi(true ,login_words[i]);
		}
		for(int i = 0 ; i < profile_words.Length ; i ++){
			profile_words[i] = farsi.tabdilfarsi(true ,profile_words[i]);
		}
		for(int i = 0 ; i < editProfile_words.Length ; i ++){
			editProfile_words[i] = farsi.tabdilfarsi(true ,editProfile_words[i]);
		}
		for(int i = 0 ; i < message_us.Length ; i ++){
			message_us[i] = farsi.tabdilfarsi(true ,message_us[i]);
		}
		for(int i = 0 ; i < updates_status.Length ; i ++){
			updates_status[i] = farsi.tabdilfarsi(true ,updates_status[i]);
		}
		// These replace any inspector-assigned textures with 1x1 textures, each filled with one
		// colour field below. Apply must follow SetPixel so the change is uploaded before drawing.
		def_pic = new Texture2D(1,1,TextureFormat.ARGB32, true);
		scroll_thumb = new Texture2D(1,1,TextureFormat.ARGB32, true);
		
		server_btn_normal = new Texture2D(1,1,TextureFormat.ARGB32, true);
		server_btn_hover = new Texture2D(1,1,TextureFormat.ARGB32, true);
		textField_normal = new Texture2D(1,1,TextureFormat.ARGB32, true);
		progressbar_texture = new Texture2D(1,1,TextureFormat.ARGB32, true);

		def_pic.SetPixel(0 ,0 , text_color);
		def_pic.Apply();
		scroll_thumb.SetPixel(0 , 0 , new Color32(255 , 255 ,255 , 255));
		scroll_thumb.Apply();
		server_btn_normal.SetPixel(0 , 0 , server_btn_normal_color);
		server_btn_normal.Apply();
		server_btn_hover.SetPixel(0 , 0 , server_btn_hover_color);
		server_btn_hover.Apply();
		textField_normal.SetPixel(0 ,0 , textFieldColor);
		textField_normal.Apply();
		progressbar_texture.SetPixel(0 , 0 , progressbar_color);
		progressbar_texture.Apply();





		// A missing menu_details object is treated as the first visit: the prefab is created and
		// remote data is loaded. Otherwise the cached data on the existing object is reused, so
		// returning to the menu does not reload it.
		if(!GameObject.Find("menu_details")){
			
			GameObject Detail_temp = (GameObject)Instantiate(menu_details, transform.position, Quaternion.identity);
			
			script_menu_details = Detail_temp.GetComponent<Menu_Details>();
			
			StartCoroutine(masters_xml());
			
			
			// Cleared before the advert load starts, so Update will not take a host-list result
			// until adver_complete is set true again.
			adver_complete = false ;
			StartCoroutine(adver_xml());

			StartCoroutine(news_xml());
			news_dellay = news_dellay_amount ;
			StartCoroutine(dellay_news());
			
			
		}
		else if(GameObject.Find("menu_details")){
			script_menu_details = GameObject.Find("menu_details").GetComponent<Menu_Details>();            
			
			// Each entry is a fresh object with its fields copied from the cached one, so later
			// edits to these lists do not touch the Menu_Details instances.
			for(int i = 0 ; i < script_menu_details.works.Count ; i++){
				products_details w = new products_details();
				works.Add(w);
				works[i].name = script_menu_details.works[i].name;
				works[i].image = script_menu_details.works[i].image;
				works[i].url = script_menu_details.works[i].url;
				works[i].pic = script_menu_details.works[i].pic;
			}
			for(int i = 0 ; i < script_menu_details.advers.Count ; i++){
				advers_details w = new advers_details();
				advers.Add(w);
				advers[i].name = script_menu_details.advers[i].name;
				advers[i].image = script_menu_details.advers[i].image;
				advers[i].url = script_menu_details.advers[i].url;
				advers[i].pic = script_menu_details.advers[i].pic;
			}
			for(int i = 0 ; i < script_menu_details.news.Count ; i++){
				news_details w = new news_details();
				news.Add(w);
				news[i].name = script_menu_details.news[i].name;
				news[i].image = script_menu_details.news[i].image;
				news[i].pic = script_menu_details.news[i].pic;
			}
			for(int a = 0 ; a < script_menu_details.masters_ip.Count ; a++){
				masters_details new_master = new masters_details();
				masters_ip.Add(new_master);
				masters_ip[a].ip = script_menu_details.masters_ip[a].ip;
				masters_ip[a].mas_port = script_menu_details.masters_ip[a].mas_port;
				masters_ip[a].fac_port = script_menu_details.masters_ip[a].fac_port;
				masters_ip[a].total_users = script_menu_details.masters_ip[a].total_users;
				masters_ip[a].online_users = script_menu_details.masters_ip[a].online_users;
			}
			multiple_user = script_menu_details.multiple_user ;
			multiple_online = script_menu_details.multiple_online;
			
			// Keeps the loading box open while the host lists for all game types are fetched one
			// after another.
			show_loading = true ;
			show_progress = true ;


			message_box_num = 1 ;
			hostlist_num = 0 ;
			// Starts the chain at type 0 using the first master entry, so masters_ip must hold at
			// least one entry at this point. Update then requests each later type after the
			// current one answers.
			HostLists(masters_ip[0].ip , masters_ip[0].mas_port ,masters_ip[0].fac_port , typeNamesArray[hostlist_num]);

			StartCoroutine(dellay_news());
			
		}
		StartCoroutine(get_users());
		set_reg();
		load_reg();
		
		// Plays the AudioSource attached to this GameObject through the legacy audio shortcut
		// property.
		audio.Play();
		
	}
	


	void Update(){
		
		if(adver_dec){
			// Halves the remaining distance every frame and snaps once within 0.01. Example:
			// moving from 0 to 3 goes 1.5, 2.25, 2.625, … and snaps on the ninth frame, when the
			// gap is about 0.006.
			adver_num -= (adver_num - adver_change) / 2.0f;
			if (Mathf.Abs(adver_num - adver_change) <= 0.01f)
			{
				adver_num = adver_change;
				adver_dec = false ;
			}
		}
		
		if(adver_inc){
			adver_num -= (adver_num - adver_change) / 2.0f;
			if (Mathf.Abs(adver_num - adver_change) <= 0.01f)
			{
				adver_num = adver_change;
				adver_inc = false ;
			}
		}
		
		if(work_dec){
			work_num -= (work_num - work_change) / 2.0f;
			if (Mathf.Abs(work_num - work_change) <= 0.01f)
			{
				work_num = work_change;
				work_dec = false ;
			}
		}
		
		if(work_inc){
			work_num -= (work_num - work_change) / 2.0f;
			if (Mathf.Abs(work_num - work_change) <= 0.01f)
			{
				work_num = work_change;
				work_inc = false ;
			}
		}

		if(help_dec){
			help_num -= (help_num - help_change) / 2.0f;
			if (Mathf.Abs(help_num - help_change) <= 0.01f)
			{
				help_num = help_change;
				help_dec = false ;
			}
		}
		
		if(help_inc){
			help_num -= (help_num - help_change) / 2.0f;
			if (Mathf.Abs(help_num - help_change) <= 0.01f)
			{
				help_num = help_change;
				help_inc = false ;
			}
		}
		
		// Handles a manual refresh: the poll must be non-empty and the advert load must be
		// finished or timed out before the list is taken.
		if((isRefreshingHostList) && (MasterServer.PollHostList().Length > 0) && (adver_complete)){
			master_connecting = false;
			show_loading = false ;
			show_progress = false ;
			isRefreshingHostList = false;
			hostList = MasterServer.PollHostList();
			server_num = hostList.Length;
			
			int s_users = 0;
			for(int i = 0 ; i < hostList.Length ; i++){
				// Each host adds one less than its connected players. Hosts with 5 and 3 players
				// give 4 + 2 = 6.
				s_users += (hostList[i].connectedPlayers - 1);
			}
			for(int i = 0 ; i < typeNamesArray.Length ; i++){
				

				if(level_num == i){
					// Removes the old count for this type before adding the new one, so
					// total_online_users_int stays equal to the sum of total_online_userss.
					total_online_users_int -= total_online_userss[i];
					total_online_userss[i] = s_users;
					total_online_users_int += total_online_userss[i];

					total_online_users = total_online_users_int.ToString();
					break ;
				}
				
				
			}
			
			
		}



		// Sequential collection across game types. Each answer stores that type's count and adds
		// it to the total, which assumes the slot was still 0 from Start.
		if(isHostLists[hostlist_num] && (MasterServer.PollHostList().Length > 0))
		{
			isHostLists[hostlist_num] = false ;
			hostList = MasterServer.PollHostList();
			
			int s_users = 0;
			for(int j = 0 ; j < hostList.Length ; j++){
				s_users += hostList[j].connectedPlayers - 1 ;
			}
			total_online_userss[hostlist_num] = s_users ;
			total_online_users_int += total_online_userss[hostlist_num] ;
			total_online_users = total_online_users_int.ToString();
			
			// While types remain, the next one is requested. After the last type, the menu either
			// reports a pending disconnect or, in the normal state 1, hides the loading box and
			// moves to the login page.
			if(hostlist_num + 1 < typeNamesArray.Length){
				hostlist_num ++;
				
				HostLists(masters_ip[0].ip , masters_ip[0].mas_port , masters_ip[0].fac_port , typeNamesArray[hostlist_num]);
			}
			else if (page == menu_items.main && script_menu_details.disconnect == true){
				// Clears the disconnect flag so that message box 27 appears only once per
				// disconnect.
				script_menu_details.disconnect = false ;
				show_loading = true ;
				show_progress = false ;
				
				message_box_num = 27 ;
				
			}
			
			else if(page == menu_items.main && message_box_num == 1){
				
				show_loading = false;
				show_progress = false ;
				
				page = menu_items.login ;
				signin = true ;
			}
			
		}
		if(show_loading){
			count_loading -= Time.deltaTime ;
			if(count_loading <= 0){
				
				count_loading = count_loading_amount ;
				loading_num ++;
				if(loading_num >= 4){
					loading_num = 0;
				}
			}
		}
		if(master_connecting){
			count_watting -= Time.deltaTime ;
			if(count_watting <= 0){
				// At timeout, an empty poll counts as failure and shows box 2. Otherwise
				// adver_complete is forced true so the refresh handler above can proceed.
				if(MasterServer.PollHostList().Length <= 0){
					master_connecting =false ;
					connection_faild = true ;
					
					show_progress = false;
					
					message_box_num = 2;
				}
				else
				{
					adver_complete = true;
					master_connecting = false ;
				}
			}
		}

		// Escape opens box 30 only on the login page in sign-in mode or on the main page, and only
		// when no loading box is already shown.
		if(page == menu_items.login && signin && !show_loading && Input.GetKeyDown(KeyCode.Escape))
		{
			show_loading = true ;
			message_box_num = 30;
		}
		if(page == menu_items.main && !show_loading && Input.GetKeyDown(KeyCode.Escape))
		{
			show_loading = true ;
			message_box_num = 30;
		}
	}
	
}
