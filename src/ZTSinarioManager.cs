/*
 * Plays a four-page story intro with a typewriter effect. Start measures each page's text, hides
 * the banner and starts two coroutines. IESinarioStart shows one page at a time, adding one
 * character every 0.1 s with a typing sound, then blinks a touch prompt until tapped, and loads
 * the stage list after page four. IECloseBannerCheck hides the banner again every 1.5 s for 12 s.
 * Update and IESinarioStart share nCount and m_bPressTouch: a tap while typing skips to the end of
 * the page, and a tap while waiting releases the coroutine.
 */
using UnityEngine;
using System.Collections;

public class ZTSinarioManager : MonoBehaviour
{	
	public SoundManager m_SoundManager;
	private ZTSinarioLoadTxt m_ZTSinarioLoadTxt;
	private int pageCount;
	
	public GameObject m_objCamera;
	public GameObject[] m_objSinario;
	public UILabel[] m_uiContent;
	public UILabel[] m_uiPressAnikey;
	/// <summary>
	/// Character count of each page. Start replaces any inspector value with a new four-element
	/// array.
	/// </summary>
	public int[] m_iLength;
	/// <summary>
	/// True once a page is fully typed. The coroutine blinks the prompt while it is true, and a tap
	/// in Update clears it.
	/// </summary>
	private bool m_bPressTouch;
	
	public delegate void eIDDelegate(GameObject go, ESTATE IneID);
	public eIDDelegate OnEventSound = null;
	/// <summary>
	/// Number of characters shown so far on the current page. Both the coroutine and Update write
	/// to it.
	/// </summary>
	private int nCount;
	// Use this for initialization
	void Start ()
	{
		SetSoundPool();

		pageCount = 0;
		
		m_ZTSinarioLoadTxt = GetComponent<ZTSinarioLoadTxt>();
		
		//=======Init
		for(int i=0;i<4;i++)
		{
			// Each inspector array must hold at least four pages. Every page starts hidden, with
			// its prompt text set but not shown.
			m_objSinario[i].SetActive(false);
			m_uiPressAnikey[i].text = m_ZTSinarioLoadTxt.GetList(eTXT_SINARIO.TOUCH_SCREEN);
			m_uiPressAnikey[i].enabled = false;			
		}
		
		// Each entry sets the page's typing steps; for example, a 40-character page takes 40 steps
		// of 0.1 s, about 4 seconds.
		m_iLength = new int[4];
		m_bPressTouch = false;
		m_uiContent[0].text = string.Empty;
		m_uiContent[1].text = string.Empty;
		m_uiContent[2].text = string.Empty;
		m_uiContent[2].text = string.Empty;
		
		m_iLength[0] = m_ZTSinarioLoadTxt.GetList(eTXT_SINARIO.ONE).Length;		
		m_iLength[1] = m_ZTSinarioLoadTxt.GetList(eTXT_SINARIO.TWO).Length;			
		m_iLength[2] = m_ZTSinarioLoadTxt.GetList(eTXT_SINARIO.THREE).Length;		
		m_iLength[3] = m_ZTSinarioLoadTxt.GetList(eTXT_SINARIO.FOUR).Length;
		
		SingltonBase<DHGlobal>.Instance.OnHideRevmoBanner();
		
		StartCoroutine("IESinarioStart");
		StartCoroutine("IECloseBannerCheck");
	}
	
	void SetSoundPool()
	{
		// Unlike the menu scenes, this sets m_bInGameScene to true.
		SingltonBase<DHGlobal>.Instance.m_bInGameScene = true;
		GameObject goSound = GameObject.Find("SoundPoolManager");
		
		if(goSound == null)
		{
			GameObject SoundPool = new GameObject("SoundPoolManager");
			
			if(SoundPool.GetComponent(name) == null)
			{
				m_SoundManager = SoundPool.AddComponent<SoundManager>();
				
				OnEventSound += m_SoundManager.OnEventSound;
				OnEventSound(this.gameObject,ESTATE.SINARIO);	
				// Only a newly created pool is parented here, so it is destroyed along with this
				// object. A pool found by name stays where it is.
				m_SoundManager.transform.parent = this.transform;
			}
		}
		else
		{
			m_SoundManager = goSound.GetComponent<SoundManager>();
			OnEventSound += m_SoundManager.OnEventSound;
			OnEventSound(this.gameObject,ESTATE.SINARIO);	
		}
	}
	
