/*
 * Fills the player's own rank row from the MyRank, MyName and MyScore prefs written by DHGlobal's
 * sign-in and leaderboard code. It shows the profile photo, or a head texture chosen by
 * SelectedChr when there is none. While the online marker is enabled, Update pulses its gray level
 * between 0.8 and 1.
 */
using UnityEngine;

public class GMyRank : MonoBehaviour
{
    //==========현재 유저의 로딩 표시
    float fLoadingCircle;
    public UILabel m_uiRank;
    public UILabel m_uiName;
    public UILabel m_uiScore;
    public UITexture m_imgPhoto;
    public UISprite m_onOffLineCheck;
    void Start()
    {
        this.MyRank();
    }
    public void MyRank()
    {
        this.m_uiRank.text = TPlayerPrefs.GetInt("MyRank", 0).ToString();
        this.m_uiName.text = TPlayerPrefs.GetString("MyName", string.Empty);
        this.m_uiScore.text = TPlayerPrefs.GetLong("MyScore", 0).ToString();
        if(Social.localUser.image != null)
        {
            DHGlobal.Instance.g_MyUIPhoto = new Texture2D(Social.localUser.image.width, Social.localUser.image.height, TextureFormat.RGB24, false);
            DHGlobal.Instance.g_MyUIPhoto = Social.localUser.image;
        }
        if (DHGlobal.Instance.g_MyUIPhoto != null)
        {
            m_imgPhoto.mainTexture = DHGlobal.Instance.g_MyUIPhoto;
        }
        else
        {
            m_imgPhoto.mainTexture = this.getZombieName(TPlayerPrefs.GetInt("SelectedChr", 0)); 
        }

        this.m_onOffLineCheck.enabled = true;
    }

    /// <summary>
    /// Indices 1 to 3 pick the numbered head textures. Index 0 and any other value use the plain
    /// head.
    /// </summary>
    private Texture getZombieName(int Index)
    {
        switch (Index)
        {
            case 0:
                return Resources.Load("Textures/head") as Texture;
            case 1:
                return Resources.Load("Textures/head_02") as Texture;
            case 2:
                return Resources.Load("Textures/head_03") as Texture;
            case 3:
                return Resources.Load("Textures/head_04") as Texture;
            default:
                return Resources.Load("Textures/head") as Texture;
        }
    }

    //====Online Offline Fade Check
    float fr;
    float fg;
    float fb;
    float fT;
    void Update()
    {
        if (this.m_onOffLineCheck.enabled)
        {
            this.m_onOffLineCheck.color = new Color(this.fr, this.fg, this.fb, 1f);
            // fT grows by frame time and wraps once it reaches 1, so the shade ramps from 0.8 to 1
            // over about a second and then jumps back. The color is applied before the new value
            // is computed, so it lags one frame behind.
            float value = Mathf.Lerp(0.8f, 1f, this.fT += Time.deltaTime);
            this.fr = value;
            this.fg = value;
            this.fb = value;
            if (this.fT >= 1f)
            {
                this.fT = 0f;
            }
        }
    }
}
