/*
 * Runs the logo scene. On Start it resets a global counter, hides the licence object, clears the
 * "OnCheckUpdate" pref and hooks up the shared sound manager to play the win sound. After two
 * seconds it loads LoaderScene additively with "MainMenu" as the target. EndGame compares the
 * current time with a fixed deadline; once it has passed, it sets a persistent "TestOff" flag and
 * quits.
 */
using UnityEngine;
using System.Collections;

public class ZTLogo : MonoBehaviour
{
	public GameObject m_AllLicence;
	
	public SoundManager m_SoundManager;
	
	public delegate void eIDDelegate(GameObject go, ESTATE IneID);
	public eIDDelegate OnEventSound = null;

	void Start ()
	{	
		SingltonBase<DHGlobal>.Instance.g_iSecondTime = 0;
		m_AllLicence.SetActive(false);
		
		TPlayerPrefs.SetBool("OnCheckUpdate",false);
		StartCoroutine("OnPressKeyStart");
		
		SetSoundPool();
	}

	
	void EndGame()
	{	
		System.DateTime NowTime = System.DateTime.Now;
		
		System.DateTime FixTime =  new System.DateTime(2016,1,24,0,0,0);;
			
			
		System.TimeSpan NewFixTime = FixTime - NowTime;
		
		Debug.Log("================="+NewFixTime);

		if(NewFixTime.Days > 0)
		{
			Debug.Log("=========A========"+NewFixTime.Days);
		}
		else
		{
			Debug.Log("==========B======="+NewFixTime.Days);
		}

		// Days becomes negative once the deadline is a whole day past. The flag stays saved in
		// prefs, so every later call quits from the check below.
		if(NewFixTime.Days < 0)
				TPlayerPrefs.SetBool("TestOff",true);

		if(TPlayerPrefs.GetBool("TestOff",false))
			Application.Quit();	
	}
	
	void SetSoundPool()
	{					
		SingltonBase<DHGlobal>.Instance.m_bInGameScene = false;
		GameObject goSound = GameObject.Find("SoundPoolManager");

		// Reuses an object named SoundPoolManager if one exists in the loaded scenes; otherwise it
		// creates one and adds a SoundManager to it.
		if(goSound == null)
		{
			GameObject SoundPool = new GameObject("SoundPoolManager");
			
			if(SoundPool.GetComponent(name) == null)
			{
				m_SoundManager = SoundPool.AddComponent<SoundManager>();
				
				OnEventSound += m_SoundManager.OnEventSound;
				OnEventSound(this.gameObject,ESTATE.WIN_SOUND);
			}
		}
		else
		{
			m_SoundManager = goSound.GetComponent<SoundManager>();

			OnEventSound += m_SoundManager.OnEventSound;
			OnEventSound(this.gameObject,ESTATE.WIN_SOUND);
		}
	}
	
	public IEnumerator OnPressKeyStart()
	{
		yield return new WaitForSeconds(2.0f);

		MoveDirectScene("MainMenu");
	}
	
	void MoveDirectScene(string SceneName)
	{
		// The target scene goes through the static DHGlobal.m_LoadingSceneName, because the
		// additive load only takes the loader scene's name.
		DHGlobal.m_LoadingSceneName = SceneName;
		Application.LoadLevelAdditive("LoaderScene");
	}

	// Update is called once per frame
	void Update ()
	{
		
	}
}
