/*
 * Shows a floating damage number. SetStart writes "-Dmg" into the label and starts a coroutine
 * that raises it, jitters it sideways and fades it out, then destroys the object after two
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class ZTLabel : MonoBehaviour
{	
	public UILabel m_uilabel;

	private Transform m_cashTansform;

	private float fupmove;
	private float fDelayTime;
	// Use this for initialization
	void Start ()
	{
		m_cashTansform = transform;
	}

	void OnEnable ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		// Update destroys the object after four seconds even if SetStart was never called.
		fDelayTime =  fDelayTime + Time.deltaTime;
		if (fDelayTime > 4.0f)
		Object.Destroy (this.gameObject);
	}

	public void SetStart(int Dmg)
	{	
		StartCoroutine ("IEUpandFadeOut",Dmg);
	}

	private IEnumerator IEUpandFadeOut(int Dmg)
	{
		//++++++설정
		float ftime = Time.time + 2.0f;
		float ft = 0.0f;
		float fcoloralpha = 0.0f;
		
		m_uilabel.text = "-"+Dmg;
		m_cashTansform = transform;
		fupmove = m_cashTansform.position.y;//=================아래에서 움직임
		
		while (ftime-Time.time>0.0f)
		{
			// z is forced to 0 and y comes from fupmove, which rises 0.75 units per second, so
			// after two seconds the label is about 1.5 units above where it started.
			m_cashTansform.position = new Vector3(m_cashTansform.position.x+ Random.Range(-0.01f,0.01f),fupmove,0);
			fupmove = fupmove + 0.75f*Time.deltaTime;
			m_uilabel.color = new Color(1,0.6f,0,fcoloralpha);
			// Alpha is applied one frame late, so the first frame is fully transparent. Lerp
			// clamps t, so alpha then falls from 1 to 0 over the first second and stays 0 for the
			// second second.
			fcoloralpha = Mathf.Lerp(1.0f,0.0f,ft += Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}
		
		yield return new WaitForEndOfFrame ();
		Object.Destroy (this.gameObject);
	}
}
