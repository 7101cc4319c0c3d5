/*
 * Drives the stage list. Start registers four UI events, springs the panel to the current chapter,
 * and shows a random zombie line in the saved language plus the saved character's face sprite. The
 * arrow events step Chapter_Index between 1 and 7 and spring the panel to that chapter's offset. A
 * stage button opens the item shop only for stages that are unlocked.
 */
using UnityEngine;

public class PStageListManager : MonoBehaviour {
	
	public delegate void eIDDelegate( GameObject go, ESTATE IneID );
	public eIDDelegate OnEventSound;
	private int Chapter_Index = 1;
	/// <summary>
	/// Panel x offsets, 1020 apart, read at index Chapter_Index-1; chapter 3 springs to -2040. The
	/// arrows stop at 7, so they never reach the eighth entry.
	/// </summary>
	private int[] ChapterPosition = new int[8] {0, -1020 , -2040 , -3060 , -4080 , -5100 , -6120 , -7140};

	public UILabel m_uiTalks;
	public UILabel m_iuGearCount;
	public GameObject m_objPannel;

	public SoundManager m_SoundManager;
	public UISprite m_sprFace;
	void OnDestroy()
	{
		LVEventListener.RemoveListener( "OnBackToMenu", this );
		LVEventListener.RemoveListener( "OnStageNumber", this );
		LVEventListener.RemoveListener( "OnLeftArrow", this );
		LVEventListener.RemoveListener( "OnRightArrow", this );
		
		OnEventSound -= m_SoundManager.OnEventSound;
	}
	
	void Start () 
	{
		LVEventListener.AddListener( "OnBackToMenu", this );
		LVEventListener.AddListener( "OnStageNumber", this );
		LVEventListener.AddListener( "OnLeftArrow", this );
		LVEventListener.AddListener( "OnRightArrow", this );

		Vector3 v1 = m_objPannel.transform.worldToLocalMatrix.MultiplyPoint3x4(m_objPannel.transform.position);
	    Vector3 v2 = new Vector3(ChapterPosition[Chapter_Index-1],0,0);

		SpringPanel.Begin(m_objPannel, v2, 5.0F);
		m_iuGearCount.text = "("+Chapter_Index+"/"+7+")";		
		SetSoundPool();

		// Random.Range with ints excludes the upper bound, so the chosen talk row lies between 1
		// and 60.
		int iRand = Random.Range(1,61);
		for(int i=0;i<5;i++)
		{
			iRand = Random.Range(1,61);
		}
		if(TPlayerPrefs.GetInt("language",0)==(int)SystemLanguage.Korean)
		{
			m_uiTalks.text = DHGlobal.s_ScriptCSVPool.ZombieTalkTable[iRand].strKorea;
		}
		else
		{
			m_uiTalks.text = DHGlobal.s_ScriptCSVPool.ZombieTalkTable[iRand].strEnglish;
		}
		// Any index other than 0 to 3 falls back to the first face.
		int SelectedChr= TPlayerPrefs.GetInt("SelectedChr",0);
		switch(SelectedChr)
		{
			case 0:
			m_sprFace.spriteName = "head";
			break;
			case 1:
			m_sprFace.spriteName = "head_02";
			break;
			case 2:
			m_sprFace.spriteName = "head_03";
			break;
			case 3:
			m_sprFace.spriteName = "head_04";
			break;
			default: 
			m_sprFace.spriteName = "head";
			break;
		}		
	}
	/// <summary>
	/// Unlike the menu, this method subscribes the sound handler itself and at once asks it to
	/// change the background music. OnDestroy detaches the handler later.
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
				OnEventSound += m_SoundManager.OnEventSound;
				OnEventSound(this.gameObject, ESTATE.CHANGE_BGM  );
			}
		}
		else
		{
			m_SoundManager = SoundPoolManager.GetComponent<SoundManager>();
			OnEventSound += m_SoundManager.OnEventSound;
			OnEventSound(this.gameObject, ESTATE.CHANGE_BGM  );
		}
	}
	void OnStageNumber(string strNum)
	{
		OnEventSound(this.gameObject, ESTATE.BUTTON );
		// Stage 1 can always be entered. Any other stage needs a positive ClearStage_ value under
		// its own number. That number is then stored as CurrentStage before the item shop loads.
		int iStateClear = TPlayerPrefs.GetInt("ClearStage_"+strNum,0);
		if((iStateClear>0)||(strNum=="1"))
		{
			int iStage = int.Parse(strNum);
			TPlayerPrefs.SetInt("CurrentStage",iStage);
			Application.LoadLevel("ItemShopScene");
		}
	}
	void OnRightArrow()
	{
		OnEventSound(this.gameObject, ESTATE.BUTTON );
		// The index is incremented, then clamped, so it never exceeds 7; pressing right at 7 stays
		// at 7.
		Chapter_Index++;
		if(Chapter_Index>=7)
		{
			Chapter_Index=7;
		}
		m_iuGearCount.text = "("+Chapter_Index+"/"+7+")";
		Vector3 v1 = m_objPannel.transform.worldToLocalMatrix.MultiplyPoint3x4(m_objPannel.transform.position);
	    Vector3 v2 = new Vector3(ChapterPosition[Chapter_Index-1],0,0);

		SpringPanel.Begin(m_objPannel, v2, 5.0F);		
		
	}
	void OnLeftArrow()
	{
		OnEventSound(this.gameObject, ESTATE.BUTTON );
		Chapter_Index--;
		if(Chapter_Index<=1)
		{
			Chapter_Index=1;
		}
		m_iuGearCount.text = "("+Chapter_Index+"/"+7+")";	
		Vector3 v1 = m_objPannel.transform.worldToLocalMatrix.MultiplyPoint3x4(m_objPannel.transform.position);
	    Vector3 v2 = new Vector3(ChapterPosition[Chapter_Index-1],0,0);

		SpringPanel.Begin(m_objPannel, v2, 5.0F);
	}
	void OnBackToMenu()
	{
		OnEventSound(this.gameObject, ESTATE.BUTTON );
		Application.LoadLevel("SelectModeScene");
	}
	/// <summary>
	/// Escape returns to mode selection without the click sound.
	/// </summary>
	void LateUpdate () 
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel("SelectModeScene");
		}
	}	
}
