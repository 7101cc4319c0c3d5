/*
 * Runs one in-game scene. Start creates the pool and sound managers, registers named listener
 * events and the "OnGamePlayState" notification, resets per-run state, and starts OnGameReady: for
 * stages above 5 it begins at once, otherwise it waits for a press while m_objGameTutotial is
 * shown, then posts MAKE_BRICK. During play, OnGamePlayState dispatches game-state values: it
 * changes the stored coin and life counts, plays sounds through OnEventSound, and starts
 * coroutines for hits, death and stage clear. Damage and speed upgrades read their cost from
 * ZombieInfoTable at the stored level and deduct it from the "MyCoin" pref. GotoClearList ends a
 * run, either through an ad or straight to scoring, saving and loading the result scene, while the
 * pause, death and result flags on the DHGlobal singleton gate touch and Escape handling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The public UI fields are not assigned in this class, apart from m_PlayerClone, m_PoolManager and
/// m_SoundManager. They are read without null checks, so each must be set on the component before
/// Start runs.
/// </summary>
public class PGameManager : MonoBehaviour {
    /// <summary>
    /// Signature of every sound request. The sender object comes first, and the ESTATE value picks
    /// the sound the subscribed handler plays.
    /// </summary>
    public delegate void eIDDelegate(GameObject go, ESTATE IneID);
    /// <summary>
    /// Touches counted this run. Update adds only touches that begin below the top 100 pixels,
    /// Initilize resets the count to 0, and the result coroutines add it to the "TotalTapCount"
    /// pref.
    /// </summary>
    int iTapCount;
    /// <summary>
    /// Stays at 4.0 until OnLevelSettting replaces it with FMovingSpeed from the table row of the
    /// stored speed level.
    /// </summary>
    private float fMovingSpeed = 4.0f;
    /// <summary>
    /// Coins charged by OnBuyCoinBomb for one pack of three bombs. UpdateCondition also writes it
    /// into m_uiBombNeecCoin.
    /// </summary>
    private int GetBomb_Price = 500;
    public UILabel m_uiTotalTapCount;
    public UILabel m_uiLifeCount;
    /// <summary>
    /// Overlay that IEWarnTexture fades on each hit. It is a different field from m_uiTextrue,
    /// which holds the random background.
    /// </summary>
    public UITexture m_uiTexture;
    public UISprite m_sprArrow;
    public UILabel m_uiUpGradeMsg;
    public GameObject m_objYouNeedUpGrade;
    public GameObject m_objHandClick_Sp;
    public GameObject m_objHandClick_Dmg;
    public UILabel m_uiTitleTxt;
    public GameObject m_fxStar;

    public GameObject m_objGameTutotial;
    /// <summary>
    /// Set only by OnGameStart. OnGameReady polls it to leave its waiting loop, and Initilize
    /// clears it.
    /// </summary>
    private bool m_gameStart = false;
    public UILabel m_uiBombBuy;
    public GameObject m_objWindLeft;
    public GameObject m_objWindRight;
    public UILabel m_uiBombCount;
    /// <summary>
    /// Two life icons. Every branch that changes lives writes both entries, so the array needs at
    /// least two.
    /// </summary>
    public UISprite[] m_sprLife;

    /// <summary>
    /// Parent of the player clone. IEStageClear scales it from 20 to 50, so the clone zooms with
    /// it.
    /// </summary>
    public GameObject m_objOffset;
    public GameObject m_PlayerClone;
    /// <summary>
    /// Shows how far the run has progressed. Several OnGamePlayState cases set it to
    /// g_fCurrentDataPoint / (g_fDataLength - 1).
    /// </summary>
    public UIProgressBar m_Progressbar;
    public UITexture m_uiTextrue;

    public Transform[] m_tranPos;
    public Transform m_PlayerGround;

    /////////////////////////////////////////////
    public static PGameManager g_GameManager;
    /// <summary>
    /// Assigned in SetSoundPool. Handlers reach it through g_GameManager.m_SoundManager, which is
    /// this field only when g_GameManager is this instance.
    /// </summary>
    public SoundManager m_SoundManager;
    ESTATE m_eState;
    /// <summary>
    /// Multicast sound delegate that SetSoundPool fills. Every call site invokes it without a null
    /// check, so it must have a subscriber before any handler that plays a sound runs. Invoking an
    /// empty delegate throws NullReferenceException.
    /// </summary>
    public eIDDelegate OnEventSound;

    /// <summary>
    /// Created in SetMemoryPool. CreateNextPlayer takes the SELECTED_PLAYER object from it, so it
    /// must exist before Initilize.
    /// </summary>
    public PoolManager m_PoolManager;

    /// <summary>
    /// IEStageClear hides the first three entries.
    /// </summary>
    public UISprite[] m_sprLine;

    /// <summary>
    /// Localized text source. Initilize fetches it from this GameObject, and every label that calls
    /// GetList needs it set first.
    /// </summary>
    private ZTInGameTxt m_ZTInGameTxt;

    public UILabel m_uiStage;
    public UILabel m_uiCoin;
    public GameObject m_objPauseBtn;
    public GameObject m_objPopUp_Pause;
    /// <summary>
    /// Set by PlayerDie and cleared by Initilize. While it is true, STAGE_SUCCESS_CLEAR and
    /// HIT_PLAYER are ignored, and scoring uses the previous stage.
    /// </summary>
    private bool m_bGameFaile = false;
    /// <summary>
    /// Two head sprites that UpdateCondition always sets to the same sprite name.
    /// </summary>
    public UISprite[] m_Face;

    public UILabel m_uiDMGLv;
    public UILabel m_uiDMGValue;
    public UILabel m_uiDMGWarnMsg;
    public UILabel m_uiDMGCurrentLv;
    public UILabel m_uiDMGNextLv;
    public UILabel m_uiDMGNeedCoin;

    public UILabel m_uiSPLv;
    public UILabel m_uiSPValue;
    public UILabel m_uiSPWarnMsg;
    public UILabel m_uiSPCurrentLv;
    public UILabel m_uiSPNextLv;
    public UILabel m_uiSPNeedCoin;

    public UILabel m_uiBombWarning;
    public UILabel m_uiBombNeecCoin;

    /// <summary>
    /// Width of one of four equal touch columns, taken from Screen.width once in GetScreenSize. For
    /// a 1080 pixel wide screen it is 270, so a touch at x = 600 falls in column 2, because 540
    /// &lt;= 600 &lt; 810.
    /// </summary>
    private float iDivElement_Size;
    /// <summary>
    /// Set by OnLevelSettting. UpdateCondition, both upgrade methods, UpdatecheckItem and the
    /// UPGRADE_CHECK case declare locals of the same name that hide this field.
    /// </summary>
    int iCurrentLv = 0;
    private bool m_MoveWorking = true;
    private Vector3 m_TempPosition;

    /// <summary>
    /// Undoes each registration Start made, using the same names, so the listener and notification
    /// registries drop this component when it is destroyed. The sound handler is removed through
    /// g_GameManager's sound manager, which is the same path SetSoundPool used to add it.
    /// </summary>
    void OnDestroy()
    {
        LVEventListener.RemoveListener("OnGameStart", this);
        LVEventListener.RemoveListener("OnZombieDmgLvUp", this);
        LVEventListener.RemoveListener("OnZombieLvUp", this);
        LVEventListener.RemoveListener("OnBuyCoinBomb", this);
        LVEventListener.RemoveListener("OnPause", this);
        LVEventListener.RemoveListener("backToGame", this);
        LVEventListener.RemoveListener("Ok_ExitGame", this);
        LVEventListener.RemoveListener("GotoClearList", this);
        LVEventListener.RemoveListener("OnBomb", this);
        DHNotificationCenter.instance.RemoveObserver(this, "OnGamePlayState");

        OnEventSound -= g_GameManager.m_SoundManager.OnEventSound;
    }

    /// <summary>
    /// The order of steps matters. g_GameManager is set first because SetSoundPool subscribes
    /// through it. The pool must exist before Initilize instantiates the player from it. Initilize
    /// fetches m_ZTInGameTxt and creates m_PlayerClone, which UpdateCondition and OnGameReady both
    /// use.
    /// </summary>
    void Start()
    {
        // Unity's == reports a destroyed object as null, so an instance left over from an unloaded
        // scene is replaced by this one.
        if (g_GameManager == null)
        {
            g_GameManager = gameObject.GetComponent<PGameManager>();
        }
        // Must come before Initilize, because CreateNextPlayer pulls the SELECTED_PLAYER object
        // from the pool created here.
        SetMemoryPool();

        // Must follow the g_GameManager assignment, because the subscription inside goes through
        // g_GameManager.m_SoundManager.
        SetSoundPool();
        // Started by its string name. It hides the banner every 1.5 s of scaled time for about 12
        // s.
        StartCoroutine("IECloseBannerCheck");
        // Other components post ESTATE values under this name, and OnGamePlayState receives them
        // as boxed objects.
        DHNotificationCenter.instance.AddObserver(this, OnGamePlayState, "OnGamePlayState");

        // Each name registered here is also the name of a parameterless method of this class.
        LVEventListener.AddListener("OnGameStart", this);
        LVEventListener.AddListener("OnZombieDmgLvUp", this);
        LVEventListener.AddListener("OnZombieLvUp", this); 
        LVEventListener.AddListener("OnBuyCoinBomb", this);
        LVEventListener.AddListener("OnPause", this);
        LVEventListener.AddListener("backToGame", this);
        LVEventListener.AddListener("Ok_ExitGame", this);
        LVEventListener.AddListener("GotoClearList", this);
        
        LVEventListener.AddListener("OnBomb", this);

        // When the "BGM" key is missing it reads as false, so music starts stopped.
        if (TPlayerPrefs.GetBool("BGM", false) == false)
        {
            g_GameManager.m_SoundManager.BGMSoundStop();
        }
        else
        {
            g_GameManager.m_SoundManager.BGMSoundPlay();
        }
        Initilize();
        OnLevelSettting();
        // A coroutine started this way runs synchronously up to its first yield. OnGameReady's
        // first line therefore already needs the m_PlayerClone that Initilize created.
        StartCoroutine("OnGameReady");

        // Runs last because it needs m_ZTInGameTxt, which Initilize fetches.
        UpdateCondition();
    }


    /// <summary>
    /// Fills the upgrade panel from the stored damage and speed levels. Each level is floored to 1
    /// and indexes ZombieInfoTable, and that row's iNeedCoin is the price of the next level. The
    /// method also sets the global damage multiplier and both head sprites from the selected
    /// character.
    /// </summary>
    private void UpdateCondition()
    {
        m_uiDMGWarnMsg.enabled = false;
        m_uiSPWarnMsg.enabled = false;
        m_uiBombWarning.enabled = false;
        m_uiTitleTxt.text = m_ZTInGameTxt.GetList(eTXT_InGame.DESTROY_ESACPE);
        int iCurrentLv = ObscuredPrefs.GetInt("p_current_dmg_lv");
        // A missing key reads as 0 and is treated as level 1, so table row 0 is never read here.
        if (iCurrentLv <= 0)
        {
            iCurrentLv = 1;
        }

        m_uiBombBuy.text = m_ZTInGameTxt.GetList(eTXT_InGame.BUY_BOMB);


        // The bracketed hex tag is label color markup that colors the text after it.
        m_uiDMGLv.text = m_ZTInGameTxt.GetList(eTXT_InGame.DMG) + " " + m_ZTInGameTxt.GetList(eTXT_InGame.LV)  + ":" + iCurrentLv.ToString();
        m_uiDMGValue.text = m_ZTInGameTxt.GetList(eTXT_InGame.DMG) + ":" +"[ff5500]" +DHGlobal.s_ScriptCSVPool.ZombieInfoTable[iCurrentLv].DmgValue.ToString();
        m_uiDMGCurrentLv.text = iCurrentLv.ToString();
        m_uiDMGNextLv.text = (iCurrentLv + 1).ToString();
        m_uiDMGNeedCoin.text = DHGlobal.s_ScriptCSVPool.ZombieInfoTable[iCurrentLv].iNeedCoin.ToString();

        if (iCurrentLv < 1)
        {
            iCurrentLv = 1;
        }
        // Damage levels stop at 100. From there the warning text replaces the normal hint, but the
        // level labels above are still written.
        if (iCurrentLv >= 100)
        {
            // 여기서 처리해준다.
            m_uiDMGWarnMsg.enabled = true;
            m_uiDMGWarnMsg.text = "FUll Level Up 100 MAX";  
        }

        // The speed level uses its own key and stops at 40.
        iCurrentLv = ObscuredPrefs.GetInt("p_current_lv");
        if (iCurrentLv <= 0)
        {
            iCurrentLv = 1;
        }

        m_uiSPLv.text = m_ZTInGameTxt.GetList(eTXT_InGame.SP) + " " + m_ZTInGameTxt.GetList(eTXT_InGame.LV)  + ":" + iCurrentLv.ToString();
        m_uiSPValue.text = m_ZTInGameTxt.GetList(eTXT_InGame.SP)+  ":+" +"[ff5500]" +DHGlobal.s_ScriptCSVPool.ZombieInfoTable[iCurrentLv].FMovingSpeed.ToString();
        m_uiSPCurrentLv.text = iCurrentLv.ToString();
        m_uiSPNextLv.text = (iCurrentLv + 1).ToString();
        m_uiSPNeedCoin.text = DHGlobal.s_ScriptCSVPool.ZombieInfoTable[iCurrentLv].iNeedCoin.ToString();
        m_uiBombNeecCoin.text = GetBomb_Price.ToString();

        if (iCurrentLv < 1)
        {
            iCurrentLv = 1;
        }
        if (iCurrentLv >= 40)
        {
            // 여기서 처리해준다.
            m_uiSPWarnMsg.enabled = true;
            m_uiSPWarnMsg.text = "FUll Level Up 40 MAX"; 
        }

        // A missing key gives character 0, which sets a multiplier of 1.0 and the "head" sprite.
        // Characters 1 and 2 both give 1.5, and 3 gives 2.0. Any other value shows "head" and
        // leaves g_fDmg as it was.
        int iSelectedChr = TPlayerPrefs.GetInt("SelectedChr",0);

        switch (iSelectedChr)
        {
            case 0:
                SingltonBase<DHGlobal>.Instance.g_fDmg = 1.0f;
                m_Face[0].spriteName = "head";
                m_Face[1].spriteName = "head";
                break;
            case 1:
                SingltonBase<DHGlobal>.Instance.g_fDmg = 1.5f;
                m_Face[0].spriteName = "head_02";
                m_Face[1].spriteName = "head_02";
                break;
            case 2:
                SingltonBase<DHGlobal>.Instance.g_fDmg = 1.5f;
                m_Face[0].spriteName = "head_03";
                m_Face[1].spriteName = "head_03";
                break;
            case 3:
                SingltonBase<DHGlobal>.Instance.g_fDmg = 2.0f;
                m_Face[0].spriteName = "head_04";
                m_Face[1].spriteName = "head_04";
                break;
            default:
                m_Face[0].spriteName = "head";
                m_Face[1].spriteName = "head";
                break;
        }

    }

    /// <summary>
    /// Buys one damage level. The level is floored to 1, and the purchase is refused at 100 or when
    /// coins are short. Otherwise the price from the current level's row is deducted, level + 1 is
    /// stored, and the labels are refreshed from the new row. For example, at level 3 with a row 3
    /// price of 120 and 500 coins, the balance becomes 380, the level becomes 4, and the price
    /// label shows row 4.
    /// </summary>
    void OnZombieDmgLvUp()
    {
        int iCurrentLv = ObscuredPrefs.GetInt("p_current_dmg_lv");
        if (iCurrentLv < 1)
        {
            iCurrentLv = 1;
        }

        // Returns before anything is charged, and no sound is played at the cap.
        if (iCurrentLv >= 100)
        {
            // 여기서 처리해준다.
            m_uiDMGWarnMsg.enabled = true;
            m_uiDMGWarnMsg.text = "FUll Level Up 100 MAX";
            return;
        }

        int iNeedCoin = DHGlobal.s_ScriptCSVPool.ZombieInfoTable[iCurrentLv].iNeedCoin;
        int iMyCoin = ObscuredPrefs.GetInt("MyCoin");

        // A balance equal to the price is enough to buy.
        if (iNeedCoin > iMyCoin)
        {
            m_uiDMGWarnMsg.enabled = true;
            m_uiDMGWarnMsg.text = m_ZTInGameTxt.GetList(eTXT_InGame.YOU_NEED_COIN);
            OnEventSound(gameObject, ESTATE.LOOSE);
            // 코인 모자는것 
            return;
        }

        OnEventSound(gameObject, ESTATE.RATING);

        iMyCoin = iMyCoin - iNeedCoin;
        if (iMyCoin < 0)
        {
            iMyCoin = 0;
        }
        // Coins and level are written to ObscuredPrefs one after the other, each as soon as it is
        // computed.
        ObscuredPrefs.SetInt("MyCoin", iMyCoin);
        m_uiCoin.text = iMyCoin.ToString();


        iCurrentLv = iCurrentLv + 1;
        ObscuredPrefs.SetInt("p_current_dmg_lv", iCurrentLv);

        m_uiDMGCurrentLv.text = iCurrentLv.ToString();
        m_uiDMGNextLv.text =  (iCurrentLv +1).ToString();
        // Reads the row of the new level. Reaching level 100 therefore reads row 100, so the table
        // needs rows up to 100.
        m_uiDMGNeedCoin.text =  DHGlobal.s_ScriptCSVPool.ZombieInfoTable[iCurrentLv].iNeedCoin.ToString();

        m_uiDMGLv.text =  m_ZTInGameTxt.GetList(eTXT_InGame.DMG) + " " + m_ZTInGameTxt.GetList(eTXT_InGame.LV) + ":" + ObscuredPrefs.GetInt("p_current_dmg_lv").ToString();
        m_uiDMGValue.text = m_ZTInGameTxt.GetList(eTXT_InGame.DMG) + "+:[ff5500]" + DHGlobal.s_ScriptCSVPool.ZombieInfoTable[iCurrentLv].DmgValue;

        // Refreshes both upgrade hints against the reduced balance.
        UpdatecheckItem(iMyCoin);
    }

    /// <summary>
    /// Buys one speed level. It works the same way as OnZombieDmgLvUp, but uses the "p_current_lv"
    /// key and a cap of 40, so the table needs a row 40 as well.
    /// </summary>
    void OnZombieLvUp()
    {
        int iCurrentLv = ObscuredPrefs.GetInt("p_current_lv");
        if (iCurrentLv < 1)
        {
            iCurrentLv = 1;
        }
        if (iCurrentLv >= 40)
        {
            // 여기서 처리해준다.
            m_uiSPWarnMsg.enabled = true;
            m_uiSPWarnMsg.text = "FUll Level Up 40 MAX";
            return;
        }

        int iNeedCoin = DHGlobal.s_ScriptCSVPool.ZombieInfoTable[iCurrentLv].iNeedCoin;
        int iMyCoin = ObscuredPrefs.GetInt("MyCoin");

        if (iNeedCoin > iMyCoin)
        {
            m_uiSPWarnMsg.enabled = true;
            m_uiSPWarnMsg.text = m_ZTInGameTxt.GetList(eTXT_InGame.YOU_NEED_COIN);
            OnEventSound(gameObject, ESTATE.LOOSE);
            // 코인 모자는것 
            return;
        }

        OnEventSound(gameObject, ESTATE.RATING);

        iMyCoin = iMyCoin - iNeedCoin;
        if (iMyCoin < 0)
        {
            iMyCoin = 0;
        }
        ObscuredPrefs.SetInt("MyCoin", iMyCoin);
        m_uiCoin.text = iMyCoin.ToString();


        iCurrentLv = iCurrentLv + 1;
        ObscuredPrefs.SetInt("p_current_lv", iCurrentLv);


        m_uiSPCurrentLv.text = iCurrentLv.ToString();
        m_uiSPNextLv.text = (iCurrentLv + 1).ToString();
        m_uiSPNeedCoin.text = DHGlobal.s_ScriptCSVPool.ZombieInfoTable[iCurrentLv].iNeedCoin.ToString();

        m_uiSPLv.text = m_ZTInGameTxt.GetList(eTXT_InGame.SP) + " " + m_ZTInGameTxt.GetList(eTXT_InGame.LV) + ":" + ObscuredPrefs.GetInt("p_current_lv").ToString();
        // Shows speed as a percentage over a base of 50: (FMovingSpeed - 50) / 50 * 100. A table
        // value of 60 shows "20%", and 50 shows "0%".
        m_uiSPValue.text = m_ZTInGameTxt.GetList(eTXT_InGame.SP) + ":+" + "[ff5500]" + ((DHGlobal.s_ScriptCSVPool.ZombieInfoTable[iCurrentLv].FMovingSpeed- 50.0f )/50.0f * 100.0f ) + "%";
        UpdatecheckItem(iMyCoin);
    }

    /// <summary>
    /// Sells bombs only when none are left. With at least 500 coins it deducts 500 and sets the
    /// count to exactly 3, replacing the old count rather than adding to it. If bombs remain, it
    /// plays a button sound and charges nothing.
    /// </summary>
    void OnBuyCoinBomb()
    {
        int iBombCount = TPlayerPrefs.GetInt("BombItem", 0);

        if (iBombCount <= 0)
        {
            int iCoin = ObscuredPrefs.GetInt("MyCoin");
            Debug.Log("iCoin>>>>" + iCoin);
            if (iCoin < GetBomb_Price)
            {
                m_uiBombWarning.enabled = true;
                OnEventSound(gameObject, ESTATE.LOOSE);
                return;
            }
            iCoin = iCoin - GetBomb_Price;
            ObscuredPrefs.SetInt("MyCoin", iCoin);

            // The bomb count is kept in TPlayerPrefs, while the coin balance is kept in
            // ObscuredPrefs.
            TPlayerPrefs.SetInt("BombItem", 3);
            m_uiBombCount.gameObject.SetActive(true);
            m_uiBombCount.text = "X " + 3;
            m_uiCoin.text= ObscuredPrefs.GetInt("MyCoin").ToString();
            OnEventSound(gameObject, ESTATE.RATING);
        }
        else
        {
            OnEventSound(gameObject, ESTATE.BUTTON);
        }
    }

    /// <summary>
    /// Instantiates a copy of the pooled SELECTED_PLAYER object, turned 180 degrees about Y, and
    /// keeps it in m_PlayerClone under m_objOffset.
    /// </summary>
    void CreateNextPlayer()
    {
        m_PlayerClone = (GameObject)Instantiate(g_GameManager.m_PoolManager.GetObjectList(ESTATE.SELECTED_PLAYER), Vector3.zero, Quaternion.Euler(0, 180, 0));
        m_PlayerClone.SetActive(true);
        // Setting transform.parent keeps the world transform, so local scale and position are
        // reset afterwards to put the clone at the offset's origin.
        m_PlayerClone.transform.parent = m_objOffset.transform;
        m_PlayerClone.transform.localScale = new Vector3(1, 1, 1);
        m_PlayerClone.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Besides its listener registration, it is called from OnGameReady's polling loop. Either path
    /// ends that loop.
    /// </summary>
    private void OnGameStart()
    {
        m_gameStart = true;
        m_objGameTutotial.SetActive(false);
    }

    /// <summary>
    /// Stages above 5 hide m_objGameTutotial and start at once. Lower stages, including an unset
    /// "CurrentStage" that reads as 0, show it and wait for a press. Both paths wait for the end of
    /// a frame, post MAKE_BRICK and activate the player clone.
    /// </summary>
    IEnumerator OnGameReady()
    {
        m_PlayerClone.SetActive(false);
        int Stage = TPlayerPrefs.GetInt("CurrentStage");
        if (Stage > 5)
        {
            m_objGameTutotial.SetActive(false);

            yield return new WaitForEndOfFrame();

            DHNotificationCenter.instance.PostNotification("OnBrickState", ESTATE.MAKE_BRICK);

            m_uiStage.text = "STAGE  " + Stage.ToString();

            m_uiCoin.text = ObscuredPrefs.GetInt("MyCoin").ToString();

            m_PlayerClone.SetActive(true);
            yield return new WaitForSeconds(1.0f);

            m_PlayerClone.SetActive(true);
        }
        else
        {
            m_uiStage.text = "STAGE  " + Stage.ToString();

            m_uiCoin.text = ObscuredPrefs.GetInt("MyCoin").ToString();
            m_objGameTutotial.SetActive(true);

            while (m_gameStart == false)
            {
                // By default Unity reports the first touch as mouse button 0, so a tap also ends
                // the wait.
                if (Input.GetMouseButtonDown(0))
                {
                    OnGameStart();
                }
                // The pause flag is not checked while waiting.
                yield return new WaitForFixedUpdate();
            }
            m_objGameTutotial.SetActive(false);

            yield return new WaitForEndOfFrame();

            DHNotificationCenter.instance.PostNotification("OnBrickState", ESTATE.MAKE_BRICK);
            m_PlayerClone.SetActive(true);
            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Resets everything that belongs to one run: a random background, two lives, no coins
    /// collected, cleared pause, death and result flags, hidden panels and a fresh player clone. It
    /// also measures the screen for touch columns.
    /// </summary>
    void Initilize()
    {
        // Must come first, because later lines in this method and UpdateCondition call GetList on
        // it.
        m_ZTInGameTxt = this.GetComponent<ZTInGameTxt>();
        SingltonBase<DHGlobal>.Instance.m_bResultClearStatge = false;
        // The int overload of Random.Range excludes its upper bound, so the suffix is 0, 1 or 2.
        m_uiTextrue.mainTexture = Resources.Load("Textures/back_" + Random.Range(0, 3)) as Texture;
        for (int i = 0; i < 2; i++)
        {
            m_sprLife[i].enabled = true; 
        }
        iTapCount = 0;

        m_uiLifeCount.enabled = true; 
        m_uiTotalTapCount.text = "Tap Count:" + iTapCount;
        int iBombCount = TPlayerPrefs.GetInt("BombItem", 0);
        if (iBombCount > 0)
        {
            m_uiBombCount.gameObject.SetActive(true); 
        }
        else
        {
            m_uiBombCount.gameObject.SetActive(false); 
        }
        m_uiUpGradeMsg.text = m_ZTInGameTxt.GetList(eTXT_InGame.YOU_NEED_LV_UP);
        // The "Life" pref is reset to 2 on every run, matching the two icons enabled above.
        TPlayerPrefs.SetInt("Life",2);
        m_uiLifeCount.text = "X " + 2;

        // Counts coins picked up in this run. IEStageClear compares it with "TotalStageMaxCoin" to
        // rate the stage.
        SingltonBase<DHGlobal>.Instance.iCoinCount = 0;
        SingltonBase<DHGlobal>.Instance.m_bPause = false;
        SingltonBase<DHGlobal>.Instance.g_bPlaydie = false;
        m_gameStart = false;
        m_bGameFaile = false;
        m_objPopUp_Pause.SetActive(false);
        m_objWindLeft.SetActive(false);
        m_objWindRight.SetActive(false);

        m_objHandClick_Dmg.SetActive(false);
        m_objHandClick_Sp.SetActive(false);

        m_objYouNeedUpGrade.SetActive(false);
        m_uiTexture.gameObject.SetActive(false);
        SingltonBase<DHGlobal>.Instance.m_bTutorial = false;
        CreateNextPlayer();
        GetScreenSize();
    }

    /// <summary>
    /// Each call creates a new "MemoryPoolManager" object, adds a PoolManager and parents it under
    /// this transform, so it is destroyed together with this object. ResourceLoad then fills the
    /// pool.
    /// </summary>
    void SetMemoryPool()
    {
        GameObject go = new GameObject("MemoryPoolManager");
        if (go.GetComponent(name) as PoolManager == null)
        {
            m_PoolManager = go.AddComponent<PoolManager>();
            m_PoolManager.transform.parent = this.transform;
        }
        m_PoolManager.ResourceLoad();
    }

    /// <summary>
    /// Reuses a "SoundPoolManager" object found by name, or creates one. Either way it subscribes
    /// the manager's handler and sends CHANGE_BGM at once, so a sound request can be made right
    /// after this returns. The flag set at the start marks the in-game scene on the shared
    /// singleton.
    /// </summary>
    void SetSoundPool()
    {
        SingltonBase<DHGlobal>.Instance.m_bInGameScene = true; 
        GameObject gochk = GameObject.Find("SoundPoolManager");
        if (gochk == null)
        {
            GameObject go = new GameObject("SoundPoolManager");
            if (go.GetComponent(name) as SoundManager == null)
            {

                m_SoundManager = go.AddComponent<SoundManager>();

                OnEventSound += g_GameManager.m_SoundManager.OnEventSound;
                OnEventSound(gameObject, ESTATE.CHANGE_BGM);
            }
        }
        else
        {
            m_SoundManager = gochk.GetComponent<SoundManager>();

            OnEventSound += g_GameManager.m_SoundManager.OnEventSound;
            OnEventSound(gameObject, ESTATE.CHANGE_BGM);
        }
    }

    /// <summary>
    /// Update splits the screen width into four columns at multiples of this value.
    /// </summary>
    void GetScreenSize()
    {
        iDivElement_Size = Screen.width * 0.25f;
    }

    /// <summary>
    /// Ignores touches while paused. For each touch that begins, it reads NGUI's last touch
    /// position, skips the top 100 pixels, counts the tap and maps x to one of four columns.
    /// Unity's screen y grows upward, so on a 1920 pixel high screen any y above 1820 is skipped.
    /// </summary>
    void Update()
    {
        int touchCount = Input.touchCount;

        if (touchCount > 0)
        {
            if (SingltonBase<DHGlobal>.Instance.m_bPause)
            {
                return;
            }
            for (int i = 0; i < touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);

                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        {
                            Vector2 vec = UICamera.lastTouchPosition;
                            if (Screen.height - 100 < vec.y)
                            {
                                // Returns from Update rather than continuing the loop, so other
                                // touches in the same frame are not handled either.
                                return;
                            }
                            else
                            {
                                iTapCount = iTapCount + 1;
                                m_uiTotalTapCount.text = "Tap Count:" + iTapCount;
                            }


                            // Columns are half-open, [0, w) then [w, 2w) and so on. Any x outside
                            // the first three, including negative values, falls to column 3.
                            if (0.0f <= vec.x && vec.x < iDivElement_Size)
                            {
                                OnTouchArea(0);
                            }
                            else if (iDivElement_Size <= vec.x && vec.x < iDivElement_Size * 2)
                            {
                                OnTouchArea(1);

                            }
                            else if (iDivElement_Size * 2 <= vec.x && vec.x < iDivElement_Size * 3)
                            {
                                OnTouchArea(2);

                            }
                            else
                            {
                                OnTouchArea(3);

                            }
                            break;
                        }
                }
            }
        }
    }

    /// <summary>
    /// Both the deadline and WaitForSeconds use scaled time. While Time.timeScale is 0 the loop
    /// stalls and its 12 s window stretches.
    /// </summary>
    IEnumerator IECloseBannerCheck()
    {
        float fTime = Time.time + 12.0f;
        while ((fTime - Time.time) > 0)
        {
            SingltonBase<DHGlobal>.Instance.OnHideRevmoBanner();
            yield return new WaitForSeconds(1.5f);
        }
    }

    /// <summary>
    /// The button sound plays even when the pause is refused. The pause is refused after death or
    /// when already paused. Otherwise time is frozen, GAME_PAUSE is posted, music stops if enabled,
    /// and the pause button is swapped for the popup.
    /// </summary>
    private void OnPause()
    {
        OnEventSound(gameObject, ESTATE.BUTTON);
        if (SingltonBase<DHGlobal>.Instance.g_bPlaydie)
        {
            return;
        }
        if (SingltonBase<DHGlobal>.Instance.m_bPause == true)
        {
            return;
        }
        SingltonBase<DHGlobal>.Instance.m_bPause = true;
        Time.timeScale = 0.0f;
        DHNotificationCenter.instance.PostNotification("OnGamePlayState", ESTATE.GAME_PAUSE);

        if (TPlayerPrefs.GetBool("BGM", false) == true)
        {
            g_GameManager.m_SoundManager.BGMSoundStop();
        }
        // 퍼즈 버튼 없애기
        m_objPauseBtn.SetActive(false);

        m_objPopUp_Pause.SetActive(true);
    }

    /// <summary>
    /// Clears the pause flag. Time stays frozen on stage 1 while the tutorial flag is set, because
    /// TUTORIAL_START froze it and only TUTORIAL_FINISH restores it. GAME_PAUSE_CANCEL is posted
    /// after the UI has been restored.
    /// </summary>
    private void backToGame()
    {
        OnEventSound(gameObject, ESTATE.BUTTON);
        SingltonBase<DHGlobal>.Instance.m_bPause = false;
        if (SingltonBase<DHGlobal>.Instance.m_bTutorial && (TPlayerPrefs.GetInt("CurrentStage") == 1))
        {
            Time.timeScale = 0.0f; 
        }
        else
        {
            Time.timeScale = 1.0f;
        }
        m_objPauseBtn.SetActive(true);

        m_objPopUp_Pause.SetActive(false);

        if (TPlayerPrefs.GetBool("BGM", false) == true)
        {
            g_GameManager.m_SoundManager.BGMSoundPlay();
        }

        DHNotificationCenter.instance.PostNotification("OnGamePlayState", ESTATE.GAME_PAUSE_CANCEL);
    }

    /// <summary>
    /// Time scale is restored and prefs are saved before the scene load, so the next scene does not
    /// start frozen. The banner call after LoadLevel still runs before this method returns.
    /// </summary>
    private void Ok_ExitGame()
    {
        OnEventSound(gameObject, ESTATE.BUTTON);
        Time.timeScale = 1.0f;

        TPlayerPrefs.Save();
        Application.LoadLevel("StageListScene");
        SingltonBase<DHGlobal>.Instance.OnShowRevmoBanner();
    }

    void OnTouchArea(int pos_num)
    {
    }

    IEnumerator IEPlayerMove(int InPos)
    {
        yield return new WaitForEndOfFrame();
        Vector3 m_vecTemp = Vector3.zero;
        float ft = 0;

        switch (InPos)
        {
            case 0:
                m_vecTemp = new Vector3(m_tranPos[0].localPosition.x, -679.09f, -1);
                break;
            case 1:
                m_vecTemp = new Vector3(m_tranPos[1].localPosition.x, -679.09f, -1);
                break;
            case 2:
                m_vecTemp = new Vector3(m_tranPos[2].localPosition.x, -679.09f, -1);
                break;
            case 3:
                m_vecTemp = new Vector3(m_tranPos[3].localPosition.x, -679.09f, -1);
                break;
        }

        m_MoveWorking = true;
    }

    /// <summary>
    /// Shows both wind objects for half a second of scaled time.
    /// </summary>
    IEnumerator OnMotionBlur()
    {
        m_objWindLeft.SetActive(true);
        m_objWindRight.SetActive(true);

        yield return new WaitForSeconds(0.5f);
        m_objWindLeft.SetActive(false);
        m_objWindRight.SetActive(false);

    }

    /// <summary>
    /// The bomb sound plays whether or not a bomb is left. Using one lowers the stored count,
    /// clears the board through the CLEAR_ALL_BY_BOMB case, and hides the counter when it reaches
    /// 0.
    /// </summary>
    void OnBomb()
    {
        OnEventSound(gameObject, ESTATE.ROCK_CRASH_BOMB);
        int iCount = TPlayerPrefs.GetInt("BombItem", 0);

        if (iCount > 0)
        {
            iCount--;
            TPlayerPrefs.SetInt("BombItem", iCount);
            m_uiBombCount.text = "X " + iCount;
            OnGamePlayState(ESTATE.CLEAR_ALL_BY_BOMB);

            if (iCount <= 0)
            {
                m_uiBombCount.gameObject.SetActive(false);
            }
        }
        else
        {
            m_uiBombCount.gameObject.SetActive(false);

        }
    }

    /// <summary>
    /// Central handler for ESTATE values, both posted from elsewhere and called directly by OnBomb
    /// and PlayerDie. Values that no case matches are ignored. The coin cases write the balance to
    /// prefs and then refresh the label, hints and progress bar.
    /// </summary>
    void OnGamePlayState(object InObj)
    {
        int iMyCoin = 0;
        // InObj arrives boxed. Unboxing to ESTATE accepts a boxed ESTATE or int; any other type
        // throws InvalidCastException.
        ESTATE eType = (ESTATE)InObj;
        switch (eType)
        {
            case ESTATE.BOMB_EXPLODE:
                {
                    // With a g_fDataLength of 101 and a current point of 50, the bar shows 50 /
                    // 100 = 0.5, and the last point fills it. With a length of 1, the float
                    // division yields infinity or NaN rather than throwing.
                    m_Progressbar.value = (SingltonBase<DHGlobal>.Instance.g_fCurrentDataPoint / (SingltonBase<DHGlobal>.Instance.g_fDataLength-1.0f));
                    OnEventSound(gameObject, ESTATE.BOMB_EXPLODE);
                    break;
                }
            // One coin is added to both the stored balance and this run's count.
            case ESTATE.GET_COIN:
                {
                    OnEventSound(gameObject, ESTATE.COIN);
                    iMyCoin = ObscuredPrefs.GetInt("MyCoin");
                    iMyCoin = iMyCoin + 1;

                    SingltonBase<DHGlobal>.Instance.iCoinCount++;

                    ObscuredPrefs.SetInt("MyCoin", iMyCoin);
                    
                    UpdatecheckItem(iMyCoin);

                    m_uiCoin.text = ObscuredPrefs.GetInt("MyCoin").ToString();
                    m_Progressbar.value = (SingltonBase<DHGlobal>.Instance.g_fCurrentDataPoint / (SingltonBase<DHGlobal>.Instance.g_fDataLength - 1.0f));
                    break;
                }
            case ESTATE.COIN:
                {
                    OnEventSound(gameObject, ESTATE.COIN);
                    m_Progressbar.value = (SingltonBase<DHGlobal>.Instance.g_fCurrentDataPoint / (SingltonBase<DHGlobal>.Instance.g_fDataLength - 1.0f));
                    break;
                }
            // Ignored once PlayerDie has set m_bGameFaile. Otherwise IEStageClear rates the stage
            // and opens the next one.
            case ESTATE.STAGE_SUCCESS_CLEAR: // 다음레벨....
                {
                    TPlayerPrefs.SetInt("nCountAdsCoin", 0);
                    // 광고를 보고 난된 후 두번 들어오넌것을 막는다. 
                    if (m_bGameFaile == true )
                    {
                        Debug.Log("두번 들어오는 것 막아준다.");
                        return;
                    }
                   
                    StartCoroutine("IEStageClear");
                    break;
                }
            case ESTATE.UPGRADE_CHECK :
                {
                    iMyCoin = ObscuredPrefs.GetInt("MyCoin");

                    int iCurrentLv = ObscuredPrefs.GetInt("p_current_dmg_lv");
                    // Levels are used as stored here, without the floor to 1 used elsewhere, so an
                    // unset level (0) indexes row 0. A level at its cap gets no hint.
                    if (iCurrentLv < 100 && iMyCoin >= DHGlobal.s_ScriptCSVPool.ZombieInfoTable[iCurrentLv].iNeedCoin)
                    {
                        // When both levels are affordable, the message is set twice and the win
                        // sound plays twice.
                        m_sprArrow.enabled = true;
                        m_uiUpGradeMsg.text     = m_ZTInGameTxt.GetList(eTXT_InGame.YOU_NEED_LV_UP);

                        m_objYouNeedUpGrade.SetActive(true);
                        OnEventSound(gameObject, ESTATE.WIN_SOUND);
                    }

                    iCurrentLv = ObscuredPrefs.GetInt("p_current_lv");
                    if (iCurrentLv < 40 && iMyCoin >= DHGlobal.s_ScriptCSVPool.ZombieInfoTable[iCurrentLv].iNeedCoin)
                    {
                        m_sprArrow.enabled = true;
                        m_uiUpGradeMsg.text = m_ZTInGameTxt.GetList(eTXT_InGame.YOU_NEED_LV_UP);

                        m_objYouNeedUpGrade.SetActive(true);
                        OnEventSound(gameObject, ESTATE.WIN_SOUND);
                    }
                    break;
                }
            // Starts PlayerDie directly, whatever the life count. It is ignored after death or
            // after a stage clear.
            case ESTATE.HIT_PLAYER: // 하나의 목숨 줄어든다. 
                {
                    TPlayerPrefs.SetInt("nCountAdsCoin", 0);
                    // 광고를 보고 난된 후 두번 들어오넌것을 막는다. 
                    if (m_bGameFaile == true || SingltonBase<DHGlobal>.Instance.m_bResultClearStatge == true)
                    {
                        Debug.Log("두번 들어오는 것 막아준다.");
                        return;      
                    }
                    StartCoroutine("PlayerDie");
                    break;
                }
            // from Bomb
            case ESTATE.CLEAR_ALL_BY_BOMB:
                {
                    // Forwarded to the brick handlers. OnBomb and PlayerDie both reach this case.
                    DHNotificationCenter.instance.PostNotification("OnBrickState", ESTATE.CLEAR_ALL_BY_BOMB);
                    break;
                }
            case ESTATE.LIFE_MINUS:
            case ESTATE.LIFE_MINUS_BY_BOMB:
                {
                    // Both values share one coroutine, and the value passed in decides the
                    // follow-up bomb sound.
                    StartCoroutine("IEHitPlayer", eType);
                    break;
                }

            // 임팩트 사운드 
            case ESTATE.IMPACT:
                {
                    OnEventSound(gameObject, ESTATE.IMPACT);
                    break;
                }
            // The three bonus cases differ only in the amount, 200, 100 or 50, added to both the
            // stored balance and iCoinCount.
            case ESTATE.COIN_BONUS_200:
                {
                    OnEventSound(gameObject, ESTATE.COIN);
                    iMyCoin = ObscuredPrefs.GetInt("MyCoin");
                    iMyCoin = iMyCoin +200;

                    SingltonBase<DHGlobal>.Instance.iCoinCount +=200;

                    ObscuredPrefs.SetInt("MyCoin", iMyCoin);
                    UpdatecheckItem(iMyCoin);

                    m_uiCoin.text = ObscuredPrefs.GetInt("MyCoin").ToString();
                    m_Progressbar.value = (SingltonBase<DHGlobal>.Instance.g_fCurrentDataPoint / (SingltonBase<DHGlobal>.Instance.g_fDataLength - 1.0f));
                    break;
                }
            case ESTATE.COIN_CONUS_100:
                {
                    OnEventSound(gameObject, ESTATE.COIN);
                    iMyCoin = ObscuredPrefs.GetInt("MyCoin");
                    iMyCoin = iMyCoin + 100;

                    SingltonBase<DHGlobal>.Instance.iCoinCount += 100;

                    ObscuredPrefs.SetInt("MyCoin", iMyCoin);
                    UpdatecheckItem(iMyCoin);

                    m_uiCoin.text = ObscuredPrefs.GetInt("MyCoin").ToString();
                    m_Progressbar.value = (SingltonBase<DHGlobal>.Instance.g_fCurrentDataPoint / (SingltonBase<DHGlobal>.Instance.g_fDataLength - 1.0f));
                    break;
                }
            case ESTATE.COIN_BONUS_50:
                {
                    OnEventSound(gameObject, ESTATE.COIN);
                    iMyCoin = ObscuredPrefs.GetInt("MyCoin");
                    iMyCoin = iMyCoin + 50;

                    SingltonBase<DHGlobal>.Instance.iCoinCount += 50;

                    ObscuredPrefs.SetInt("MyCoin", iMyCoin);
                    m_uiCoin.text = ObscuredPrefs.GetInt("MyCoin").ToString();
                    m_Progressbar.value = (SingltonBase<DHGlobal>.Instance.g_fCurrentDataPoint / (SingltonBase<DHGlobal>.Instance.g_fDataLength - 1.0f));
                    UpdatecheckItem(iMyCoin);
                    break;
                }
            case ESTATE.LIFE_1:
                {
                   
                        // No upper limit is applied. At Life 2 a pickup stores 3, the label shows
                        // "X 3" and both icons stay on, since the icons can show at most two
                        // lives.
                        int iLife = TPlayerPrefs.GetInt("Life");
                        iLife = iLife +1;
                        TPlayerPrefs.SetInt("Life", iLife);

                        m_uiLifeCount.text = "X " + iLife;
                        OnEventSound(gameObject, ESTATE.RATING);
                        m_fxStar.SetActive(true);

                        if (iLife >= 2)
                        {
                            m_uiLifeCount.enabled = true; 
                            m_sprLife[0].enabled = true; 
                            m_sprLife[1].enabled = true; 
                        }
                        else if (iLife >= 1)
                        {
                            m_uiLifeCount.enabled = true;
                            m_sprLife[0].enabled = true;
                            m_sprLife[1].enabled = false;
                        }
                        else
                        {
                            m_sprLife[0].enabled = false;
                            m_sprLife[1].enabled = false;
                            m_uiLifeCount.enabled = false;
                        }
                        m_fxStar.SetActive(true);
                        break;
                }
            case ESTATE.TUTORIAL_START:
                {
                    // Freezes time until TUTORIAL_FINISH, and backToGame keeps it frozen on stage
                    // 1 while the tutorial flag is set.
                    Time.timeScale = 0.0f;
                    SingltonBase<DHGlobal>.Instance.m_bTutorial = true;
                    m_sprArrow.enabled = false;
                    m_uiUpGradeMsg.text = m_ZTInGameTxt.GetList(eTXT_InGame.TUTORIAL_MSG1);
                    m_objYouNeedUpGrade.SetActive(true);
                    break;
                }
            case ESTATE.TUTORIAL_FINISH:
                {
                    Time.timeScale = 1.0f;
                    SingltonBase<DHGlobal>.Instance.m_bTutorial = false;
                    m_objYouNeedUpGrade.SetActive(false);
                    OnEventSound(gameObject, ESTATE.SND_GOGOGO);
                    break;
                }
            case ESTATE.PLAYER_HITED_BY_SKULLX:
                {
                    Debug.Log("===================================");
                    // The decrement here is only a test and is not stored. IEHitPlayer does the
                    // stored decrement. With Life at 0 the test gives -1, so the death animation
                    // plays and IEHitPlayer then stores -1.
                    int iLife = TPlayerPrefs.GetInt("Life");
                    iLife = iLife - 1;
                    if (iLife < 0)
                    {
                        m_PlayerGround.GetComponent<ZTGround>().PlayerDieAnimation(); 
                    }
                    StartCoroutine("IEHitPlayer", ESTATE.EXPLODE_SKULL);
                    break;
                }
        }
    }

    /// <summary>
    /// For each upgrade, shows the hand hint when the balance covers the current level's price and
    /// the level is below its cap. Otherwise it shows the coin warning. Levels are floored to 1
    /// before the table lookup, as in the purchase methods.
    /// </summary>
    void UpdatecheckItem(int InIMyCoin)
    {
        int iCurrentLv = ObscuredPrefs.GetInt("p_current_dmg_lv");
        if (iCurrentLv <= 0)
        {
            iCurrentLv = 1;
        }
        int iNeedCoin = DHGlobal.s_ScriptCSVPool.ZombieInfoTable[iCurrentLv].iNeedCoin;
        if (iNeedCoin > InIMyCoin)
        {
            m_objHandClick_Dmg.SetActive(false);
            m_uiDMGWarnMsg.enabled = true;
            m_uiDMGWarnMsg.text = m_ZTInGameTxt.GetList(eTXT_InGame.YOU_NEED_COIN);
        }
        else
        {
            // The damage hint stays off from level 99 upward, even when that level is affordable.
            if (iCurrentLv < 99)
            {
                m_objHandClick_Dmg.SetActive(true);
            }
            else
            {
                m_objHandClick_Dmg.SetActive(false);
            }
            m_uiDMGWarnMsg.enabled = false;
        }

        iCurrentLv = ObscuredPrefs.GetInt("p_current_lv");
        if (iCurrentLv <= 0)
        {
            iCurrentLv = 1;
        }
        iNeedCoin = DHGlobal.s_ScriptCSVPool.ZombieInfoTable[iCurrentLv].iNeedCoin;
        if (iNeedCoin > InIMyCoin)
        {
            m_uiSPWarnMsg.enabled = true;
            m_uiSPWarnMsg.text = m_ZTInGameTxt.GetList(eTXT_InGame.YOU_NEED_COIN);
            m_objHandClick_Sp.SetActive(false);
        }
        else
        {
            // Speed stops at 40: there the hint stays off and the MAX warning stays on.
            if (iCurrentLv < 40)
            {
                m_objHandClick_Sp.SetActive(true);
            }
            else
            {
                m_objHandClick_Sp.SetActive(false);
            }
            m_uiSPWarnMsg.enabled = iCurrentLv >= 40;
        }
    }

    /// <summary>
    /// Fades the overlay's alpha from 1 to 0 over about one second of accumulated deltaTime;
    /// Mathf.Lerp clamps t, so alpha stops at 0. It then resets alpha to 1 and hides the overlay,
    /// so the next hit starts fully opaque.
    /// </summary>
    IEnumerator IEWarnTexture()
    {
        float fTime = Time.time + 1.0f;
        float ftd = 0;
        m_uiTexture.gameObject.SetActive(true);
        m_uiTexture.color = new Color(1f, 1f, 1f, 1);

        while ((fTime - Time.time) > 0)
        {
            float startF    = 1;
            float endF      = 0;
            float t     = ftd += Time.deltaTime;
            float fAlpha = Mathf.Lerp(startF, endF, t);
            m_uiTexture.color = new Color(1f, 1f, 1f, fAlpha);
            yield return new WaitForEndOfFrame();
        }
        m_uiTexture.color = new Color(1f, 1f, 1f, 1);
        m_uiTexture.gameObject.SetActive(false);
    }


    /// <summary>
    /// Sets the pause and result flags first, so touches, Escape and later HIT_PLAYER values are
    /// ignored during the clear sequence. The achievement IDs are cumulative: stage 10 and above
    /// unlocks the first, and each further 10 stages adds the next one, up to five at stage 50.
    /// </summary>
    IEnumerator IEStageClear()
    {
        SingltonBase<DHGlobal>.Instance.m_bPause = true;
        SingltonBase<DHGlobal>.Instance.m_bResultClearStatge = true;
        int currentStageNumber =TPlayerPrefs.GetInt("CurrentStage");
        if (currentStageNumber >= 50)
        {
            // 50 피버 업적 모드 
            SingltonBase<DHGlobal>.Instance.UnlockAchievement("ACHIEVEMENT_ID_1");
            SingltonBase<DHGlobal>.Instance.UnlockAchievement("ACHIEVEMENT_ID_2");
            SingltonBase<DHGlobal>.Instance.UnlockAchievement("ACHIEVEMENT_ID_3");
            SingltonBase<DHGlobal>.Instance.UnlockAchievement("ACHIEVEMENT_ID_4");
            SingltonBase<DHGlobal>.Instance.UnlockAchievement("ACHIEVEMENT_ID_5");
        }
        else if (currentStageNumber >= 40)
        {
            SingltonBase<DHGlobal>.Instance.UnlockAchievement("ACHIEVEMENT_ID_1");
            SingltonBase<DHGlobal>.Instance.UnlockAchievement("ACHIEVEMENT_ID_2");
            SingltonBase<DHGlobal>.Instance.UnlockAchievement("ACHIEVEMENT_ID_3");
            SingltonBase<DHGlobal>.Instance.UnlockAchievement("ACHIEVEMENT_ID_4");
        }
        else if (currentStageNumber >= 30)
        {
            SingltonBase<DHGlobal>.Instance.UnlockAchievement("ACHIEVEMENT_ID_1");
            SingltonBase<DHGlobal>.Instance.UnlockAchievement("ACHIEVEMENT_ID_2");
            SingltonBase<DHGlobal>.Instance.UnlockAchievement("ACHIEVEMENT_ID_3");
        }
        else if (currentStageNumber >= 20)
        {
            SingltonBase<DHGlobal>.Instance.UnlockAchievement("ACHIEVEMENT_ID_1");
            SingltonBase<DHGlobal>.Instance.UnlockAchievement("ACHIEVEMENT_ID_2");
        }
        else if (currentStageNumber >= 10)
        {
            SingltonBase<DHGlobal>.Instance.UnlockAchievement("ACHIEVEMENT_ID_1");
        }


        // The next stage number, used below to open that stage.
        int INextStage =currentStageNumber+1;
        int Star = 1; 
        int nTotalPoint = 0;

        int DieCount = TPlayerPrefs.GetInt("DieCount");


        if (DieCount < 6)
        {
            Star = 1;
        }
        // 1-2 회 
        else if (DieCount > 0 && DieCount < 3)
        {
            Star = 2;
        }

        else if (DieCount <= 0)
        {
            Star = 3;

        }
        else
        {
            Star = 2;
        }

        int CurrentStageCoin = TPlayerPrefs.GetInt("TotalStageMaxCoin");

        // Integer halving sets the thresholds. For 100 max coins, half is 50 and quarter is 25, so
        // more than 75 coins rates 3, more than 50 rates 2, and anything else rates 1. For 7 max
        // coins, half is 3 and quarter is 1, so more than 6 rates 3 and more than 4 rates 2.
        int CurrentStageHalfCoin = CurrentStageCoin / 2;
        int CurrentStageQuarterCoin = CurrentStageHalfCoin / 2;

        if (SingltonBase<DHGlobal>.Instance.iCoinCount > CurrentStageCoin - CurrentStageQuarterCoin)
        {
            TPlayerPrefs.SetInt("ClearStage_" + currentStageNumber, 3);
        }
        else if (SingltonBase<DHGlobal>.Instance.iCoinCount > CurrentStageCoin - CurrentStageHalfCoin)
        {
            // The two-star branch never lowers a stored rating (4 is open, not rated). The
            // three-star and one-star branches overwrite whatever was stored.
            int currentRating = TPlayerPrefs.GetInt("ClearStage_" + currentStageNumber);
            if (currentRating < 2 || currentRating == 4)
            {
                TPlayerPrefs.SetInt("ClearStage_" + currentStageNumber, 2);
            }
        }
        else
        {
            TPlayerPrefs.SetInt("ClearStage_" + currentStageNumber, 1);
        }

        // A locked next stage is opened as 4, a value outside the 1 to 3 ratings written above; a
        // stage already opened or rated keeps its value.
        if (TPlayerPrefs.GetInt("ClearStage_" + INextStage) == 0)
            TPlayerPrefs.SetInt("ClearStage_" + INextStage, 4);


      
        // The ratings are saved before the sound and zoom sequence, which contains several waits.
        TPlayerPrefs.Save();

        OnEventSound(gameObject, ESTATE.WIN_VOICE);
        yield return new WaitForSeconds(0.25f);

        OnEventSound(gameObject, ESTATE.WIN_SOUND);
        float fTime = Time.time + 1.0f;
        float fScale = 0;
        float ft = 0;
        // m_sprLine needs at least three entries.
        for (int i = 0; i < 3; i ++ )
        {
            m_sprLine[i].enabled = false;
        }
        // Zooms m_objOffset from scale 20 to 50 over about one second. The deadline is the same
        // Time.time window, and the lerp clamps at 50.
        while ((fTime - Time.time) > 0)
        {
            float startF = 20;
            float endF = 50;
            float t = ft += Time.deltaTime;
            fScale = Mathf.Lerp(startF, endF, t);
            m_objOffset.transform.localScale = new Vector3(fScale, fScale, 1);
            yield return new WaitForEndOfFrame();
        }
        m_objYouNeedUpGrade.SetActive(false);
        yield return new WaitForEndOfFrame();

        // Runs one frame end after the upgrade panel is hidden, after that frame has rendered.
        GetComponent<Share>().ScreenShot();

        OnEventSound(gameObject, ESTATE.CAMERA);
        yield return new WaitForSeconds(0.25f);
        GetComponent<Share>().OnShowSharePopUp();
        yield return new WaitForSeconds(0.75f);
    }

    /// <summary>
    /// Reads Life, lowers it by one, starts the warning fade and picks the voice by cause. With 1
    /// or more lives left only the first icon shows, even if several remain. At 0 everything is
    /// hidden and the count is stored. Reaching 0 here does not end the run, because only the
    /// HIT_PLAYER case starts PlayerDie in this class.
    /// </summary>
    IEnumerator IEHitPlayer(ESTATE InEstate)
    {
        int nCount = TPlayerPrefs.GetInt("Life");
        nCount--;

        StartCoroutine("IEWarnTexture");

        if (InEstate == ESTATE.EXPLODE_SKULL)
        {
            OnEventSound(gameObject, ESTATE.EXPLODE_SKULL);
        }
        else
        {
            OnEventSound(gameObject, ESTATE.LOOSE_SHOUT);
        }
       
        m_uiLifeCount.text = "X " + nCount;
        if (nCount >= 1)
        {
            m_uiLifeCount.enabled = true; 
            m_sprLife[0].enabled = true; 
            m_sprLife[1].enabled = false; 
        }
        else
        {
            m_uiLifeCount.enabled = false; 
            m_sprLife[0].enabled = false; 
            m_sprLife[1].enabled = false; 
        }
        TPlayerPrefs.SetInt("Life", nCount);

        yield return new WaitForSeconds(0.15f);

        // The bomb crash sound follows 0.15 s of scaled time after the hit sound.
        if (InEstate == ESTATE.LIFE_MINUS_BY_BOMB)
        {
            OnEventSound(gameObject, ESTATE.ROCK_CRASH_BOMB);
        }
    }

    /// <summary>
    /// Sets the fail flag before anything else, so repeated HIT_PLAYER or a later
    /// STAGE_SUCCESS_CLEAR is ignored. It pauses play, clears the board, and clears the result flag
    /// so the result step picks the fail scene. It then takes a screenshot, shows the share popup,
    /// and finally increments "DieCount", where a missing or non-positive value becomes 1.
    /// </summary>
    IEnumerator PlayerDie()
    {
        m_bGameFaile = true;

        m_objWindLeft.SetActive(false);
        m_objWindRight.SetActive(false);

        SingltonBase<DHGlobal>.Instance.m_bPause = true; 
        this.OnGamePlayState(ESTATE.CLEAR_ALL_BY_BOMB);
        // Clearing the result flag here means IEGameResult and IEAdsStart load "FailLevelScene"
        // for an unauthenticated player.
        SingltonBase<DHGlobal>.Instance.m_bResultClearStatge = false; 

        OnEventSound(gameObject, ESTATE.LOOSE);

        yield return new WaitForEndOfFrame();

        yield return new WaitForSeconds(0.05f);

        this.GetComponent<Share>().ScreenShot();

        OnEventSound(gameObject, ESTATE.CAMERA);
        yield return new WaitForSeconds(0.2f);
        GetComponent<Share>().OnShowSharePopUp();
        yield return new WaitForSeconds(0.75f);


        int nDie = TPlayerPrefs.GetInt("DieCount");
        if (nDie <= 0)
        {
            nDie = 1;
        }
        else
        {
            nDie = nDie + 1;
        }
        TPlayerPrefs.SetInt("DieCount", nDie);
    }

    /// <summary>
    /// g_iGamePlayCount lives on the singleton, so it counts runs across scenes. With Korean stored
    /// the ad path runs on every third run, and otherwise on every fifth. An unset "language" reads
    /// as 0, which is not Korean. For example, run 10 in English gives 10 % 5 == 0, so the ad path
    /// runs.
    /// </summary>
    private void GotoClearList()
    {
        OnEventSound(gameObject, ESTATE.BUTTON);
        SystemLanguage m_SystemLanguage = (SystemLanguage)TPlayerPrefs.GetInt("language", 0);

        SingltonBase<DHGlobal>.Instance.g_iGamePlayCount++;

        int iCount = 3;
        if (m_SystemLanguage == SystemLanguage.Korean)
        {
            iCount = 3;
        }
        else
        {
            iCount = 5;
        }

        if (SingltonBase<DHGlobal>.Instance.g_iGamePlayCount > 0 && SingltonBase<DHGlobal>.Instance.g_iGamePlayCount % iCount == 0)
        {
            StartCoroutine("IEAdsStart");
        }
        else
        {
            StartCoroutine("IEGameResult");
        }

    }

    /// <summary>
    /// Score is stage * 10 + character, so clearing stage 12 with character 3 gives 123. A failed
    /// run scores the previous stage, floored at 0, giving 113, or 3 when stage 1 fails. The best
    /// score is stored, but every score is posted to the leaderboard. The scene loaded depends on
    /// sign-in and then on the clear flag.
    /// </summary>
    IEnumerator IEGameResult()
    {
        int StageScore = TPlayerPrefs.GetInt("CurrentStage");
        if (m_bGameFaile == true)
        {

            StageScore = StageScore - 1;
            if (StageScore <= 0)
            {
                StageScore = 0;
            }
            StageScore = StageScore * 10 + TPlayerPrefs.GetInt("SelectedChr");
        }
        else
        {
            StageScore = StageScore * 10 + TPlayerPrefs.GetInt("SelectedChr");
        }

        // A negative stored total is treated as 0 before this run's taps are added.
        int tTapCount = TPlayerPrefs.GetInt("TotalTapCount");
        if (tTapCount <= 0)
        {
            tTapCount = 0;
        }

        tTapCount += iTapCount;
        TPlayerPrefs.SetInt("TotalTapCount", tTapCount);

        if (StageScore > TPlayerPrefs.GetInt("StageScore"))
        {
            TPlayerPrefs.SetInt("StageScore", StageScore);
        }

        SingltonBase<DHGlobal>.Instance.PostToLeaderboard(StageScore);

        yield return new WaitForSeconds(0.2f);

        TPlayerPrefs.Save();

        yield return new WaitForEndOfFrame();

        if (SingltonBase<DHGlobal>.Instance.IsAuthenticated == true)
        {
            Application.LoadLevel("RsultRankScene");
        }
        else
        {
            if (SingltonBase<DHGlobal>.Instance.m_bResultClearStatge == true)
            {
                Application.LoadLevel("ClearStageScene");
            }
            else
            {
                Application.LoadLevel("FailLevelScene");
            }
        }
        SingltonBase<DHGlobal>.Instance.OnShowRevmoBanner();
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Reads the speed level floored to 1 and takes fMovingSpeed from that table row, the same row
    /// UpdateCondition displays.
    /// </summary>
    void OnLevelSettting()
    {
        iCurrentLv = ObscuredPrefs.GetInt("p_current_lv");
        if (iCurrentLv < 1)
        {
            iCurrentLv = 1;
        }
        fMovingSpeed = DHGlobal.s_ScriptCSVPool.ZombieInfoTable[iCurrentLv].FMovingSpeed;
    }

    /// <summary>
    /// Shows an ad unless the "noads" pref is positive. The non-Korean path polls for up to 2 s of
    /// scaled time for an available interstitial, and on timeout calls the interstitial method
    /// anyway. It then runs the same scoring, saving and scene choice as IEGameResult.
    /// </summary>
    IEnumerator IEAdsStart()
    {
        float fTime = Time.time + 2.0f;
        bool m_bLoaded = false ;

        int iValue = TPlayerPrefs.GetInt("noads", 0);
        if (iValue <= 0)
        {
            SystemLanguage m_SystemLanguage = (SystemLanguage)TPlayerPrefs.GetInt("language", 0);
            if (m_SystemLanguage == SystemLanguage.Korean)
            {
                TnkAd.Plugin.Instance.prepareInterstitialAdForCPC();
                TnkAd.Plugin.Instance.showInterstitialAd();
            }
            else
            {
                Heyzap.HZIncentivizedAd.Fetch();


                // Exits as soon as an ad is shown or the deadline passes, yielding once per frame
                // between checks.
                while (m_bLoaded == false && (fTime - Time.time) > 0)
                {
                    if (Heyzap.HZInterstitialAd.IsAvailable() == true)
                    {
                        SingltonBase<DHGlobal>.Instance.InterstitialAd();
                        m_bLoaded = true;
                    }

                    yield return new WaitForEndOfFrame();
                }
                if (m_bLoaded == false)
                {
                    SingltonBase<DHGlobal>.Instance.InterstitialAd();
                }
            }
        }

        yield return new WaitForEndOfFrame();

        // Same as IEGameResult's tap total: negative stored values count as 0.
        TPlayerPrefs.SetInt("TotalTapCount", Mathf.Max(TPlayerPrefs.GetInt("TotalTapCount"), 0) + iTapCount);
        int StageScore = TPlayerPrefs.GetInt("CurrentStage");
        // A failed run scores the previous stage, as in IEGameResult.
        if (m_bGameFaile == true)
            StageScore = Mathf.Max(StageScore - 1, 0);
        StageScore = StageScore * 10 + TPlayerPrefs.GetInt("SelectedChr");

        if (StageScore > TPlayerPrefs.GetInt("StageScore"))
        {
            TPlayerPrefs.SetInt("StageScore", StageScore);
        }

        SingltonBase<DHGlobal>.Instance.PostToLeaderboard(StageScore);

        yield return new WaitForSeconds(0.2f);

        TPlayerPrefs.Save();

        yield return new WaitForEndOfFrame();

        if (SingltonBase<DHGlobal>.Instance.IsAuthenticated == true)
        {
            Application.LoadLevel("RsultRankScene");
        }
        else
        {
            if (SingltonBase<DHGlobal>.Instance.m_bResultClearStatge == true)
            {
                Application.LoadLevel("ClearStageScene");
            }
            else
            {
                Application.LoadLevel("FailLevelScene");
            }
        }

        yield return new WaitForEndOfFrame();

        SingltonBase<DHGlobal>.Instance.OnShowRevmoBanner();
    }

    /// <summary>
    /// Saves all data through the singleton when the application quits.
    /// </summary>
    protected void OnApplicationQuit()
    {
        SingltonBase<DHGlobal>.Instance.SaveDataAll();
    }

    /// <summary>
    /// Escape, which is also the Android back button, toggles between OnPause and backToGame. It is
    /// ignored after death or once a stage has been cleared.
    /// </summary>
    void LateUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (SingltonBase<DHGlobal>.Instance.g_bPlaydie == true || SingltonBase<DHGlobal>.Instance.m_bResultClearStatge == true)
            {
                return;
            }
            if (SingltonBase<DHGlobal>.Instance.m_bPause == false)
            {
                OnPause();
            }
            else if (SingltonBase<DHGlobal>.Instance.m_bPause == true)
            {
                backToGame();
            }
        }
    }
    /// <summary>
    /// Saves only when the app is being paused or sent to the background, not when it resumes.
    /// </summary>
    protected void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus == true)
        {
            SingltonBase<DHGlobal>.Instance.SaveDataAll();
        }
    }
}
