/*
 * Runs the scene before the main game. It makes sure a SoundManager exists and starts the scenario
 * music, types one line of story text one character every 0.1 s with a typing sound, then waits
 * for a touch and loads "MainGame". Korean text comes from ZTEnterGameLoadTxt by the saved stage,
 * and other languages show a random row of the zombie talk table. Update and the two loops in
 * IESinarioStart share nCount and m_bPressTouch to skip the typing or end the wait.
 */
using UnityEngine;
using System;
using System.Collections;


public class ZTEnterGame : MonoBehaviour 
{
	public UISprite m_uiFace;
	
	public SoundManager m_SoundManager;
	
	int iCurretnStage = 1;
	ZTEnterGameLoadTxt m_ZTEnterGameLoadTxt;
	int RndtalkIndex = 1;

	int pageCount = 0;
	
	public GameObject m_objCamera;
	public UILabel m_uiContent;
	public UILabel m_uiPressAnikey;
	
	public int m_iLength;
	
	bool m_bPressTouch = false;
	
	int nCount;
	
	public delegate void eIDDelegate(GameObject go, ESTATE IneID);
	public eIDDelegate OnEventSound;
	
	SystemLanguage m_SystemLanguage;
	
	// Use this for initialization
	void Start () {
		SetSoundPool();
		
		pageCount = 0;
		
		m_SystemLanguage = (SystemLanguage)TPlayerPrefs.GetInt( "language", 0 );
		if( m_SystemLanguage == SystemLanguage.Korean)
		{
			m_ZTEnterGameLoadTxt = GetComponent<ZTEnterGameLoadTxt>();
			iCurretnStage = TPlayerPrefs.GetInt("CurrentStage", 0 );
			if( iCurretnStage <= 0)
			   iCurretnStage = 1;
				// Runs on every Korean path; only the clamp above is conditional.
				m_uiPressAnikey.text = m_ZTEnterGameLoadTxt.GetList(0).Replace("\\n", "\n");
			
			
			m_uiPressAnikey.enabled = false;
			
			m_bPressTouch = false;
			
			m_uiContent.text = string.Empty;
			m_iLength = m_ZTEnterGameLoadTxt.GetList(iCurretnStage).Length;
		}
		else
		{
			// Only the last draw is kept; Range(1, 61) gives a row from 1 to 60.
			for(int i = 0 ; i < 5 ; i++)
			{
				RndtalkIndex = UnityEngine.Random.Range(1, 61);
			}
			m_iLength = DHGlobal.s_ScriptCSVPool.ZombieTalkTable[RndtalkIndex].strEnglish.Length;
			m_uiPressAnikey.text = "Touch Screen";
			m_uiContent.text = string.Empty;
		}
		
		
		m_uiPressAnikey.enabled = false;
		int iSelectedChr = TPlayerPrefs.GetInt("SelectedChr", 0);
		switch(iSelectedChr)
		{
		case 0:
			m_uiFace.spriteName = "head";
			break;
		case 1:
			m_uiFace.spriteName = "head_02";
			break;
		case 2:
			m_uiFace.spriteName = "head_03";
			break;
		case 3:
			m_uiFace.spriteName = "head_04";
			break;
		default:
			m_uiFace.spriteName = "head";
			break;
		}
		
		
		
		
		StartCoroutine("IESinarioStart");
		
		StartCoroutine("IECloseBannerCheck");
		
	}	
	
	void SetSoundPool()
	{
		SingltonBase<DHGlobal>.Instance.m_bInGameScene = true;
		// Reuses a manager left from an earlier scene if one exists; a newly made one is parented
		// under this object.
		GameObject sndComp = GameObject.Find("SoundPoolManager");
	    
	    if( sndComp == null)
	    {
	    	GameObject go = new GameObject("SoundPoolManager");
	     	SoundManager mSound = go.GetComponent(name) as SoundManager;
	    	if( mSound == null)
	    	{
	    		m_SoundManager = go.AddComponent<SoundManager>();
				OnEventSound += m_SoundManager.OnEventSound;
				// SINARIO loads and plays the scenario track at once, regardless of the BGM
				// preference.
				OnEventSound(this.gameObject, ESTATE.SINARIO);
				m_SoundManager.transform.parent = transform;			
	    	}
	    }
	    else
		{
			m_SoundManager = sndComp.GetComponent<SoundManager>();
			OnEventSound += m_SoundManager.OnEventSound;
			OnEventSound(this.gameObject, ESTATE.SINARIO);
		}
	}
	
	IEnumerator IESinarioStart()
	{
		nCount = 0;		
		m_objCamera.GetComponent<GrayscaleEffect>().enabled = true;
		m_bPressTouch = false;
		// Typing stops after 30 s even if the text is incomplete; for example, 40 characters take
		// about 4 s.
		float fTime = Time.time + 30;		
		while(nCount < m_iLength && fTime - Time.time > 0)
		{
			if(m_SystemLanguage == SystemLanguage.Korean)
			{
				m_uiContent.text = m_ZTEnterGameLoadTxt.GetList(iCurretnStage).Substring(0, nCount + 1);
			}
			else
			{			
				tagPlayerTalkRow mPTR = DHGlobal.s_ScriptCSVPool.ZombieTalkTable[RndtalkIndex];
				m_uiContent.text =  mPTR.strEnglish.Substring(0, nCount + 1); 
			}
			
			// Only a fully typed line arms the touch wait; if Update skipped the typing or time
			// ran out, m_bPressTouch stays false, the blink loop is skipped and the next scene
			// loads at once.
			if(++nCount >= m_iLength) m_bPressTouch = true;
			
			OnEventSound(this.gameObject, ESTATE.TYPING);
			yield return new WaitForSeconds(0.1f);
		}

				
		m_uiPressAnikey.enabled = true;
		// Blinks the prompt every 0.4 s until Update clears m_bPressTouch on a click.
		while(m_bPressTouch)
		{
			m_uiPressAnikey.enabled = !m_uiPressAnikey.enabled;
			yield return new WaitForSeconds(0.4f);
		}
			
		Application.LoadLevel("MainGame"); 
		
	}
	
	IEnumerator IECloseBannerCheck()
	{
		// Hides the banner every 1.5 s for 12 s, which is about eight calls.
		float fTime = Time.time + 12;		
		while(fTime - Time.time > 0)
		{
			SingltonBase<DHGlobal>.Instance.OnHideRevmoBanner();
			yield return new WaitForSeconds(1.5f);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{		
		if(Input.GetMouseButtonDown(0))		
		{
			if(m_bPressTouch)
			{
				m_bPressTouch = false;
			}
			else
			{	
				// Ends the typing loop at its next check.
				nCount = m_iLength; 
			}
		}
	}
}
