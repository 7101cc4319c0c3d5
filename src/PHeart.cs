/*
 * Flies a heart pickup toward a fixed screen position and then reports a life gain. MoveToUI
 * starts the flight. When the flight ends, OnGamePlayState is posted with ESTATE.LIFE_1 and the
 * heart destroys itself.
 */
using UnityEngine;
using System.Collections;

public class PHeart : MonoBehaviour {
	Transform m_transform;
	void Start () {
		m_transform = transform;
	}
	
	// Update is called once per frame
	void Update () {
	}
	public void MoveToUI(Vector2 InCurentPos,bool bType,eIGAME_ITEM eInGame)
	{
		StartCoroutine(IEMoveCoin(InCurentPos,bType,eInGame));
	}
	IEnumerator IEMoveCoin(Vector2 InCurentPos,bool bType,eIGAME_ITEM eInGame)
	{
		float ftime = Time.time+0.5f;
		float ft = 0.0f;
		float fAdd = 1.0f;
		if(bType==false)
		{
			ftime = Time.time+0.5f;
			fAdd = 2.0f;
		}
		else
		{
			ftime = Time.time+0.75f;
			fAdd = 1.33f;
		}
		while(ftime-Time.time>0.0f)
		{	
			// fAdd times the flight time is about 1 (2×0.5 and 1.33×0.75), so the lerp factor
			// nears 1 as time runs out. The x position also gets a small random jitter each frame.
			Vector2 m_CoinMove = Vector2.Lerp(InCurentPos,new Vector2(0.46F,0.72F),ft+=Time.deltaTime*fAdd);
			if(m_transform==null)
			{
				m_transform = transform;
			}
			m_transform.position  = new Vector3(m_CoinMove.x+Random.Range(-0.01f,0.01f),m_CoinMove.y,0);
			yield return new WaitForEndOfFrame();
		}
		DHNotificationCenter.instance.PostNotification("OnGamePlayState",ESTATE.LIFE_1);

		Destroy(this.gameObject);

	}
}
