using UnityEngine;

public class UISound : MonoBehaviour {

	protected AudioSource m_BGM;	
	protected AudioClip m_BGM_Clip;
	/// <summary>
	/// Same Resources path as SoundManager.m_BGM_MENU; change both together.
	/// </summary>
	public string m_BGMPathStart = "Sound/Bgm/stage_lobby";
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
