/*
 * Holds the label, photo and online-marker references for one leaderboard row. While the marker is
 * enabled, it pulses the marker from gray 0.5 up to white and restarts about once per second.
 */
using UnityEngine;

public class GRankElement : MonoBehaviour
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
        
    }

    ////Online Offline Fade Check
    float fr;
    float fg;
    float fb;
    float fT;
    void Update()
    {
        if (this.m_onOffLineCheck.enabled)
        {
            this.m_onOffLineCheck.color = new Color(this.fr, this.fg, this.fb, 1f);
            float value = Mathf.Lerp(0.5f, 1f, this.fT += Time.deltaTime);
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
