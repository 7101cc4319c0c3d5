/*
 * Moves a dropped item and resolves its landing. SetPosition places it, stores its kind and sprite
 * and restarts its motion. Update lifts it for about one second, then lowers it until its local y
 * drops below -2000 and destroys it. Touching a "ground" collider turns a coin kind into two COIN
 * objects sent toward the UI, or LIFE_1 into a PHeart object, then posts notifications and
 * destroys the item; enemy kinds are ignored.
 */
using UnityEngine;

public class ZTItemElement : MonoBehaviour {

	//object
	public eIGAME_ITEM IneIGAME_ITEM;
	Transform m_Transfome;
	/// <summary>
	/// fx, fy and fz are the driven position, and Update writes them back every frame, so any other
	/// move of the transform is overwritten.
	/// </summary>
	float fx;
	float fy;
	float fz;
	bool bMoveuP;
	float ftime;
	void Start () 
	{
		m_Transfome = transform;
	}
	public void SetPosition( Vector3 InVec , eIGAME_ITEM InIGAME_ITEM )
	{
	    IneIGAME_ITEM = InIGAME_ITEM; 
		// SetPosition can run before Start has cached the transform.
		if( m_Transfome == null ) m_Transfome = transform;
        m_Transfome.position = new Vector3( InVec.x , InVec.y , InVec.z );
		fx = m_Transfome.position.x;
		fy = m_Transfome.position.y;
		fz = m_Transfome.position.z;
		bMoveuP = true;
		ftime = 0;
		// Kinds without a case keep the current sprite.
		switch(IneIGAME_ITEM)
		{
		 case eIGAME_ITEM.COIN_BONUS_200 :
		        GetComponent<UISprite>().spriteName = "200coin";
		        break;
		 case eIGAME_ITEM.COIN_BONUS_50 :
		        GetComponent<UISprite>().spriteName = "50coin";
		        break;
		 case eIGAME_ITEM.COIN_CONUS_100 :
		        GetComponent<UISprite>().spriteName = "100coin";
		        break;
		 case eIGAME_ITEM.LIFE_1 :
		        GetComponent<UISprite>().spriteName = "heart";
		        break;
		 default :
		        break;
		}
	}
	void Update()
	{
		if( bMoveuP )
		{
			m_Transfome.position = new Vector3( fx , fy , fz );
			// The position is written before fy changes, so each frame shows the previous step;
			// rising at 0.5 per second for just over one second moves it about 0.5 units.
			fy += Time.deltaTime * 0.5f;

			ftime += Time.deltaTime;
			if( ftime > 1 )
			{
				bMoveuP = false;

			}
		}
		else
		{
			m_Transfome.position = new Vector3( fx , fy , fz );
		    fy -= Time.deltaTime * 1.2F;
		    // Movement is in world space but this test uses local y, so the cut-off depends on the
		    // parent's transform.
		    if( m_Transfome.localPosition.y < -2000 )
		    {
		    	Destroy(gameObject);
		    }
		}

	}
	//--------
	//onTriggerEnter
	//--------
	void OnTriggerEnter(Collider other) {
		GameObject objCoin = null;
		GameObject objBomb = null;
		if( ( other != null ) && other.gameObject.CompareTag("ground") )
		{
		    switch(IneIGAME_ITEM)
		    {
		    case eIGAME_ITEM.COIN_BONUS_50 :
		    case eIGAME_ITEM.COIN_CONUS_100 :
		    case eIGAME_ITEM.COIN_BONUS_200 :

            objBomb     = (GameObject)Instantiate(  PGameManager.g_GameManager.m_PoolManager.GetObjectList( ESTATE.COIN ), Vector3.zero, Quaternion.identity );  
            objCoin       = (GameObject)Instantiate(  PGameManager.g_GameManager.m_PoolManager.GetObjectList( ESTATE.COIN ), Vector3.zero, Quaternion.identity );  

			// Each copy is placed relative to the item, then reparented under the ground's parent
			// so it survives Destroy(gameObject).
			objBomb.transform.parent = transform;
			objBomb.transform.localPosition = new Vector3(0,0,1);
			 
			objBomb.SetActive(true);
			objBomb.transform.localScale = new Vector3(0.15f , 0.15f , 0.15f);  
			// The two copies differ in MoveToUI's second argument, false here and true below, and
			// in whether their scale is set before or after reparenting.
			objBomb.GetComponent<PCoin>().MoveToUI( new Vector2( objBomb.transform.position.x,objBomb.transform.position.y ), false, IneIGAME_ITEM );  
		    DHNotificationCenter.instance.PostNotification("OnGamePlayState", ESTATE.COIN);
		    DHNotificationCenter.instance.PostNotification("OnGamePlayState", ESTATE.BOMB_EXPLODE);
            objBomb.transform.parent = other.transform.parent;

			
			objCoin.transform.parent = transform;
			objCoin.transform.localPosition = new Vector3(0,0,1);
			objCoin.SetActive(true);
			objCoin.GetComponent<PCoin>().MoveToUI( new Vector2( objCoin.transform.position.x , objCoin.transform.position.y ) , true, IneIGAME_ITEM );
			objCoin.transform.parent = other.transform.parent;
			objCoin.transform.localScale = new Vector3(0.15f , 0.15f , 0.15f);
			 
			Destroy(gameObject);
			break;
		    case eIGAME_ITEM.ENENMY_LV_1 :
				break;
		    case eIGAME_ITEM.ENEMY_LV_2 :
				break;
		    case eIGAME_ITEM.ENEMY_LV_3 :
				break;
			case eIGAME_ITEM.LIFE_1 :
			     objBomb     = (GameObject)Instantiate(  PGameManager.g_GameManager.m_PoolManager.GetObjectList( ESTATE.LIFE_1 ), Vector3.zero, Quaternion.identity );  
				 objBomb.transform.parent = transform;
				 objBomb.transform.localPosition = new Vector3(0,0,1);
				 objBomb.SetActive(true);
				 objBomb.GetComponent<PHeart>().MoveToUI( new Vector2( objBomb.transform.position.x,objBomb.transform.position.y ), false, IneIGAME_ITEM ); 
  			     DHNotificationCenter.instance.PostNotification("OnGamePlayState", ESTATE.BOMB_EXPLODE);
				 objBomb.transform.parent = other.transform.parent;
				 objBomb.transform.localScale = new Vector3(0.15f , 0.15f , 0.15f);  
				 Destroy(gameObject);

				break;
			default :
				break;
		    }
		}
	}
}
