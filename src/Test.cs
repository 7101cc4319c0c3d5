/*
 * Draws two on-screen buttons: one shares a text message, the other takes a screenshot first and
 * then shares text with the image flag set to true.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}

	void OnGUI()
	{
		if(GUI.Button(new Rect(10.0f,10.0f,200.0f,100.0f),"share text"))
		{
			Share.instance.CallShare("share", string.Empty, "share text ha ha ha ha ha ha ~", false);
		}

		if(GUI.Button(new Rect(300.0f,10.0f,200.0f,100.0f),"share text and image"))
		{
			Share.instance.ScreenShot();
			Share.instance.CallShare("share", string.Empty, "share text and image ha ha ha ha ha ha ~", true);			
		}
	}
}
