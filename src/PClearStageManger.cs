/*
 * Runs the stage clear screen. Start hooks up the shared sound manager, registers the button
 * handlers with LVEventListener under their method names, resets the bomb item count and starts
 * OnStartCount. That coroutine reveals one to three stars from the saved rating of the current
 * stage, then restores background music according to the player's setting. Each handler plays a
 * button sound and loads another scene, and OnNextStage also advances and saves the current stage.
 */
using UnityEngine;
using System.Collections;

public class PClearStageManger : MonoBehaviour 
{
	public UILabel m_uiCurrentStage;
	public GameObject[] m_objStar;
	public GameObject[] m_objFXStar;

	public SoundManager m_SoundManager;
	public delegate void eIDDelegate(GameObject go,ESTATE IneID);
	public eIDDelegate OnEventSound;

	void OnDestroy()
	{
		LVEventListener.RemoveListener("OnNextStage", this);
		LVEventListener.RemoveListener("OnShowStageList", this);
		LVEventListener.RemoveListener("RePlay", this);

		OnEventSound -= m_SoundManager.OnEventSound;
	}

	// Use this for initialization
	void Start () 
	{
		LVEventListener.AddListener("OnNextStage", this);
		LVEventListener.AddListener("OnShowStageList", this);
		LVEventListener.AddListener("RePlay", this);

		SetSoundPool();

		

		TPlayerPrefs.SetInt("BombItem", 0);
		for (int i =0 ;i <3; i++) 
		{
			m_objStar[i].SetActive (false);
			m_objFXStar[i].SetActive (false);		
		}
		int istage = TPlayerPrefs.GetInt("CurrentStage");
		StartCoroutine("OnStartCount", istage);		
		// The colour tags draw the stage number in yellow and CLEAR in white.
		m_uiCurrentStage.text = "STAGE    [FFFF00]" + istage.ToString() + "  [FFFFFF]CLEAR";
	}

	IEnumerator OnStartCount(int ClearStageNumber)
	{
		OnEventSound(gameObject, ESTATE.BGM_SOUND_PAUSE);

		// A rating of 3 shows three stars and 2 shows two; any other value, including 0 or the 4
		// set for an opened stage, shows one. Each star appears, then 0.2 s later its effect shows
		// and a RATING sound plays.
		int StarValue = TPlayerPrefs.GetInt("ClearStage_" + ClearStageNumber, 0);
		if(StarValue == 3)
		{
			OnEventSound(gameObject, ESTATE.BGM_SOUND_PAUSE);
			m_objStar[0].SetActive(true);	
			yield return new WaitForSeconds(0.2f);
			m_objFXStar[0].SetActive(true);
			OnEventSound(gameObject, ESTATE.RATING);
			m_objStar[1].SetActive(true);
			yield return new WaitForSeconds(0.2f);
			m_objFXStar[1].SetActive(true);
			OnEventSound(gameObject, ESTATE.RATING);
			m_objStar[2].SetActive(true);
			yield return new WaitForSeconds(0.2f);
			m_objFXStar[2].SetActive(true);
			OnEventSound(gameObject, ESTATE.RATING);
		}
		else if(StarValue == 2)
		{
			OnEventSound(gameObject, ESTATE.BGM_SOUND_PAUSE);
			m_objStar[0].SetActive(true);	
			yield return new WaitForSeconds(0.2f);
			m_objFXStar[0].SetActive(true);
			OnEventSound(gameObject, ESTATE.RATING);
			m_objStar[1].SetActive(true);
			yield return new WaitForSeconds(0.2f);
			m_objFXStar[1].SetActive(true);
			OnEventSound(gameObject, ESTATE.RATING);
		}
		else
		{
			OnEventSound(gameObject, ESTATE.BGM_SOUND_PAUSE);
			m_objStar[0].SetActive(true);	
			yield return new WaitForSeconds(0.2f);
			m_objFXStar[0].SetActive(true);
			OnEventSound(gameObject, ESTATE.RATING);
		}

		yield return new WaitForSeconds(0.2f);
		OnEventSound(gameObject, ESTATE.CHANGE_BGM);
		// Music resumes only if the BGM setting is true; a false result stops it.
		if( TPlayerPrefs.GetBool("BGM", false) == false )
		{
			m_SoundManager.BGMSoundStop();
		}
		else
		{
			m_SoundManager.BGMSoundPlay();
		}
	}

	/// <summary>
	/// Reuses an existing SoundPoolManager object or creates one with a new SoundManager. Either
	/// way OnEventSound is subscribed before the first sound plays, since invoking the delegate
	/// with no subscriber would throw.
	/// </summary>
	void SetSoundPool()
	{		
		DHGlobal.Instance.m_bInGameScene = false;

		GameObject objSoundPool = GameObject.Find( "SoundPoolManager" );
		if( objSoundPool != null )
		{
			m_SoundManager = objSoundPool.GetComponent<SoundManager>();
			
			OnEventSound += m_SoundManager.OnEventSound;
			OnEventSound(gameObject, ESTATE.BGM_SOUND_PAUSE);
			OnEventSound(gameObject, ESTATE.WIN_SOUND);
			
			return;
		}
		
		GameObject soundPool = new GameObject( "SoundPoolManager" );
		if( (SoundManager)soundPool.GetComponent( name ) == null )
		{	
			m_SoundManager = soundPool.AddComponent< SoundManager >();
			
			OnEventSound += m_SoundManager.OnEventSound;
			OnEventSound(gameObject, ESTATE.BGM_SOUND_PAUSE);
			OnEventSound(gameObject, ESTATE.WIN_SOUND);
		}
	}

	//OnNextStage
	void OnNextStage()
	{
		OnEventSound(gameObject, ESTATE.BUTTON);

		// A stored stage of zero or below is saved as 1 before being advanced, so 0 becomes 2 and
		// stage 3 becomes 4.
		int istage = TPlayerPrefs.GetInt("CurrentStage");
		if(istage <= 0)
		{
			istage = 1;
			Debug.Log("*************************3333****************");
			TPlayerPrefs.SetInt("CurrentStage", 1);        
		}
		
		Debug.Log (" 1 CurrentStage>>>>" + istage);
		istage++;		
		Debug.Log ("2 CurrentStage>>>>" + istage);		
		TPlayerPrefs.SetInt("CurrentStage", istage);     
		// Marks a locked next stage's ClearStage_ entry with 4 before it is played; a stage already
		// opened or rated keeps its value.
		if(TPlayerPrefs.GetInt("ClearStage_" + istage) == 0)
			TPlayerPrefs.SetInt("ClearStage_" + istage, 4);
		Application.LoadLevel("EnterGameScene");
	}

	void OnShowStageList()
	{
		OnEventSound(gameObject, ESTATE.BUTTON);
		Application.LoadLevel("StageListScene");
	}	

	void RePlay()
	{
		OnEventSound(gameObject, ESTATE.BUTTON);
		Application.LoadLevel("MainGame");
	}

	void LateUpdate()
	{
		// In Unity, Escape is also the Android back button; both lead to the stage list, as
		// OnShowStageList does.
		if(Input.GetKeyDown(KeyCode.Escape))
		{	
			OnEventSound(gameObject, ESTATE.BUTTON);
			Application.LoadLevel("StageListScene");
		}
	}	
}
