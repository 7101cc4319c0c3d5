/*
 * Drives one falling row of four brick slots. SetShowBricks picks which slots show and which item
 * each carries, and CheckBrickBomd may flag a bomb. FixedUpdate then lowers the row each physics
 * step, faster over time. SetChildsSleep retires the row: it hands each active brick its event,
 * with one random brick getting the bomb when flagged, then resets the position and deactivates
 * the object, which lets OnDisable clear the speed. The stage read in Start decides how varied the
 * items are in the all-four layout.
 */
using UnityEngine;
using System;


public class PBrick : MonoBehaviour
{
	/// <summary>
	/// Exactly four slots are expected: every loop and case indexes 0 to 3 directly, so a shorter
	/// array throws.
	/// </summary>
	public GameObject[] m_objBricks;
	private Transform m_Transform;
	public bool m_bExsitBomb = false;
	/// <summary>
	/// Grows every physics step and is only reset in OnDisable, so the row falls faster the longer
	/// it stays active.
	/// </summary>
	private float fAddSppedGravity = 0.0f;
	private float fDownloadspeed = 0.0f;
	private float fspeed = 3.0f;
	private float fMax = 1.0f;
	private float fDownSpeed = 210.0f;
	private int ICurrentStage = 1;

	void Start()
	{
		if(m_Transform == null)
			m_Transform = this.transform;
		
		fAddSppedGravity = 0.0f;

		// A stored stage of zero or below is treated as stage 1, so SetItemRandItem always lands
		// in one of its stage bands.
		ICurrentStage = TPlayerPrefs.GetInt("CurrentStage");
		if(ICurrentStage <= 0)
			ICurrentStage=1;
	}

	void OnEnable()
	{

	}

	void OnDisable()
	{
		// Zeroing both terms makes a row that is enabled again start from rest rather than at its
		// last accelerated rate.
		fAddSppedGravity = 0.0f;
		fDownloadspeed = 0.0f;
	}

	/// <summary>
	/// activeInHierarchy also depends on this row's own object, so while the row is inactive the
	/// count is 0.
	/// </summary>
	public int GetActiveChildCount()
	{
		int iCnt = 0;
		for(int i =0 ;i <4; i++)
		{
			if(m_objBricks[i].activeInHierarchy == true)
			{
				iCnt++;
			}
		}
		return iCnt;
	}

