using UnityEngine;

/// <summary>
/// Screenshot at the end of a round and the phone's share sheet (Android intent ACTION_SEND).
/// </summary>
public class Share : MonoBehaviour
{
	public static Share instance;

	// End-of-round popup; it holds the GotoClearList button.
	public GameObject m_objSharePopUp;

	private const string SCREENSHOT_NAME = "screenshot.png";

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Captures the screen to screenshot.png in Application.persistentDataPath (a file name
	/// alone is saved there on the phone). A later CallShare with withImage attaches it.
	/// </summary>
	public void ScreenShot()
	{
		Application.CaptureScreenshot(SCREENSHOT_NAME);
	}

	public void OnShowSharePopUp()
	{
		m_objSharePopUp.SetActive(true);
	}

	/// <summary>
	/// Opens the share chooser with the text, and with the last screenshot when withImage is true.
	/// </summary>
	public void CallShare(string title, string subject, string text, bool withImage)
	{
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

		if(withImage)
		{
			string strPath = Application.persistentDataPath + "/" + SCREENSHOT_NAME;
			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + strPath);
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
			intentObject.Call<AndroidJavaObject>("setType", "image/png");
		}
		else
		{
			intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		}

		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), title);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text);

		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, title);
		currentActivity.Call("startActivity", chooser);
	}
}
