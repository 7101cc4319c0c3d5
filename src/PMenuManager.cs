/*
 * Runs the main menu. Start registers for UI events through LVEventListener, fills the localized
 * labels, finds or creates the shared sound object, marks character 0 as owned and may check a
 * remote JSON for a newer version. Button handlers play a click through OnEventSound, then switch
 * between the menu list and the character picker. The picker spawns the chosen model under
 * m_TranPlayerPivot and saves its index in SelectedChr. LateUpdate handles Escape and shows one
 * interstitial per load. OnDestroy undoes every listener and the sound subscription made in Start.
 */
using UnityEngine;
using System.Collections;
using Facebook.MiniJSON;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class PMenuManager : MonoBehaviour {
	/// <summary>
	/// This signature matches SoundManager.OnEventSound, so OnEventSound can forward button and
	/// explosion sounds to it.
	/// </summary>
	public delegate void eIDDelegate( GameObject go, ESTATE IneID );
	SystemLanguage m_SystemLanguage;
	/// <summary>
	/// Set once the interstitial has been attempted, so LateUpdate tries at most once per load of
	/// this object.
	/// </summary>
	bool showRev = false;
	public UILabel m_uiGameExit;
	public UILabel m_uiOK;
	public GameObject m_objPopUpExit;
	public GameObject m_objListOfMenu;
	public GameObject m_objSelectCharacter;

	public GameObject[] m_ObjLockArray;

	public GameObject[] m_objCheckBoxArray;

	public GameObject m_objUpdateBtn;
	public GameObject m_objUpdatePopUP;

	public eIDDelegate OnEventSound;
	public Transform m_TranPlayerPivot;
	public GameObject m_objPlayer;

	private ZTLoadMainMenuTxt m_ZTLoadMainMenuTxt;
	public SoundManager m_SoundManager;

	Dictionary<string, object> dicBundleList;
	/// <summary>
	/// The same ten event names added in Start are removed here, and the sound handler is detached.
	/// </summary>
	void OnDestroy()
	{
		LVEventListener.RemoveListener( "Fenlania", this );
		LVEventListener.RemoveListener( "OnExitGameCancel", this );
		LVEventListener.RemoveListener( "OnExitGameOk", this );
		LVEventListener.RemoveListener( "OnExit_Update", this );
		LVEventListener.RemoveListener( "YouhaveUpdate", this );

		LVEventListener.RemoveListener( "OnSelectChr", this );
		LVEventListener.RemoveListener( "OnExit", this );
		LVEventListener.RemoveListener( "OnSelectCharacter", this );
		LVEventListener.RemoveListener( "OnPlay", this );
		LVEventListener.RemoveListener( "OnCompete", this );
		
		OnEventSound -= m_SoundManager.OnEventSound;	
	}

	void Start () 
	{
		LVEventListener.AddListener( "Fenlania", this );

		LVEventListener.AddListener( "OnExitGameCancel", this );
		LVEventListener.AddListener( "OnExitGameOk", this );
		LVEventListener.AddListener( "OnExit_Update",this);
		LVEventListener.AddListener( "YouhaveUpdate", this );
		
		LVEventListener.AddListener( "OnSelectChr", this );
		LVEventListener.AddListener( "OnExit", this );
		LVEventListener.AddListener( "OnSelectCharacter", this );
		LVEventListener.AddListener( "OnPlay", this );
		LVEventListener.AddListener( "OnCompete", this );

		m_SystemLanguage=(SystemLanguage)TPlayerPrefs.GetInt("language",0);

		// g_iSecondTime counts menu loads in the shared DHGlobal. The banner runs only while it is
		// 0, because it is incremented a few lines below.
		if(SingltonBase<DHGlobal>.Instance.g_iSecondTime==0)
		{
			SingltonBase<DHGlobal>.Instance.OnShowRevmoBanner();
		}
		m_ZTLoadMainMenuTxt = GetComponent<ZTLoadMainMenuTxt>();

		m_uiGameExit.text = m_ZTLoadMainMenuTxt.GetList(eTXT_MAINMENU.EXIT_GAME);
		
		m_uiOK.text = m_ZTLoadMainMenuTxt.GetList(eTXT_MAINMENU.OK);

		SingltonBase<DHGlobal>.Instance.g_iSecondTime++;
		m_objSelectCharacter.SetActive(false);

		m_objPopUpExit.SetActive(false);

		// This must run before the subscription below, because it is what assigns m_SoundManager.
		SetSoundPool();



		OnEventSound += m_SoundManager.OnEventSound;

	   	// Character 0 is marked owned on every start, so after this its ownership check in
	   	// OnSelectChr passes.
	   	ObscuredPrefs.SetInt( "chr_bought_0",1 );

		OnCheckUpdate();
	}
	/// <summary>
	/// Reuses the scene's SoundPoolManager object if one exists. Otherwise it creates that object
	/// and adds a SoundManager. It also tells DHGlobal that no in-game scene is active.
	/// </summary>
	void SetSoundPool()
	{
		SingltonBase<DHGlobal>.Instance.m_bInGameScene = false;
		GameObject SoundPoolManager = GameObject.Find("SoundPoolManager");
		if (SoundPoolManager == null)
		{
			GameObject soundPool = new GameObject("SoundPoolManager");
			if (soundPool.GetComponent(this.name) == null)
			{
				m_SoundManager = soundPool.AddComponent<SoundManager>();
			}
		}
		else
		{
			m_SoundManager = SoundPoolManager.GetComponent<SoundManager>();
		}
	}

	//업데이트 체크
	void OnCheckUpdate()
	{
		m_objUpdateBtn.SetActive(false);
		// updatechek counts launches. The version check runs when the count is a multiple of 3;
		// the count is then incremented and reset once it passes 100. For example, at 99 the check
		// runs and 100 is stored. At 100 the check is skipped and 101 becomes 0. At 0 the check
		// runs again.
		int nCount = TPlayerPrefs.GetInt("updatechek",0);
		if(nCount%3 ==0)
		{
			StartCoroutine("IELoadVersion");
		}
		nCount++;
		if(nCount>100)
		{
			nCount=0;
		}
		TPlayerPrefs.SetInt("updatechek",nCount);
	}
	IEnumerator IELoadVersion()
	{
		string strUpdateUrl = null;
		dicBundleList = new Dictionary<string, object>();

		strUpdateUrl = "https://updates.example/zombietap/update_urls.json";
		WWW www = new WWW(strUpdateUrl);
		
		
		
		// Waits until the request finishes or 5 seconds pass, whichever comes first. The text is
		// read either way.
		float fTime=Time.time+5.0f;
		while (!www.isDone && (fTime - Time.time > 0.0f))
		{
			yield return null;
		}

		string jsonText = www.text;
		Debug.Log("jsonText:"+jsonText);
		dicBundleList = Json.Deserialize(jsonText) as Dictionary<string, object>;
		if(dicBundleList!=null)
		{
			foreach (string key in dicBundleList.Keys)
		    {	
				Debug.Log(key);
			}
			if((www.error==null)&&(dicBundleList!=null))
			{
				// current_v_aos is parsed as an int. The update button is shown only if it exceeds
				// BUNDLE_VERSION; for example, 12 against 11 shows it.
				int iversion = int.Parse(dicBundleList["current_v_aos"].ToString());
				if(iversion>SingltonBase<DHGlobal>.Instance.BUNDLE_VERSION)
				{
					m_objUpdateBtn.SetActive(true);
				}
			}
		}
		www.Dispose();
	}
	void Fenlania()
	{
		Application.OpenURL("http://games.example/listofgames/index.html");
	}
	void YouhaveUpdate()
	{
		OnEventSound(this.gameObject, ESTATE.BUTTON );
		m_objUpdatePopUP.SetActive(true);
	}
	void OnExit_Update()
	{
		OnEventSound(this.gameObject, ESTATE.BUTTON );
		m_objUpdatePopUP.SetActive(false);
	}
	void OnPlay()
	{
		OnEventSound(this.gameObject, ESTATE.BUTTON );
		Application.LoadLevel("SelectModeScene");
	}

	void OnSelectCharacter()
	{
		OnEventSound(this.gameObject, ESTATE.BUTTON );
		m_objListOfMenu.SetActive(false);
		m_objSelectCharacter.SetActive(true);
		InitilizeSelectCharater();
	}
	void OnExitGameCancel()
	{
		OnEventSound(this.gameObject, ESTATE.BUTTON );
		m_objPopUpExit.SetActive(false);
	}
	void OnExitGameOk()
	{
		OnEventSound(this.gameObject, ESTATE.BUTTON );
		StartCoroutine("IESaveData");
	}
	/// <summary>
	/// Saves all data first. Application.Quit runs only after one frame and a further 0.25 s.
	/// </summary>
	IEnumerator IESaveData()
	{
		SingltonBase<DHGlobal>.Instance.SaveDataAll();
		
		yield return new WaitForEndOfFrame();	
		yield return new WaitForSeconds(0.25f);	
		Application.Quit();
	}

	/// <summary>
	/// Checkbox i pairs with lock i-1. Character 0 has no lock, so the loop starts at 1. A lock is
	/// hidden when chr_bought_i is positive.
	/// </summary>
	void InitilizeSelectCharater()
	{
		int nMaxLength = m_objCheckBoxArray.Length;
		int nSelectedChr = TPlayerPrefs.GetInt("SelectedChr",0);

		for(int i=1;i<nMaxLength;i++)
		{
			if(ObscuredPrefs.GetInt("chr_bought_"+i)>0)
			{
				m_ObjLockArray[i-1].SetActive(false);
			}
			else
			{
				m_ObjLockArray[i-1].SetActive(true);
			}

		}
		OnToggle(nSelectedChr);
		OnSelectPlayer(nSelectedChr);
		
	}
	/// <summary>
	/// Turns on only the checkbox at nSelected and turns off the rest.
	/// </summary>
	void OnToggle(int nSelected)
	{
		int nMaxLength = m_objCheckBoxArray.Length;
		Debug.Log("nSelected>>>"+nSelected);
		for(int i=0;i<nMaxLength;i++)
		{
			if(nSelected==i)
			{
			m_objCheckBoxArray[i].SetActive(true);
			}
			else
			{
			m_objCheckBoxArray[i].SetActive(false);
			}
		}

	}
	void OnExit()
	{
		OnEventSound(this.gameObject, ESTATE.BUTTON );
		m_objListOfMenu.SetActive(true);
		m_objSelectCharacter.SetActive(false);

	}
	void Update()
	{

	}
	/// <summary>
	/// strNum arrives from the UI event as text. Picking the current character does nothing. A
	/// character from 0 to 3 whose chr_bought_ value is not positive is ignored.
	/// </summary>
	void OnSelectChr(string strNum)
	{
		int iIndex =   int.Parse(strNum);
		OnEventSound(this.gameObject, ESTATE.BUTTON );
		if(TPlayerPrefs.GetInt("SelectedChr",0)==iIndex)
		{
		
		return;
		}

		if((ObscuredPrefs.GetInt("chr_bought_0")<=0)&&(iIndex==0))
		{
			return;
		}
		if((ObscuredPrefs.GetInt("chr_bought_1")<=0)&&(iIndex==1))
		{
			return;
		}
		if((ObscuredPrefs.GetInt("chr_bought_2")<=0)&&(iIndex==2))
		{
			return;
		}
		if((ObscuredPrefs.GetInt("chr_bought_3")<=0)&&(iIndex==3))
		{
			return;
		}
		
		OnSelectPlayer(iIndex);
	}
	/// <summary>
	/// Any model already shown is destroyed, with an explosion effect and sound at the pivot. Then
	/// the chosen prefab is loaded, SelectedChr is saved and its checkbox is ticked. The new model
	/// is placed at the pivot origin with unit scale and no rotation.
	/// </summary>
	void OnSelectPlayer(int Index)
	{
		
		if(m_objPlayer!=null)
		{
			Destroy(m_objPlayer);
			m_objPlayer=null;
			GameObject objExp= (GameObject)Instantiate(Resources.Load("Prefabs/fx_explode"));
			{
				objExp.transform.parent = m_TranPlayerPivot;
				objExp.transform.localPosition=Vector3.zero;
				objExp.SetActive(true);	
				
				OnEventSound(this.gameObject, ESTATE.BOMB_EXPLODE );
			}
		}
		
		switch(Index)
		{
			case 0:
			TPlayerPrefs.SetInt("SelectedChr",0);
			m_objPlayer= (GameObject)Instantiate(Resources.Load("Prefabs/Player/zombie_0"));
			m_objPlayer.transform.parent = m_TranPlayerPivot;
			m_objPlayer.transform.localPosition=Vector3.zero;
			m_objPlayer.transform.localScale = Vector3.one;
			OnToggle(0);
			break;
			
			case 1:
			TPlayerPrefs.SetInt("SelectedChr",1);
			m_objPlayer= (GameObject)Instantiate(Resources.Load("Prefabs/Player/zombie_1"));
			OnToggle(1);
			break;
			
			case 2:
			TPlayerPrefs.SetInt("SelectedChr",2);
			m_objPlayer= (GameObject)Instantiate(Resources.Load("Prefabs/Player/zombie_2"));
			OnToggle(2);
			break;
			
			case 3:
			TPlayerPrefs.SetInt("SelectedChr",3);
			m_objPlayer= (GameObject)Instantiate(Resources.Load("Prefabs/Player/zombie_3"));
			OnToggle(3);
			break;
		}
		m_objPlayer.transform.parent = m_TranPlayerPivot;
		m_objPlayer.transform.localPosition=Vector3.zero;
		m_objPlayer.transform.localScale = Vector3.one;
		m_objPlayer.transform.localRotation = Quaternion.identity;
	}
	void OnCompete()
	{
		OnEventSound(this.gameObject, ESTATE.BUTTON );
		SingltonBase<DHGlobal>.Instance.ShowLeaderboardUI();
	}
	/// <summary>
	/// Escape first leaves the character picker if it is open. Otherwise it toggles the exit popup
	/// with a click sound.
	/// </summary>
	void LateUpdate () 
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(m_objSelectCharacter.activeInHierarchy==true)
			{
				OnExit();
				return;
			}
			OnEventSound(this.gameObject, ESTATE.BUTTON );
			if(m_objPopUpExit.activeInHierarchy==true)
			{
				m_objPopUpExit.SetActive(false);
			}
			else
			{
				m_objPopUpExit.SetActive(true);
			}
		}

		// In Korean, the interstitial is tried once. It is skipped when noads is at least 1.
		// Because showRev is set before that check, the skip holds for the rest of this load.
		if(m_SystemLanguage == SystemLanguage.Korean)
		{
			if(!showRev)
			{
				showRev = true;

				if(TPlayerPrefs.GetInt("noads",0)>=1)
					return;
					
				TnkAd.Plugin.Instance.prepareInterstitialAdForCPC();
				TnkAd.Plugin.Instance.showInterstitialAd();
			}
		}
		else
		{
			// Other languages poll every frame until an interstitial is available, then show it
			// once through DHGlobal.
			if(!showRev && Heyzap.HZInterstitialAd.IsAvailable() )
			{
				showRev = true;
				SingltonBase<DHGlobal>.Instance.InterstitialAd();
			}

		}
	}
}
