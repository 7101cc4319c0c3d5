/*
 * Result screen that shows the saved total tap count. It registers OnExit and OnNextScene with
 * LVEventListener on Start and removes them on destroy. Exiting returns to the clear or fail scene
 * according to the global stage-clear flag, and OnNextScene opens the stage list.
 */
using UnityEngine;

public class ZTRankResult : MonoBehaviour
{	
	public UILabel m_uiTotlaTapCount;

	void OnDestroy()
	{
		LVEventListener.RemoveListener("OnExit", this);
		LVEventListener.RemoveListener("OnNextScene", this);
	}
	
	void Start ()
	{
		LVEventListener.AddListener("OnExit", this);
		LVEventListener.AddListener("OnNextScene", this);
		
		// TotalTapCount reads as 0 when the pref has never been saved.
		m_uiTotlaTapCount.text = "[ My Total Tap Count ]\n"+ TPlayerPrefs.GetInt("TotalTapCount",0);
	}
	
	void OnExit()
	{
		if( SingltonBase<DHGlobal>.Instance.m_bResultClearStatge == true)
			Application.LoadLevel("ClearStageScene");
		else
			Application.LoadLevel("FailLevelScene");
	}

	// Update is called once per frame
	void Update ()
	{
		// The Escape key takes the same clear-or-fail branch as OnExit.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if( SingltonBase<DHGlobal>.Instance.m_bResultClearStatge == true)
				Application.LoadLevel("ClearStageScene");	
			else						
				Application.LoadLevel("FailLevelScene");
		}
	}
	
	void OnNextScene()
	{		
		Application.LoadLevel("StageListScene");	
	}
}
