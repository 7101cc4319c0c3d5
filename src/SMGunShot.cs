/*
 * On each left click or touch, spawns an active copy of m_objBall and aims it through
 * SetDirection.
 */
using UnityEngine;

public class SMGunShot : MonoBehaviour {
	public GameObject m_objBall;
	// Use this for initialization
	void Start () {
	                                   	
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0))
		{
			Vector2 vMouse = UICamera.lastTouchPosition;

			Debug.Log("MousePosition>>>>>"+vMouse);
			
			// Aim is measured from 100 pixels above the bottom centre, so a touch at (centre, 300)
			// gives (0, 200).
			Vector2 vDir = vMouse-new Vector2(Screen.width/2,100);
			
			GameObject go = (GameObject)GameObject.Instantiate(m_objBall,Vector3.zero,Quaternion.identity);
			go.SetActive(true);
			go.GetComponent<SetDirection>().OnDirection(vDir,this.transform);

		}
	}
}
