/*
 * Mode-select scene. It registers three button events with LVEventListener, finds or creates the
 * SoundPoolManager's SoundManager, and plays button sounds through OnEventSound. Story mode shows
 * the scenario scene only the first time and goes straight to the stage list after that. Back and
 * Escape both load the main menu.
 */
using UnityEngine;

public class ZTSelectModeManger : MonoBehaviour
{
	public delegate void eIDDelegate(GameObject go, ESTATE IneID);
	public eIDDelegate OnEventSound = null;
	public SoundManager m_SoundManager;
	
	void OnDestroy()
	{
		LVEventListener.RemoveListener("OnStoryMode", this);
		LVEventListener.RemoveListener("OnServivalMode", this);
		LVEventListener.RemoveListener("OnBackToMenu", this);
	}
	
	void Start ()
	{
		LVEventListener.AddListener("OnStoryMode", this);
		LVEventListener.AddListener("OnServivalMode", this);
		LVEventListener.AddListener("OnBackToMenu", this);
		
		//=========SoundPool
		SetSoundPool();
		
		// This has to come after SetSoundPool, which assigns m_SoundManager. The handlers below
		// call OnEventSound without a null check, so they depend on this subscription.
		OnEventSound += m_SoundManager.OnEventSound;
	}
	
	void SetSoundPool()
	{
		SingltonBase<DHGlobal>.Instance.m_bInGameScene = false;
		GameObject goSound = GameObject.Find("SoundPoolManager");
		
		if(goSound == null)
		{
			GameObject SoundPool = new GameObject("SoundPoolManager");
			
			if(SoundPool.GetComponent(name) == null)
			{
				m_SoundManager = SoundPool.AddComponent<SoundManager>();
			}
		}
		else
		{
			m_SoundManager = goSound.GetComponent<SoundManager>();
		}
	}
	
	void OnStoryMode()
	{
		OnEventSound(this.gameObject,ESTATE.BUTTON);
		
		if(TPlayerPrefs.GetBool("bSinario",false) == false)
		{
			// The "bSinario" pref is saved before the scene loads, so later story-mode presses
			// skip the scenario for as long as the pref is kept.
			TPlayerPrefs.SetBool("bSinario",true);
			Application.LoadLevel("SinarioScene");
		}
		else
		{
			Application.LoadLevel("StageListScene");
		}		
	}
	
	void OnServivalMode()
	{
	}
	
	void OnBackToMenu()
	{
		OnEventSound(this.gameObject,ESTATE.BUTTON);
		Application.LoadLevel("MainMenu");
	}

	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Debug.Log("quit game");
			Application.LoadLevel("MainMenu");
		}
	}
}
