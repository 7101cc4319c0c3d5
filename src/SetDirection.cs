using UnityEngine;
using System.Collections;

public class SetDirection : MonoBehaviour {
	
	Transform m_transform;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Starts the ball's flight along InVec from m_Parent.
	/// </summary>
	public void OnDirection(Vector2 InVec,Transform m_Parent)
	{
		StartCoroutine(OnWorking(InVec,m_Parent));
	}
	IEnumerator OnWorking(Vector2 InVec,Transform InRootVec)
	{
		m_transform = transform;
		bool m_bWorkin = true;
		
		Debug.Log("m_transform>>>>>>"+m_transform.localPosition+"InRootVec:"+InRootVec);
		// Parenting to the root and zeroing localPosition places the ball on the root before it
		// moves up to the root's parent.
		m_transform.parent = InRootVec;
		m_transform.localPosition=Vector3.zero;
		m_transform.parent = InRootVec.parent;
		m_transform.localScale = Vector3.one;

		Debug.Log("m_transform>>>XXXXXXXXXXXXXXX>>>"+m_transform.localPosition+"InRootVec:"+InRootVec);
		
		// The loop never stops, so the ball moves until it is destroyed.
		while(m_bWorkin==true)
		{	
			// Each frame moves 2% of the aim vector, in the plane.
			m_transform.localPosition += new Vector3(InVec.x*0.02f,InVec.y*0.02f,0);
			
			
			yield return new WaitForEndOfFrame();
		}
	}
}
