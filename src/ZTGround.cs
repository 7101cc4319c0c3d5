/*
 * Handles bricks that reach this ground trigger. Unless the brick's parent PBrick reports
 * bCheckSkullInclude, a hit shows the effect, posts LIFE_MINUS, spawns an explosion and hides the
 * brick, and both branches then call SetChildsSleep(false). If the stored life is zero or less,
 * ExplodrBomb sets g_bPlaydie and starts IEGameEnd. IEGameEnd runs OnJump to spin and drop
 * m_cashedTransform, and it posts HIT_PLAYER a frame later.
 */
using UnityEngine;
using System.Collections;

public class ZTGround : MonoBehaviour {

	//object
	public Transform m_cashedTransform;

	//effect
	public GameObject m_objHifFx;

	//----------
	//inital
	//----------
	void Start ()
	{
		m_objHifFx.SetActive(false);  
	}
	//----------
	//Ontrigger
	//----------
	void OnTriggerEnter(Collider other) {

		GameObject objCoin = null;
		GameObject objBomb = null;
		if ( ( other != null ) && other.gameObject.CompareTag("brick") )
		{
			if ( !other.transform.parent.GetComponent<PBrick>().bCheckSkullInclude() )
			{
			   Debug.Log("other:" + other.gameObject.activeInHierarchy + " " +other.GetComponent<BrickElement>().m_IneIGAME_ITEM + "other name:" + other.name);
			   // life_ is the stored value minus one, and here it only decides whether the game
			   // ends: a stored 0 gives -1 and calls ExplodrBomb, while a stored 2 gives 1 and
			   // does not.
			   int life_ = TPlayerPrefs.GetInt("Life");
			   life_ --;
			   m_objHifFx.SetActive(true);
			   DHNotificationCenter.instance.PostNotification("OnGamePlayState", ESTATE.LIFE_MINUS);
			   // The explosion is spawned before the brick is hidden, and OnExplode moves it under
			   // the brick's parent so hiding the brick does not hide it.
			   OnExplode(other.transform);
			   other.gameObject.SetActive(false);
			   if( life_ < 0 )
			   {
				   Debug.Log("nCount>>>>>>>>>>>>>>>>>" + life_);
				   ExplodrBomb(other.gameObject);			   
			   } 
			   other.transform.parent.GetComponent<PBrick>().SetChildsSleep(false); 
			}
			else
		    { 
			   other.transform.parent.GetComponent<PBrick>().SetChildsSleep(false); 
			} 

		}
		   

	}
	//---------
	//Effect coliider a brick
	//--------
	void OnExplode(Transform InTrans)
	{
		GameObject objBomb       = (GameObject)Instantiate(  PGameManager.g_GameManager.m_PoolManager.GetObjectList( ESTATE.BOMB_EXPLODE ), Vector3.zero, Quaternion.identity );  
		// Parenting to the brick first makes the local offset and the 400 scale relative to the
		// brick, and reassigning the parent then keeps that world placement under the brick's
		// parent.
		objBomb.transform.parent = InTrans;
		objBomb.transform.localPosition = new Vector3(0,1,0);
		objBomb.transform.localScale = new Vector3(400,400,400);
		objBomb.transform.parent = InTrans.parent;
		objBomb.SetActive(true);
	}
	//----------
	//explod
	//----------
	void ExplodrBomb( GameObject InObj )
	{
		SingltonBase<DHGlobal>.Instance.g_bPlaydie = true;

		GameObject objBomb       = (GameObject)Instantiate(  PGameManager.g_GameManager.m_PoolManager.GetObjectList( ESTATE.BOMB_EXPLODE ), Vector3.zero, Quaternion.identity );  
		objBomb.transform.parent = InObj.transform;
		objBomb.transform.localPosition = new Vector3(0,0,0);
		objBomb.transform.parent = InObj.transform.parent;
		objBomb.transform.localScale = new Vector3(400,400,400);
		objBomb.SetActive(true);

		InObj.SetActive(false);

		// Because it is started by name, it runs now up to its first yield, so OnJump inside it
		// adds any missing Rigidbody before the AddForce below.
		StartCoroutine("IEGameEnd");

		Vector3 vec_ = new Vector3( Random.Range(-0.5f , 0.5f) , 0.5f , 0 );
		Vector3 force_ = vec_ * 0.5f * Time.deltaTime;

		m_cashedTransform.GetComponent<Rigidbody>().AddForce (force_, ForceMode.Impulse );

	}
	IEnumerator IEGameEnd()
	{     
			StartCoroutine("OnJump");
			yield return new WaitForEndOfFrame();
			DHNotificationCenter.instance.PostNotification("OnGamePlayState", ESTATE.HIT_PLAYER);
  
	}
	IEnumerator OnJump()
	{

		Vector3 v_Y = new Vector3( Random.Range(-0.5f , 0.5f) , Random.Range(0.1f , 0.2f) , 0 );
		int ijump = Random.Range(50 , 100);
		Vector3 force_ = v_Y * ijump * Time.deltaTime;
		if(m_cashedTransform.GetComponent<Rigidbody>() == null)
		{
			m_cashedTransform.gameObject.AddComponent<Rigidbody>();
		} 
		m_cashedTransform.GetComponent<Rigidbody>().isKinematic = false;
		float fTime = Time.time + 0.5f;
		int ran = Random.Range(0, 100);
		float fRotate = 0 ;
		// Random.Range on ints excludes 100, so the values 51 to 99 (49 of the 100) spin one way
		// and 0 to 50 spin the other.
		if( ran > 50 )
		{
			fRotate = -3.5f;
		}
		else
		{ 
			fRotate = 3.5f;
		}
		float fAngle = 0 ;
		//--------
		//Init Move
		//--------
		m_cashedTransform.GetComponent<Rigidbody>().velocity = new Vector3( 0,Random.Range(1.2f , 1.6f) ,0 );
		// Each frame adds 3.5 degrees about z, one way or the other; at 60 fps the half second
		// gives about 30 frames, or roughly 105 degrees.
		while( fTime - Time.time > 0 )
		{     
			   m_cashedTransform.localRotation = Quaternion.Euler(new Vector3( 0 , -180 , fAngle +=  fRotate) );
		       yield return new WaitForEndOfFrame();
		}    
		     m_cashedTransform.GetComponent<Rigidbody>().velocity = new Vector3( 0,-2 ,0 );
		     m_cashedTransform.GetComponent<Rigidbody>().useGravity = true;
	}
	public void PlayerDieAnimation()
	{ 
       StartCoroutine("IEGameEnd");
	   Vector3 vec_ = new Vector3( Random.Range(-0.5f , 0.5f) , 0.5f , 0 );
	   Vector3 force_ = vec_ * 0.5f * Time.deltaTime;

	   m_cashedTransform.GetComponent<Rigidbody>().AddForce (force_, ForceMode.Impulse );
	}
}
