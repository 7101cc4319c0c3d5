using UnityEngine;

public class SleepTime : MonoBehaviour {
	public float sleepTime;
	// Use this for initialization
	void Start () {
	
	}
	/// <summary>
	/// The timer restarts each time the object is enabled, which suits pooled objects that are
	/// reused.
	/// </summary>
	void OnEnable()
	{
		Invoke("OnSleepTime",sleepTime);
	}
	void OnSleepTime()
	{
		this.gameObject.SetActive(false);
	}
	// Update is called once per frame
	void Update () {
	}
}
