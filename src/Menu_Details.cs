/*
 * Holds the player's account data, scores, settings and server-supplied lists on one GameObject
 * that Start renames "menu_details" and keeps alive across scene loads. The add methods append
 * default-valued entries to the lists. The audio setting is applied by audio_setting on demand and
 * again after every level load. The setting fields use the names Menu's settings code reads and
 * writes through script_menu_details.
 */
using UnityEngine;
using System.Collections.Generic;

public class Menu_Details : MonoBehaviour 
{
    public int score;//only matter for match end
    public int total_score;
    public int money;

    //new not to save
    public int kills;
    public int deaths;

    public GameObject level_detail_normal;
    public GameObject level_detail_high;
	
	private float work_num;
	private int work_change;
	private bool work_dec, work_inc;
	
	private void Start()
	{
		// DontDestroyOnLoad keeps this object and everything in its lists alive when a new scene
		// loads.
		DontDestroyOnLoad(this.gameObject);
		gameObject.name = "menu_details";
	}

    //Account
    public string name = string.Empty; //first and last name
    public string mail = string.Empty;
    public string mobile_number = string.Empty;
    public string pass = string.Empty;
    public string login_date = string.Empty;
    /// <summary>
    /// This is filled as a single string, and nothing here parses it.
    /// </summary>
    public string last_req_date = string.Empty; //data if Daily Bonus.

    //Works
    public List<products_details> works = new List<products_details>();

    [System.Serializable]
    public class products_details
    {
        public Texture2D pic;
        public string name = string.Empty;
        public string image = string.Empty;
        public string url = string.Empty;

    }

    //advertisement
    public List<advers_details> advers = new List<advers_details>();

    [System.Serializable]
    public class advers_details
    {
        public Texture2D pic;
        public string name = string.Empty;
        public string image = string.Empty;
        public string url = "http://www.studio.example";
    }

    // #news
    public List<news_details> news = new List<news_details>();
    /// <summary>
    /// 4 seconds by default, but no method shown here reads it.
    /// </summary>
    private float news_dellay = 4f;

    [System.Serializable]
    public class news_details
    {
        public Texture2D pic;
        public string name = string.Empty;
        public string image = string.Empty;
        public string link = string.Empty;
    }

    //messages ------------------------------
    public List<messages_details> messages = new List<messages_details>();
    private int new_num;
    private int message_num;

    [System.Serializable]
    public class messages_details
    {
        public string line1 = string.Empty;
        public string line2 = string.Empty;
    }

    //masters ip list ------------------------
    public List<masters_details> masters_ip = new List<masters_details>();

    [System.Serializable]
    public class masters_details
    {
        public bool total_users;
        public bool online_users;
        public string ip = string.Empty;
        /// <summary>
        /// These default ports differ from the defaults in Menu.masters_details (23532 and 56664).
        /// </summary>
        public int mas_port = 23466;
        public int fac_port = 50005;
    }

    //banners Tables -----------------------
    public List<advertisement_detail> advers_pics = new List<advertisement_detail>();

    //advertisement_detail
    [System.Serializable]
    public class advertisement_detail
    {
        public Texture2D pic;
        public string name = string.Empty;
        public string image = string.Empty;
        public string url = "http://www.studio.example";
    }

    //# setting ==============
    public int audio_enable = 1;
    /// <summary>
    /// The 120f default matches the "120" that Menu.set_reg saves on a first run.
    /// </summary>
    public float aim_sensivity = 120f;

    public int multiple_user; //using for disconnect
    public int multiple_online;//using for disconnect
    public bool disconnect;


    public Menu script_menu;

    #region //# Add masters, news, works, adver #
    /// <summary>
    /// Each add method appends one entry holding its class defaults. For example, new_master adds
    /// an entry with an empty ip and ports 23466 and 50005.
    /// </summary>
    public void new_master()
    {
        masters_details new_list = new masters_details();
        masters_ip.Add(new_list);
    }

    public void new_work()
    {
        products_details new_work = new products_details();
        works.Add(new_work);
    }

    public void new_news()
    {
        news_details new_list = new news_details();
        news.Add(new_list);
    }

    public void new_message()
    {
        messages_details new_list = new messages_details();
        messages.Add(new_list);
    }

    public void new_adver()
    {
        advertisement_detail new_list = new advertisement_detail();
        advers_pics.Add(new_list);
    }
    #endregion

    #region //# On level loaded =============
    /// <summary>
    /// Unity calls this after each scene load. It sets the static AudioListener pause and volume
    /// again from audio_enable so the new scene follows the saved choice.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        if (audio_enable == 1)
        {
            AudioListener.pause = false;
            AudioListener.volume = 1f;
        }
        else
        {
            AudioListener.pause = true;
            AudioListener.volume = 0f;
        }
    }

    /// <summary>
    /// Applies the same audio rule as OnLevelWasLoaded, but on demand, so a change to audio_enable
    /// takes effect without loading a scene.
    /// </summary>
    public void audio_setting()
    {
        if (audio_enable == 1)
        {
            AudioListener.pause = false;
            AudioListener.volume = 1f;
        }
        else
        {
            AudioListener.pause = true;
            AudioListener.volume = 0f;
        }
    }
    #endregion

    //================
    public int level_details_setting;
    /// <summary>
    /// The 0 defaults fall outside the 1–3 cases in Menu, so neither quality nor resolution changes
    /// until a stored value is loaded.
    /// </summary>
    public int quality_setting = 0;
    public int resolution_setting = 0;

    public HostData server_data;
    
}
