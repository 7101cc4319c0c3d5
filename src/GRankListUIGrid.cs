/*
 * Fills a scrolling rank list with one prefab row per stored ranking entry and rebuilds it when a
 * today, weekend or all-time event arrives. Start registers for those three events, loads all-time
 * scores and hooks up the sound manager. Each event handler clears the grid, asks DHGlobal to load
 * that period's scores and restarts OnLoadingRank. That coroutine spins a loading sprite until the
 * load is done or three seconds pass, then builds rows from prefs and refreshes the player's own
 * rank.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class GRankListUIGrid : MonoBehaviour
{

    public UIGrid m_grid;
    public UIScrollView m_PanelDragger;
    public UISprite m_LoadingBar = null;
    public delegate void eIDDelegate(GameObject go, ESTATE IneID);
    public GameObject m_objMyRank = null;
    public eIDDelegate OnEventSound;
    public SoundManager m_SoundManager;


    /// <summary>
    /// Destroys every row. Without a grid it falls back to this object's own children and returns
    /// false, skipping the scroll view reset and panel refresh that need m_PanelDragger and a
    /// UIPanel on the parent.
    /// </summary>
    public bool ClearGrid()
    {
        if (m_grid == null)
        {
            foreach (Transform child in transform)
            {
                Destroy(child.gameObject);
            }
            return false;
        }


        foreach (Transform child in m_grid.transform)
        {
            Destroy(child.gameObject);
        }

        m_PanelDragger.ResetPosition();
        m_grid.Reposition();

        transform.parent.GetComponent<UIPanel>().Refresh();

        return true;
    }

    public void Initialze()
    {
        if (m_grid == null)
            m_grid = transform.GetComponent<UIGrid>();
        if (m_PanelDragger == null)
            m_PanelDragger = transform.parent.GetComponent<UIScrollView>();
    }

    public void OnSetUIGridList()
    {
        int iMaxRank = TPlayerPrefs.GetInt("RankMax",0);
        Debug.Log("max 111 >>>>" + iMaxRank );
        // RankMax is clamped to the range 1 to 999: a stored 0 or a negative value still builds
        // one row, and 1500 builds 999.
        if (iMaxRank <= 0)
         iMaxRank = 1;
        Debug.Log("max 222 >>>>" + iMaxRank);
        if (iMaxRank > 999)
            iMaxRank = 999;
        for (int i = 0; i < iMaxRank; ++i)
        {
            OnSendDataPoint(i);
        }
    }


    /// <summary>
    /// Builds one row from the prefs keys suffixed with index (Rank_, RankName_, RankScore_,
    /// Rank_OnLine_). It parents the row under the grid with unit scale and the grid parent's
    /// layer, then asks the grid to reposition.
    /// </summary>
    public void OnSendDataPoint(int index)
    {
        GameObject ui = null;

        string strScore = TPlayerPrefs.GetLong("RankScore_" + index, 0).ToString();

        ui = (GameObject)Instantiate(Resources.Load("Prefabs/RecordElement"), Vector3.zero, Quaternion.identity);
        ui.GetComponent<GRankElement>().m_uiRank.text = TPlayerPrefs.GetInt("Rank_" + index, 0).ToString();
        ui.GetComponent<GRankElement>().m_uiName.text = TPlayerPrefs.GetString("RankName_" + index, string.Empty);
        ui.GetComponent<GRankElement>().m_uiScore.text = strScore;

        
        // A non-null DHGlobal photo at this index wins. Otherwise the player's own row uses the
        // head for SelectedChr and any other row uses the score's last digit. When g_UIPhoto is
        // non-null, it must have an element for every index below the row count.
        if (DHGlobal.Instance.g_UIPhoto != null)
        { 
            Debug.Log("DHGlobal.Instance.g_UIPhoto[index]:"+ DHGlobal.Instance.g_UIPhoto[index]);
            if (DHGlobal.Instance.g_UIPhoto[index] != null)
                ui.GetComponent<GRankElement>().m_imgPhoto.mainTexture = DHGlobal.Instance.g_UIPhoto[index];
            else
            { 
                if (TPlayerPrefs.GetBool("ThisIndexIsMe_" + index, false))
                    ui.GetComponent<GRankElement>().m_imgPhoto.mainTexture = getZombieName(""+TPlayerPrefs.GetInt("SelectedChr", 0));
                else
                {
                    // A score of 1232 gives "2" and head_03; 1234 gives "4", which falls to the
                    // default head. A missing score reads as 0, so it also maps to the default
                    // head.
                    string strLastIndex = strScore.Substring(strScore.Length - 1, 1);
                    ui.GetComponent<GRankElement>().m_imgPhoto.mainTexture = getZombieName(strLastIndex);
                }
                    

            }
        }
        else 
        {
            if (TPlayerPrefs.GetBool("ThisIndexIsMe_" + index, false))
                ui.GetComponent<GRankElement>().m_imgPhoto.mainTexture = getZombieName("" + TPlayerPrefs.GetInt("SelectedChr", 0));
            else
            {
                string strLastIndex = strScore.Substring(strScore.Length - 1, 1);
                ui.GetComponent<GRankElement>().m_imgPhoto.mainTexture = getZombieName(strLastIndex);
            }               
        }

        ui.GetComponent<GRankElement>().m_onOffLineCheck.enabled = TPlayerPrefs.GetBool("Rank_OnLine_" + index, false);
        
        ui.transform.parent = m_grid.transform;
        ui.transform.localScale = Vector3.one;
        ui.transform.localPosition = Vector3.zero;
        ui.transform.localRotation = Quaternion.identity;
        ui.layer = m_grid.transform.parent.gameObject.layer;

        m_grid.repositionNow = true;
        m_PanelDragger.ResetPosition();
    }

    /// <summary>
    /// Maps "0" to "3" to the four head textures and anything else to the first one, so a
    /// SelectedChr above 3 also shows the default head.
    /// </summary>
    private Texture getZombieName(string strIndex)
    {
        Debug.Log("strIndex>>>>>>>>>>>>>>>>>>>>>>>>>>" + strIndex);
        switch (strIndex)
        {
            case "0":
                Debug.Log("=======");
                return Resources.Load("Textures/head") as Texture;
            case "1":
                return Resources.Load("Textures/head_02") as Texture;
            case "2":
                return Resources.Load("Textures/head_03") as Texture;
            case "3":
                return Resources.Load("Textures/head_04") as Texture;
            default:
                Debug.Log("=======");
                return Resources.Load("Textures/head") as Texture;
        }
    }

    void OnDestroy()
    {
        LVEventListener.RemoveListener("OnToday", this);
        LVEventListener.RemoveListener("OnWeekend", this);
        LVEventListener.RemoveListener("OnAllTime", this);
        OnEventSound -= m_SoundManager.OnEventSound;
    }

    void Start()
    {
        LVEventListener.AddListener("OnToday", this);
        LVEventListener.AddListener("OnWeekend", this);
        LVEventListener.AddListener("OnAllTime", this);
        OnAllTime();
        SetSoundPool();
        // Must follow SetSoundPool, which assigns m_SoundManager when the inspector left it empty.
        OnEventSound += m_SoundManager.OnEventSound;
    }



    void SetSoundPool()
    {
        SingltonBase<DHGlobal>.Instance.m_bInGameScene = false;
        // Reuses a scene object named SoundPoolManager if one exists and reads its SoundManager;
        // otherwise it creates that object and adds a SoundManager to it.
        GameObject SoundPool = GameObject.Find("SoundPoolManager");
        if (SoundPool == null)
        {
            GameObject soundManager_Obj = new GameObject("SoundPoolManager");

            if ((SoundManager)soundManager_Obj.GetComponent(this.name) == null)
            {
                m_SoundManager = soundManager_Obj.AddComponent<SoundManager>();
            }
        }
        else
        {
            m_SoundManager = SoundPool.GetComponent<SoundManager>();
        }
    }

    void OnToday()
    {
        ClearGrid();
        SingltonBase<DHGlobal>.Instance.OnShowLoadScoreDTOAY();
        // Stopping first keeps a single loading coroutine alive when events arrive quickly. The
        // string given to StartCoroutine must match the method name.
        StopAllCoroutines();
        StartCoroutine("OnLoadingRank");
    }

    void OnWeekend()
    {
        ClearGrid();
        SingltonBase<DHGlobal>.Instance.OnShowLoadScoreWEEK();
        StopAllCoroutines();
        StartCoroutine("OnLoadingRank");
    }

    void OnAllTime()
    {
        ClearGrid();
        SingltonBase<DHGlobal>.Instance.OnShowLoadScore();
        StopAllCoroutines();
        StartCoroutine("OnLoadingRank");
    }

    IEnumerator OnLoadingRank()
    {
        float fLoadingCircle = 0.0f;
        m_LoadingBar.enabled = true;

        // Waits at most three seconds. If g_LoadingRankDone is still false by then, rows are built
        // from whatever prefs hold.
        float fTime = Time.time + 3.0f;
        while ( fTime - Time.time > 0.0f && !SingltonBase<DHGlobal>.Instance.g_LoadingRankDone )
        {
            // Turns at 450 degrees per second. At 60 fps the first frame gives -7.5, which is then
            // reset to 360, so later frames count down from 360 to 0 and wrap.
            fLoadingCircle -= 450.0f * Time.deltaTime;

            m_LoadingBar.transform.rotation = Quaternion.Euler(
                0.0f,
                0.0f,
                fLoadingCircle);

            if (fLoadingCircle < 0.0f)
                fLoadingCircle = 360.0f;

            yield return new WaitForEndOfFrame();
        }
        m_LoadingBar.enabled = false;

        ClearGrid();
        Initialze();
        // Unity defers Destroy, so yielding a frame lets the rows cleared above leave the grid
        // before new ones are added. The two later yields let the grid reposition before MyRank
        // runs.
        yield return new WaitForEndOfFrame();
        OnSetUIGridList();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        m_objMyRank.GetComponent<GMyRank>().MyRank();
    }
    void Update()
    {

    }
}
