using UnityEngine;
using System.Collections;

public class ZTContGUI : MonoBehaviour {	
	
	public GameObject m_FxCoin;
	
	// Use this for initialization
	void Start () {
		m_FxCoin.SetActive(false);
		
		DHNotificationCenter.instance.AddObserver(this, OnCoinFx, "OnCoinFx");
	}
	
	void OnDestroy()
	{
		DHNotificationCenter.instance.RemoveObserver(this, "OnCoinFx");		
	}
	
	// Update is called once per frame
	void Update () {
		
	}   
	
	/// <summary>
	/// obj must be a boxed ESTATE; only COIN has an effect.
	/// </summary>
	void OnCoinFx(object obj)
	{	
		ESTATE mEState = (ESTATE)obj;
		
		switch(mEState)
		{
		 case ESTATE.COIN:
		 	StartCoroutine("IECoinState");	
		 	break;
		}
	}
	
	IEnumerator IECoinState()
	{
		yield return new WaitForEndOfFrame();
        Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
        Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
        Vector3 mScale = new Vector3(1f, 1f, 1f);
		m_FxCoin.SetActive(true);
	   	// Pulses this object to 1.05 in 0.2 s with the coin effect shown, then to 1.1 with it
	   	// hidden, then back to its normal size.
	   	TweenScale.Begin(gameObject, 0.2f, Vector3.Scale(mScale, pressed)).method = UITweener.Method.EaseInOut;
		yield return new WaitForSeconds(0.2f);
		m_FxCoin.SetActive(false);	
	   	TweenScale.Begin(gameObject, 0.2f, Vector3.Scale(mScale, hover)).method = UITweener.Method.EaseInOut;
		
		yield return new WaitForSeconds(0.2f);
	   	TweenScale.Begin(gameObject, 0.2f, mScale).method = UITweener.Method.EaseInOut;
	}
}
