/*
 * Stage-list screen. On Start it reads each stage's "ClearStage_N" pref and uses it to set the
 * list sprite to open or locked, show or hide the number label, and set the star count through
 * ZTStageStatus. A value of 0 or a missing value means locked, 1 to 3 means open with that many
 * stars, 4 means open with no stars, and anything above 4 means locked.
 */
using UnityEngine;

public class ZTShowGUIStageList : MonoBehaviour
{	
	
	public UISprite[] m_sprLockCheck;
	public UILabel[] m_uiStageNumber;
	// Use this for initialization
	void Start ()
	{	
		//======Init
		m_sprLockCheck[0].spriteName = "list_open";
		m_uiStageNumber[0].enabled = true;
		m_uiStageNumber[0].text = "1";
		//========StageStart는 Open다
		int iStageLevelOpen = TPlayerPrefs.GetInt("ClearStage_"+1,0);
		
		// Stage 1 is always open. A missing or zero value is saved as 4, the open-with-no-stars
		// code, so later visits read that value.
		if(iStageLevelOpen > 0)
		{
			m_sprLockCheck[0].GetComponent<ZTStageStatus>().SetStarState(iStageLevelOpen);	
		}
		else
		{
			TPlayerPrefs.SetInt("ClearStage_"+1,4);
			m_sprLockCheck[0].GetComponent<ZTStageStatus>().SetStarState(4);	
		}
		//==========클리어한 스테이지 갯수와 락 채크 출력 
		for(int i=1;i<100;i++)
		{
			// Array slot i holds stage i+1, so i = 1 reads ClearStage_2, and the loop goes up to
			// stage 100.
			iStageLevelOpen = TPlayerPrefs.GetInt("ClearStage_"+(i+1),0);
			
			// A null sprite slot ends the whole method. If there is no null slot, both arrays need
			// 100 entries or the indexing throws IndexOutOfRangeException.
			if(m_sprLockCheck[i] == null)
				return;
			
			if(iStageLevelOpen <= 0)
			{
				m_sprLockCheck[i].spriteName = "list_lock";
				m_uiStageNumber[i].enabled = false;	
				m_sprLockCheck[i].GetComponent<ZTStageStatus>().SetStarState(0);	
				
			}else if(iStageLevelOpen == 1)
			{								
				m_sprLockCheck[i].spriteName = "list_open";
				m_uiStageNumber[i].enabled = true;
				m_uiStageNumber[i].text = (i+1).ToString();
				m_sprLockCheck[i].GetComponent<ZTStageStatus>().SetStarState(1);
				
			}else if(iStageLevelOpen == 2)
			{
				m_sprLockCheck[i].spriteName = "list_open";
				m_uiStageNumber[i].enabled = true;
				m_uiStageNumber[i].text = (i+1).ToString();
				m_sprLockCheck[i].GetComponent<ZTStageStatus>().SetStarState(2);
				
			}else if(iStageLevelOpen == 3)
			{
				m_sprLockCheck[i].spriteName = "list_open";				
				m_uiStageNumber[i].enabled = true;
				m_uiStageNumber[i].text = (i+1).ToString();
				m_sprLockCheck[i].GetComponent<ZTStageStatus>().SetStarState(3);
			}
			else if(iStageLevelOpen == 4)
			{
				// Value 4 shows the stage number as open but passes 0, so no stars are drawn.
				m_sprLockCheck[i].spriteName = "list_open";				
				m_uiStageNumber[i].enabled = true;
				m_uiStageNumber[i].text = (i+1).ToString();
				m_sprLockCheck[i].GetComponent<ZTStageStatus>().SetStarState(0);
			}
			else
			{
				// Reached only for values above 4, which are shown as locked.
				m_sprLockCheck[i].spriteName = "list_lock";
				m_uiStageNumber[i].enabled = false;	
				m_sprLockCheck[i].GetComponent<ZTStageStatus>().SetStarState(0);	
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