	IEnumerator IESinarioStart()
	{
		nCount = 0;
		// The grayscale camera effect covers pages one to three and is turned off before page
		// four.
		m_objCamera.GetComponent<GrayscaleEffect>().enabled = true;
		m_bPressTouch = false;
		
		m_objSinario[0].SetActive(true);
		
		// Typing on each page is capped at 30 seconds. If the cap hits first, the page stays
		// partly typed and m_bPressTouch stays false, so the blink loop is skipped and the next
		// page starts. An empty page skips both loops.
		float fTime = Time.time + 30;
		//==============첫번째시나리오 출력
		while(nCount < m_iLength[0] &&  fTime - Time.time > 0)
		{
			// Substring(0, nCount + 1) shows characters up to index nCount. With nCount 0 that is
			// the first character; with nCount set to length - 1 by a tap, it is the whole page.
			m_uiContent[0].text = m_ZTSinarioLoadTxt.GetList(eTXT_SINARIO.ONE).Substring(0,nCount + 1);		
			
			// Because of the pre-increment, the flag turns on in the same pass that draws the last
			// character; for example, a 5-character page sets it when nCount goes from 4 to 5.
			if(++nCount >= m_iLength[0])
			{
				m_bPressTouch = true;	
			}
			OnEventSound(this.gameObject,ESTATE.TYPING);	
			yield return new WaitForSeconds(0.1f);
		}
		
		OnEventSound(this.gameObject,ESTATE.CAMERA);	
		while(m_bPressTouch)
		{
			 // Toggles the prompt every 0.4 s until Update clears m_bPressTouch.
			 m_uiPressAnikey[0].enabled = !m_uiPressAnikey[0].enabled;
			yield return new WaitForSeconds(0.4f);
		}
		
		nCount = 0;
		m_bPressTouch = false;
		////======두번째시나리오 출력
		m_objSinario[0].SetActive(false);
		m_objSinario[1].SetActive(true);
				
		fTime = Time.time + 30.0f;
		while(nCount < m_iLength[1] &&  fTime - Time.time > 0)
		{
			m_uiContent[1].text = m_ZTSinarioLoadTxt.GetList(eTXT_SINARIO.TWO).Substring(0,nCount + 1);		
			
			if(++nCount >= m_iLength[1])
			{
				m_bPressTouch = true;	
			}
			
			OnEventSound(this.gameObject,ESTATE.TYPING);	
			yield return new WaitForSeconds(0.1f);
		}
		OnEventSound(this.gameObject,ESTATE.CAMERA);	
		while(m_bPressTouch)
		{
			m_uiPressAnikey[1].enabled = !m_uiPressAnikey[1].enabled;
			yield return new WaitForSeconds(0.4f);
		}
		
		nCount = 0;
		m_bPressTouch = false;
		////======세번째시나리오 출력
		m_objSinario[0].SetActive(false);
		m_objSinario[1].SetActive(false);
	  m_objSinario[2].SetActive(true);
		
		fTime = Time.time + 30.0f;
		while(nCount < m_iLength[2] &&  fTime - Time.time > 0)
		{
			m_uiContent[2].text = m_ZTSinarioLoadTxt.GetList(eTXT_SINARIO.THREE).Substring(0,nCount + 1);		
			
			if(++nCount >= m_iLength[2])
			{
				m_bPressTouch = true;	
			}
			OnEventSound(this.gameObject,ESTATE.TYPING);
			yield return new WaitForSeconds(0.1f);
		}
		OnEventSound(this.gameObject,ESTATE.CAMERA);		
		while(m_bPressTouch)
		{
			m_uiPressAnikey[2].enabled = !m_uiPressAnikey[2].enabled;
			yield return new WaitForSeconds(0.4f);
		}
		
		nCount = 0;
		m_bPressTouch = false;				
		m_objCamera.GetComponent<GrayscaleEffect>().enabled = false;		
		//====네번째시나리오 출력
	
		m_objSinario[0].SetActive(false);
		m_objSinario[1].SetActive(false);
	  m_objSinario[2].SetActive(false);
		m_objSinario[3].SetActive(true);

		fTime = Time.time + 30.0f;
		while(nCount < m_iLength[3] &&  fTime - Time.time > 0)
		{
			m_uiContent[3].text = m_ZTSinarioLoadTxt.GetList(eTXT_SINARIO.FOUR).Substring(0,nCount + 1);		
			if(++nCount >= m_iLength[3])
			{
				m_bPressTouch = true;	
			}
			OnEventSound(this.gameObject,ESTATE.TYPING);	
			yield return new WaitForSeconds(0.1f);
		}
		OnEventSound(this.gameObject,ESTATE.CAMERA);		
		while(m_bPressTouch)
		{
			m_uiPressAnikey[3].enabled = !m_uiPressAnikey[3].enabled;
			yield return new WaitForSeconds(0.4f);
		}
		
		// After page four is released, the menu sound plays and the stage list loads.
		OnEventSound(this.gameObject,ESTATE.MENU_SOUND);	
		Application.LoadLevel("StageListScene");
	}
	
	IEnumerator IECloseBannerCheck()
	{
		// This hides the banner about eight times in 12 seconds: once at the start and then every
		// 1.5 s.
		float fTime = Time.time + 12.0f;
		while(fTime - Time.time > 0)
		{
			SingltonBase<DHGlobal>.Instance.OnHideRevmoBanner();
			yield return new WaitForSeconds(1.5f);
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// nCount is shared with the coroutine. A tap while typing jumps it to the page's last
		// character, so the typing loop shows the whole page next and waits for a tap.
		if(Input.GetMouseButtonDown(0))	
		{
			// A tap while the prompt is blinking only releases the wait and does not skip any
			// text.
			if(m_bPressTouch)
			{
				m_bPressTouch = false;
			}
			else
			{
				if(m_objSinario[0].activeInHierarchy)
				{
					nCount = m_iLength[0] - 1;
				}
				else if(m_objSinario[1].activeInHierarchy)
				{
					nCount = m_iLength[1] - 1;
				}
				else if(m_objSinario[2].activeInHierarchy)
				{
					nCount = m_iLength[2] - 1;
				}
				else if(m_objSinario[3].activeInHierarchy)
				{
					nCount = m_iLength[3] - 1;
				}	
			}
		}
	}
}
