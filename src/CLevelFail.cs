/*
 * Runs the level-failed screen. Start registers the "ShowList" and "playAgain" handlers with
 * LVEventListener, which OnDestroy removes again. SetSoundPool finds or creates the
 * SoundPoolManager object and routes OnEventSound to its SoundManager before requesting a BGM
 * change. Both handlers, and Escape, play the BUTTON sound and then load a scene.
 */
using UnityEngine;

public class CLevelFail : MonoBehaviour
{


    public SoundManager m_SoundManager = null;
    public delegate void eIDDelegate(GameObject go, ESTATE IneID); // 메세지 대리자 
    public eIDDelegate OnEventSound = null;

    void OnDestroy()
    {
        LVEventListener.RemoveListener("ShowList", this);
        LVEventListener.RemoveListener("playAgain", this);

        // This relies on SetSoundPool having assigned m_SoundManager during Start.
        OnEventSound -= m_SoundManager.OnEventSound;
    }

    // Use this for initialization
    void Start()
    {
        LVEventListener.AddListener("ShowList", this);
        LVEventListener.AddListener("playAgain", this);
        SetSoundPool();
		// The saved BombItem count is zeroed each time this screen starts.
		TPlayerPrefs.SetInt("BombItem", 0);
    }

    void SetSoundPool()
    {
        // Marks that play has left the in-game scene before any sound is requested.
        DHGlobal.Instance.m_bInGameScene = false;
        GameObject m_go = GameObject.Find("SoundPoolManager");
        if (m_go == null)
        {
           
            GameObject m_Sound = new GameObject("SoundPoolManager");
            if (m_Sound.GetComponent(this.name) == null)
            {
                m_SoundManager = m_Sound.AddComponent<SoundManager>();

                OnEventSound += m_SoundManager.OnEventSound;
                OnEventSound(this.gameObject, ESTATE.CHANGE_BGM);
            }
        }
        else
        {
            m_SoundManager = m_go.GetComponent<SoundManager>();
            OnEventSound += m_SoundManager.OnEventSound;
            OnEventSound(this.gameObject, ESTATE.CHANGE_BGM);
        }
    }
    // Update is called once per frame
    void Update()
    {

    }

    void ShowList()
    {
        OnEventSound(this.gameObject, ESTATE.BUTTON);
        Application.LoadLevel("StageListScene");
    }

    void playAgain()
    {
        OnEventSound(this.gameObject, ESTATE.BUTTON);
        Application.LoadLevel("MainGame");
    }

    void LateUpdate()
    {
        // Escape acts like ShowList and returns to the stage list.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnEventSound(this.gameObject, ESTATE.BUTTON);
            Application.LoadLevel("StageListScene");
        }
    }



}
