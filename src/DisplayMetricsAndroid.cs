/*
 * Reads the Android display's pixel width and height through Unity's Java bridge and uses them to
 * set a full-screen resolution at full, two-thirds or half size. Start fills the properties once,
 * and set_res reads them again before each change. On other platforms the properties stay zero.
 */
using UnityEngine;

public class DisplayMetricsAndroid : MonoBehaviour {
	public int HeightPixels { get; protected set; }
	public int WidthPixels { get; protected set; }

	void Start () {
		DisplayMetrics();
	}

	public void DisplayMetrics () {
		if (Application.platform != RuntimePlatform.Android)
			return;
		
		using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (var displayMetricsClass = new AndroidJavaClass("android.util.DisplayMetrics"))
		using (var displayMetrics = new AndroidJavaObject("android.util.DisplayMetrics"))
		using (var activity = player.GetStatic<AndroidJavaObject>("currentActivity"))
		using (var windowManager = activity.Call<AndroidJavaObject>("getWindowManager"))
		using (var display = windowManager.Call<AndroidJavaObject>("getDefaultDisplay")){
			
			display.Call("getMetrics", displayMetrics);
			
			HeightPixels = displayMetrics.Get<int>("heightPixels");
			WidthPixels = displayMetrics.Get<int>("widthPixels");
			
		}
	}

	/*
	 *   res = 1 ;  分辨率长宽不变且保持全屏
	 *   res = 2 ;  分辨率长宽缩小为2/3且保持全屏
	 *   res = 3 ;  分辨率长宽缩小一半且保持全屏
	 * 
	 * */
	public void set_res(int res){
		DisplayMetrics();
		if (res == 1) {
			Screen.SetResolution(WidthPixels,HeightPixels,true );
		}else if (res == 2) {			
			// Integer math multiplies before dividing, so 1080 * 2 / 3 gives 720. Values of res
			// other than 1 to 3 change nothing.
			int wid = WidthPixels * 2 / 3;
			int hei = HeightPixels * 2 / 3;
			Screen.SetResolution (wid, hei,true);
		} else if (res == 3) {			
			int wid = WidthPixels / 2;
			int hei = HeightPixels / 2;
			Screen.SetResolution (wid, hei,true);
		}
	}
}
