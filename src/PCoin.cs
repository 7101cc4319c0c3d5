/*
 * Flies a collected coin or item from its position to a fixed point over a short animation, then
 * posts the matching reward notification and destroys itself.
 */
using UnityEngine;
using System;
using System.Collections;
using Prime31;

public class PCoin : MonoBehaviour
{
	Transform m_transform = null;

	void Start()
	{
		m_transform = this.transform;
	}

	// Update is called once per frame
	void Update()
	{
	}							

	public void MoveToUI(Vector2 InCurentPos, bool bType, eIGAME_ITEM eInGame)
	{
		StartCoroutine(IEMoveCoin(InCurentPos, bType, eInGame));
	}	
	
	IEnumerator IEMoveCoin(Vector2 InCurentPos, bool bType, eIGAME_ITEM eInGame)
	{
		// bType false runs 0.5 s at rate 2, and true runs 0.75 s at rate 1.33. Either way the Lerp
		// factor reaches about 1 as time runs out, and Lerp clamps anything above 1.
		float ftime = Time.time + 0.5f;
		float ft = 0;
		float fAdd = 1f; 

		if(bType == false)
		{
			ftime = Time.time + 0.5f;
			fAdd = 2f;
		}
		else
		{
			ftime = Time.time + 0.75f;
			fAdd = 1.33f;
		}

		while(ftime - Time.time > 0)
		{
			Vector2 m_CoinMove = Vector2.Lerp(InCurentPos, new Vector2(0.33f, 0.94f), ft+= Time.deltaTime* fAdd);
			// Set here because this coroutine can start before Start has cached the transform.
			if(m_transform == null)
				m_transform = this.transform;
			
			m_transform.position = new Vector3(m_CoinMove.x + UnityEngine.Random.Range(-0.01f,0.01f), m_CoinMove.y, 0);
			yield return new WaitForEndOfFrame();
		}
		
		switch(eInGame) 
		{
		case eIGAME_ITEM.COIN_BONUS_200:
			DHNotificationCenter.instance.PostNotification("OnGamePlayState", ESTATE.COIN_BONUS_200);
			DHNotificationCenter.instance.PostNotification("OnCoinFx", ESTATE.COIN);
			break;
		case eIGAME_ITEM.COIN_CONUS_100:
			DHNotificationCenter.instance.PostNotification("OnGamePlayState", ESTATE.COIN_CONUS_100);
			DHNotificationCenter.instance.PostNotification("OnCoinFx", ESTATE.COIN);
			break;
		case eIGAME_ITEM.COIN_BONUS_50:
			DHNotificationCenter.instance.PostNotification("OnGamePlayState", ESTATE.COIN_BONUS_50);
			DHNotificationCenter.instance.PostNotification("OnCoinFx", ESTATE.COIN);
			break;
		// A life pickup posts no coin effect, and any type other than the three coin bonuses
		// counts as a plain coin.
		case eIGAME_ITEM.LIFE_1:
			DHNotificationCenter.instance.PostNotification("OnGamePlayState", ESTATE.LIFE_1);
			break;
		default:
			DHNotificationCenter.instance.PostNotification("OnGamePlayState", ESTATE.GET_COIN);
			DHNotificationCenter.instance.PostNotification("OnCoinFx", ESTATE.COIN);
			break;
		}
		
		Destroy(gameObject);
	}
}