	/// <summary>
	/// Returns false at the first active brick whose item is not SKULL_X, otherwise true; a row
	/// with no active bricks also returns true, and hidden bricks are ignored whatever their item.
	/// </summary>
	public bool bCheckSkullInclude()
	{
		for(int i =0 ;i <4; i++)
		{
			if(m_objBricks[i].activeInHierarchy == true)
			{
				if(m_objBricks[i].GetComponent<BrickElement>().m_IneIGAME_ITEM != eIGAME_ITEM.SKULL_X)
					return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Each active brick gets a new SMALL_RING copy at local offset (58, -106) with unit scale;
	/// calling this twice leaves two rings per brick.
	/// </summary>
	public void AddSmallRingForTutorial()
	{
		for(int i =0 ;i <4; i++)
		{
			if(m_objBricks[i].activeInHierarchy == true)
			{
				GameObject go = (GameObject)GameObject.Instantiate(PGameManager.g_GameManager.m_PoolManager.GetObjectList(ESTATE.SMALL_RING),Vector2.zero,Quaternion.identity);
				go.transform.parent = m_objBricks[i].transform;
				go.transform.localPosition = new Vector2(58,-106);
				go.transform.localScale = Vector3.one;
				go.SetActive(true);
			}
		}
	}

	/// <summary>
	/// With a bomb flagged, the first pass counts active bricks and draws one number among them.
	/// The second pass numbers only active bricks, and the matching one gets SetEventWorking(true)
	/// while all others get false. Example: slots 1 and 3 active gives iCnt 2, and a draw of 1
	/// makes slot 3 the bomb brick.
	/// </summary>
	public void SetChildsSleep(bool InUseBombItem = false)
	{
		int iCnt = 0;
		int iRand = 0;
		if(m_bExsitBomb)
		{
			
			for(int i =0 ;i <4; i++)
			{
				if(m_objBricks[i].activeInHierarchy == true)
				{
					iCnt++;
				}
			}

			// Integer Random.Range excludes its upper bound, so iRand lies in 0 to iCnt - 1.
			iRand = UnityEngine.Random.Range(0, iCnt);
		}

		iCnt = 0;
		for(int i =0 ;i <4; i++)
		{
			if(m_objBricks[i].activeInHierarchy == true)
			{
				if(m_bExsitBomb)
				{
					if(iRand == iCnt)
					{
						m_objBricks[i].GetComponent<BrickElement>().SetEventWorking(true,InUseBombItem);
					}
					else
					{
						m_objBricks[i].GetComponent<BrickElement>().SetEventWorking(false,InUseBombItem);
					}                            
				}
				else
				{
					m_objBricks[i].GetComponent<BrickElement>().SetEventWorking(false,InUseBombItem);        
				}
				// Counting only active bricks makes the draw index shown bricks, not slot
				// positions.
				iCnt++;
			}
		}

		DHGlobal.Instance.g_fCurrentDataPoint ++;

		// These steps must follow the events: deactivating first would make every
		// activeInHierarchy check above false. Deactivation also runs OnDisable, which zeroes both
		// speeds.
		m_bExsitBomb = false;
		m_Transform.localPosition = Vector3.zero;
		gameObject.SetActive(false);
	}

	void Update()
	{

	}

	/// <summary>
	/// Moves by the drop computed on the previous step, then computes the next one, so the first
	/// step after enabling moves nothing. x and z are forced to 0, so only local y changes.
	/// </summary>
	void FixedUpdate()
	{
		if(DHGlobal.Instance.m_bPause)
			return;

		// 하강속도
		m_Transform.localPosition = new Vector3(0f, m_Transform.localPosition.y - (fDownloadspeed + fAddSppedGravity), 0f);
		
		fDownloadspeed = fspeed * Time.fixedDeltaTime * fDownSpeed;
		// Adds the fixed step plus a random 0.01 to 0.1 with no cap, so rows accelerate at
		// slightly different rates.
		fAddSppedGravity += (Time.fixedDeltaTime+UnityEngine.Random.Range(0.01f,0.1f));		
		
		// Only the base part is capped; the gravity term comes on top. With fspeed 3 and a 0.02 s
		// step, 3 × 0.02 × 210 = 12.6 is cut to fMax, which is 1 by default and 15 after
		// SetSpeed(3).
		if(fMax < fDownloadspeed)
		{
			fDownloadspeed = fMax;
		}
	}

	/// <summary>
	/// Keeps the cap at five times the speed, e.g. SetSpeed(2) gives fMax 10.
	/// </summary>
	public void SetSpeed(float InfSpeed)
	{
		fspeed = InfSpeed;
		fMax = fspeed * 5f;
	}

	/// <summary>
	/// A lowercase or uppercase b anywhere in the note flags a bomb, and any other note clears the
	/// flag. InNote must not be null.
	/// </summary>
	public void CheckBrickBomd(string InNote)
	{
		if((InNote.Contains("b") || InNote.Contains("B")))
		{
			m_bExsitBomb = true;
		}
		else
		{
			m_bExsitBomb = false;
		}
	}

	/// <summary>
	/// Cases 1 to 4 show slot 0, 1, 2 or 3 alone, cases 5 to 10 show two slots and 11 to 14 show
	/// three. Case 15 shows all four through SetItemRandItem and ignores IneIGAME_ITEM, and any
	/// other value shows slot 0 alone. Where several slots show, one of them is drawn at random to
	/// carry IneIGAME_ITEM.
	/// </summary>
	public void SetShowBricks(int InHideNum,eIGAME_ITEM IneIGAME_ITEM = eIGAME_ITEM.NONE)
	{
		int iHideNumber = 0;

		// Cached here too so the method works even if Start has not yet run.
		if(m_Transform == null)
			m_Transform = this.transform;
		
		m_Transform.gameObject.SetActive(true);

		// Every slot is reset and hidden first, so nothing from an earlier layout stays visible.
		for(int i = 0;i < 4; i++)
		{
			m_objBricks[i].GetComponent<BrickElement>().DefaultSet();
			m_objBricks[i].SetActive(false);
		}

		switch(InHideNum)
		{
			case 1: //1111
				m_objBricks[0].SetActive(true);
				m_objBricks[0].GetComponent<BrickElement>().SetItem(IneIGAME_ITEM);
				break;
			case 2: //1112
				m_objBricks[1].SetActive(true);
				m_objBricks[1].GetComponent<BrickElement>().SetItem(IneIGAME_ITEM);
				break;
			case 3: //1121
				m_objBricks[2].SetActive(true);
				m_objBricks[2].GetComponent<BrickElement>().SetItem(IneIGAME_ITEM);
				break;
			case 4: //1211
				m_objBricks[3].SetActive(true);
				m_objBricks[3].GetComponent<BrickElement>().SetItem(IneIGAME_ITEM);
				break;
			case 5://1122
				m_objBricks[0].SetActive(true);
				m_objBricks[1].SetActive(true);
				m_objBricks[2].SetActive(false);
				m_objBricks[3].SetActive(false);

				iHideNumber = UnityEngine.Random.Range(0, 2);
				m_objBricks[iHideNumber].GetComponent<BrickElement>().SetItem(IneIGAME_ITEM);
				break;
			case 6://1212
				m_objBricks[0].SetActive(true);
				m_objBricks[1].SetActive(false);
				m_objBricks[2].SetActive(true);
				m_objBricks[3].SetActive(false);

				// The 0 or 1 draw is mapped onto shown slots 0 and 2; cases 7 to 9 do the same
				// with their pairs.
				iHideNumber = UnityEngine.Random.Range(0, 2);
				if(iHideNumber == 0)
				{
					iHideNumber = 0;
				}
				else
				{
					iHideNumber = 2;
				}
				m_objBricks[iHideNumber].GetComponent<BrickElement>().SetItem(IneIGAME_ITEM);
				break;
			case 7://1221
				m_objBricks[0].SetActive(true);
				m_objBricks[1].SetActive(false);
				m_objBricks[2].SetActive(false);
				m_objBricks[3].SetActive(true);

				iHideNumber = UnityEngine.Random.Range(0, 2);
				if(iHideNumber == 0)
				{
					iHideNumber = 0;
				}
				else
				{
					iHideNumber = 3;
				}
				m_objBricks[iHideNumber].GetComponent<BrickElement>().SetItem(IneIGAME_ITEM);
				break;
			case 8://2112
				m_objBricks[0].SetActive(false);
				m_objBricks[1].SetActive(true);
				m_objBricks[2].SetActive(true);
				m_objBricks[3].SetActive(false);

				iHideNumber = UnityEngine.Random.Range(0, 2);
				if(iHideNumber == 0)
				{
					iHideNumber = 1;
				}
				else
				{
					iHideNumber = 2;
				}
				m_objBricks[iHideNumber].GetComponent<BrickElement>().SetItem(IneIGAME_ITEM);
				break;
			case 9://2121
				m_objBricks[0].SetActive(false);
				m_objBricks[1].SetActive(true);
				m_objBricks[2].SetActive(false);
				m_objBricks[3].SetActive(true);

				iHideNumber = UnityEngine.Random.Range(0, 2);
				if(iHideNumber == 0)
				{
					iHideNumber = 1;
				}
				else
				{
					iHideNumber = 3;
				}
				m_objBricks[iHideNumber].GetComponent<BrickElement>().SetItem(IneIGAME_ITEM);
				break;
			case 10://2211
				m_objBricks[0].SetActive(false);
				m_objBricks[1].SetActive(false);
				m_objBricks[2].SetActive(true);
				m_objBricks[3].SetActive(true);

				iHideNumber = UnityEngine.Random.Range(2, 4);
				
				m_objBricks[iHideNumber].GetComponent<BrickElement>().SetItem(IneIGAME_ITEM);
				break;
			case 11://1113
				m_objBricks[0].SetActive(true);
				m_objBricks[1].SetActive(true);
				m_objBricks[2].SetActive(true);
				m_objBricks[3].SetActive(false);

				iHideNumber = UnityEngine.Random.Range(0, 3);
				
				m_objBricks[iHideNumber].GetComponent<BrickElement>().SetItem(IneIGAME_ITEM);
				break;
			case 12://1131
				m_objBricks[0].SetActive(true);
				m_objBricks[1].SetActive(true);
				m_objBricks[2].SetActive(false);
				m_objBricks[3].SetActive(true);

				// The 0 to 2 draw is mapped onto shown slots 0, 1 and 3, so 2 becomes 3.
				iHideNumber = UnityEngine.Random.Range(0, 3);
				if(iHideNumber == 0)
				{
					iHideNumber = 0;
				}
				else if(iHideNumber == 1)
				{
					iHideNumber = 1;
				}
				else
				{
					iHideNumber = 3;
				}
				m_objBricks[iHideNumber].GetComponent<BrickElement>().SetItem(IneIGAME_ITEM);
				break;
			case 13://3112
				m_objBricks[0].SetActive(false);
				m_objBricks[1].SetActive(true);
				m_objBricks[2].SetActive(true);
				m_objBricks[3].SetActive(true);

				iHideNumber = UnityEngine.Random.Range(1, 4);
				
				m_objBricks[iHideNumber].GetComponent<BrickElement>().SetItem(IneIGAME_ITEM);
				break;
			case 14://1311
				m_objBricks[0].SetActive(true);
				m_objBricks[1].SetActive(false);
				m_objBricks[2].SetActive(true);
				m_objBricks[3].SetActive(true);
				
				// 0 and 2 stay and 1 becomes 3, covering shown slots 0, 2 and 3.
				iHideNumber = UnityEngine.Random.Range(0, 3);
				if(iHideNumber == 0)
				{
					iHideNumber = 0;
				}
				else if(iHideNumber == 2)
				{
					iHideNumber = 2;
				}
				else
				{
					iHideNumber = 3;
				}
				m_objBricks[iHideNumber].GetComponent<BrickElement>().SetItem(IneIGAME_ITEM);
				break;
			case 15:
				SetItemRandItem();
				break;
			default:
				m_objBricks[0].SetActive(true);
				m_objBricks[1].SetActive(false);
				m_objBricks[2].SetActive(false);
				m_objBricks[3].SetActive(false);
				m_objBricks[0].GetComponent<BrickElement>().SetItem(IneIGAME_ITEM);
				break;
		}
	}

	//15
	private void SetItemRandItem()
	{
		// Shows all four slots. iRand2, cast to eIGAME_ITEM, fills the ordinary slots, and iRand
		// picks which slots get SKULL_X instead. Stages up to 16 reach only layouts 1 to 4, stages
		// 17 to 36 reach 1 to 10, and later stages reach all 14.
		int iRand = 1;
		int i = 0;
		int iRand2 = 1;

		if(ICurrentStage >= 0 && ICurrentStage <= 5)
		{
			// Range(-1, 1) gives -1 or 0; each later band raises the upper bound to allow more
			// item values.
			iRand2 = UnityEngine.Random.Range(-1, 1);
			iRand = UnityEngine.Random.Range(1, 5);

		}
		else if(ICurrentStage >= 6 && ICurrentStage <= 11)
		{
			iRand2 = UnityEngine.Random.Range(-1, 2);
			iRand = UnityEngine.Random.Range(1, 5);

		}
		else if(ICurrentStage >= 12 && ICurrentStage <= 16)
		{
			iRand2 = UnityEngine.Random.Range(-1, 3);
			// A draw of 2 is folded into 0, giving -1, 0 or 1 with 0 twice as likely.
			if(iRand2 == 2) iRand2 = 0;

			iRand = UnityEngine.Random.Range(1, 5);

		}
		else if(ICurrentStage >= 17 && ICurrentStage <= 22)
		{
			iRand2 = UnityEngine.Random.Range(-1, 4);
			// A draw of 2 is folded into 1, giving -1, 0, 1 or 3 with 1 twice as likely.
			if(iRand2 == 2) iRand2 = 1;
			iRand = UnityEngine.Random.Range(1, 11);
		}
		else if(ICurrentStage >= 23 && ICurrentStage <= 36)
		{
			iRand2 = UnityEngine.Random.Range(-1, 5);
			iRand = UnityEngine.Random.Range(1, 11);
		}
		else
		{
			iRand2 = UnityEngine.Random.Range(-1, 8);
			iRand = UnityEngine.Random.Range(1, 15);
		}

		int iRandBricks = UnityEngine.Random.Range(1, 15);
		
		switch(iRand)
		{
		// Default shares case 1, where all four slots get the iRand2 item.
		default:
		case 1:
			for(i = 0;i < 4; i++)
			{
				m_objBricks[i].SetActive(true);
				m_objBricks[i].GetComponent<BrickElement>().SetItem((eIGAME_ITEM)iRand2);
			}
			break;
		case 2:
			m_objBricks[0].SetActive(true);
			m_objBricks[0].GetComponent<BrickElement>().SetItem((eIGAME_ITEM)iRand2);
			
			m_objBricks[1].SetActive(true);
			m_objBricks[1].GetComponent<BrickElement>().SetItem(eIGAME_ITEM.SKULL_X);
			
			for(i = 2;i < 4; i++)
			{
				m_objBricks[i].SetActive(true);
				m_objBricks[i].GetComponent<BrickElement>().SetItem((eIGAME_ITEM)iRand2);
			}
			break;
		case 3:
			for(i = 0;i < 4; i++)
			{
				if(i == 2)
				{
					m_objBricks[i].SetActive(true);
					m_objBricks[i].GetComponent<BrickElement>().SetItem(eIGAME_ITEM.SKULL_X);
				}
				else
				{
					m_objBricks[i].SetActive(true);
					m_objBricks[i].GetComponent<BrickElement>().SetItem((eIGAME_ITEM)iRand2);
				}
			}
			break;
		case 4:
			for(i = 0;i < 4; i++)
			{
				if(i == 3)
				{
					m_objBricks[i].SetActive(true);
					m_objBricks[i].GetComponent<BrickElement>().SetItem(eIGAME_ITEM.SKULL_X);
				}
				else
				{
					m_objBricks[i].SetActive(true);
					m_objBricks[i].GetComponent<BrickElement>().SetItem((eIGAME_ITEM)iRand2);
				}
			}
			break;
		case 5:
			m_objBricks[0].SetActive(true);
			m_objBricks[0].GetComponent<BrickElement>().SetItem(eIGAME_ITEM.SKULL_X);
			
			for(i = 1;i < 4; i++)
			{
				m_objBricks[i].SetActive(true);
				m_objBricks[i].GetComponent<BrickElement>().SetItem((eIGAME_ITEM)iRand2);
			}
			break;
		case 6:
			m_objBricks[0].SetActive(true);
			m_objBricks[0].GetComponent<BrickElement>().SetItem(eIGAME_ITEM.SKULL_X);
			
			m_objBricks[1].SetActive(true);
			m_objBricks[1].GetComponent<BrickElement>().SetItem(eIGAME_ITEM.SKULL_X);
			
			for(i = 2;i < 4; i++)
			{
				m_objBricks[i].SetActive(true);
				m_objBricks[i].GetComponent<BrickElement>().SetItem((eIGAME_ITEM)iRand2);
			}
			break;
		case 7:
			for(i = 0;i < 4; i++)
			{
				if(i == 2 || i == 3)
				{
					m_objBricks[i].SetActive(true);
					m_objBricks[i].GetComponent<BrickElement>().SetItem(eIGAME_ITEM.SKULL_X);
				}
				else
				{
					m_objBricks[i].SetActive(true);
					m_objBricks[i].GetComponent<BrickElement>().SetItem((eIGAME_ITEM)iRand2);
				}
			}
			break;
		case 8:
			for(i = 0;i < 4; i++)
			{
				if(i == 0 || i == 2)
				{
					m_objBricks[i].SetActive(true);
					m_objBricks[i].GetComponent<BrickElement>().SetItem(eIGAME_ITEM.SKULL_X);
				}
				else
				{
					m_objBricks[i].SetActive(true);
					// Cases 8 to 10 and 12 to 14 draw a fresh -1 to 7 for each non-skull slot
					// instead of using iRand2, so those slots can differ and ignore the stage
					// band.
					m_objBricks[i].GetComponent<BrickElement>().SetItem((eIGAME_ITEM)UnityEngine.Random.Range(-1, 8));
				}
			}
			break;
		case 9:
			for(i = 0;i < 4; i++)
			{
				if(i == 1 || i == 3)
				{
					m_objBricks[i].SetActive(true);
					m_objBricks[i].GetComponent<BrickElement>().SetItem(eIGAME_ITEM.SKULL_X);
				}
				else
				{
					m_objBricks[i].SetActive(true);
					m_objBricks[i].GetComponent<BrickElement>().SetItem((eIGAME_ITEM)UnityEngine.Random.Range(-1, 8));
				}
			}
			break;
		case 10:
			for(i = 0;i < 4; i++)
			{
				if(i == 1 || i == 2)
				{
					m_objBricks[i].SetActive(true);
					m_objBricks[i].GetComponent<BrickElement>().SetItem(eIGAME_ITEM.SKULL_X);
				}
				else
				{
					m_objBricks[i].SetActive(true);
					m_objBricks[i].GetComponent<BrickElement>().SetItem((eIGAME_ITEM)UnityEngine.Random.Range(-1, 8));
				}
			}
			break;
		// Three skulls, with slot 3 given NONE.
		case 11:
			for(i = 0;i < 3; i++)
			{
				m_objBricks[i].SetActive(true);
				m_objBricks[i].GetComponent<BrickElement>().SetItem(eIGAME_ITEM.SKULL_X);
			}
			m_objBricks[3].SetActive(true);
			m_objBricks[3].GetComponent<BrickElement>().SetItem(eIGAME_ITEM.NONE);
			break;
		case 12:
			for(i = 0;i < 4; i++)
			{
				if(i == 2)
				{
					m_objBricks[i].SetActive(true);
					m_objBricks[i].GetComponent<BrickElement>().SetItem((eIGAME_ITEM)UnityEngine.Random.Range(-1, 8));
				}
				else
				{
					m_objBricks[i].SetActive(true);
					m_objBricks[i].GetComponent<BrickElement>().SetItem(eIGAME_ITEM.SKULL_X);
				}
			}
			break;
		case 13:
			for(i = 0;i < 4; i++)
			{
				if(i == 0)
				{
					m_objBricks[i].SetActive(true);
					m_objBricks[i].GetComponent<BrickElement>().SetItem((eIGAME_ITEM)UnityEngine.Random.Range(-1, 8));
				}
				else
				{
					m_objBricks[i].SetActive(true);
					m_objBricks[i].GetComponent<BrickElement>().SetItem(eIGAME_ITEM.SKULL_X);
				}
			}
			break;
		case 14:
			for(i = 0;i < 4; i++)
			{
				if(i == 1)
				{
					m_objBricks[i].SetActive(true);
					m_objBricks[i].GetComponent<BrickElement>().SetItem((eIGAME_ITEM)UnityEngine.Random.Range(-1, 8));
				}
				else
				{
					m_objBricks[i].SetActive(true);
					m_objBricks[i].GetComponent<BrickElement>().SetItem(eIGAME_ITEM.SKULL_X);
				}
			}
			break;
		}
	}

	

}
