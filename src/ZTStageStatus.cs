/*
 * Shows zero to three star sprites for one stage entry. SetStarState(n) turns on the first n stars
 * for n from 1 to 3. It hides all three for 0 or any other value, such as the 4 that the stage
 * list uses for open stages.
 */
using UnityEngine;

public class ZTStageStatus : MonoBehaviour
{	
	/// <summary>
	/// This array must hold at least three sprites, at indexes 0 to 2, because every case writes
	/// all three.
	/// </summary>
	public UISprite[] m_sprStar;
	
	// Use this for initialization
	void Start ()
	{	
		
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void SetStarState(int nCount)
	{
		switch(nCount)
		{
		case 0:
			m_sprStar[0].enabled = false;
			m_sprStar[1].enabled = false;
			m_sprStar[2].enabled = false;
			break;//3개못받음
		case 1:
			m_sprStar[0].enabled = true;
			m_sprStar[1].enabled = false;
			m_sprStar[2].enabled = false;
			break;
		case 2:
			m_sprStar[0].enabled = true;
			m_sprStar[1].enabled = true;
			m_sprStar[2].enabled = false;
			break;
		case 3:
			m_sprStar[0].enabled = true;
			m_sprStar[1].enabled = true;
			m_sprStar[2].enabled = true;
			break;
		default:
			m_sprStar[0].enabled = false;
			m_sprStar[1].enabled = false;
			m_sprStar[2].enabled = false;
			break;	
		}
	}

}
