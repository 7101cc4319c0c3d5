/*
 * Drives one tappable brick. OnEnable reads the saved damage level and current stage and loads the
 * brick's base HP from the stage table. SetItem then picks what the brick holds, its sprites and
 * tint, and for enemy levels a multiplied HP. Each NGUI press subtracts a table-driven damage
 * value, updates a gauge and a damage label, and starts OnExplodeBrick once the gauge ratio
 * reaches zero. That coroutine spawns explosion, skull and reward objects from the pool manager,
 * posts "OnGamePlayState" notifications and then deactivates the brick. SetItem has to run after
 * OnEnable, because OnEnable resets the item to NONE and HP to the base value.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BrickElement : MonoBehaviour
{
    /// <summary>
    /// What the brick holds. SetItem sets it, and both OnEnable and OnDisable reset it to NONE.
    /// OnPress and OnExplodeBrick read it to pick visuals, rewards and notifications.
    /// </summary>
    public eIGAME_ITEM m_IneIGAME_ITEM;
    public UISprite m_SkelFace;
    public UISprite m_SkeLv;
    public UISprite m_sprMainBox;
    private BoxCollider boxCollider;
    /// <summary>
    /// Parent captured once in Awake. Its PBrick component supplies the active child count, and its
    /// own parent receives the spawned effects so they stay visible after this brick is
    /// deactivated.
    /// </summary>
    private Transform m_Parant;

    /// <summary>
    /// Created lazily on the first non-skull press. It is destroyed on re-enable, on destroy and at
    /// the end of the explosion, so each life of the brick starts without one.
    /// </summary>
    private GameObject m_objGaugeBar;
    private ZTGauge m_Gauge;

    private Transform m_cashTransform;

    /// <summary>
    /// Index into ZombieStageInfo. That table rejects 0, hence the clamp to 1 in OnEnable.
    /// </summary>
    private int Stage = 1;
   
    private int dmglv=1;//단계별 뚝배기 브릭 체력
    /// <summary>
    /// Current HP, lowered by each press. fBrickStatic keeps the full value as the divisor for the
    /// gauge ratio and the "current/max" text.
    /// </summary>
    private float fBrickHP = 10;
    private float fBrickStatic = 10;
    private void OnDestroy()
    {
        // The gauge is a separately instantiated object, so it is not removed with the brick
        // unless destroyed here.
        if (m_objGaugeBar != null)
        {
            Destroy(m_objGaugeBar);
            m_objGaugeBar = null;
        }
    }
    void OnDisable()
    {
        m_IneIGAME_ITEM = eIGAME_ITEM.NONE;
    }
    
    void OnEnable()
    {
        // A re-enabled brick can still carry the gauge from its previous life. It is removed so
        // the next press builds a fresh one.
        if (m_objGaugeBar != null)
        {
            Destroy(m_objGaugeBar);
            m_objGaugeBar = null;
        }
        m_SkeLv.enabled = false;
        m_IneIGAME_ITEM = eIGAME_ITEM.NONE;
        // Reloaded from saved prefs on every enable and stored in the shared global. It is clamped
        // to 1 because OnPress uses it to index ZombieInfoTable, which rejects 0.
        DHGlobal.Instance.g_iDmgLv = ObscuredPrefs.GetInt("p_current_dmg_lv");
        if (DHGlobal.Instance.g_iDmgLv <= 0)
        {
            DHGlobal.Instance.g_iDmgLv = 1;
        }

        // An unsaved stage reads as 0 and is raised to 1 below.
        Stage = TPlayerPrefs.GetInt("CurrentStage", 0);


        if(Stage <= 0)
        {
            Stage = 1;
        }

        // Base HP for a plain brick. Enemy levels in SetItem replace it with a multiple of the
        // same table value.
        fBrickHP = DHGlobal.s_ScriptCSVPool.ZombieStageInfo[Stage].StageBrickHPLV;
        fBrickStatic = fBrickHP;
    }

    void Awake()
    {
        m_cashTransform = transform;
        // Captured only here, so later reparenting of the brick does not update m_Parant.
        m_Parant = transform.parent;
    }

    // Use this for initialization
    void Start()
    {
        boxCollider = GetComponent<BoxCollider>();
        // This overwrites any earlier value. DefaultSet and SetItem fetch the sprite themselves
        // when it is still null, since they may be called before Start.
        m_sprMainBox = GetComponent<UISprite>();
    }

    /// <summary>
    /// Resets only the face sprite, its size and position, and the box tint. The star badge, item
    /// and HP are left as they are.
    /// </summary>
    public void DefaultSet()
    {
        m_SkelFace.width = 200;
        m_SkelFace.height = 200;
        m_SkelFace.spriteName = "skull_A";
        m_SkelFace.transform.localPosition = Vector3.zero;
        if (m_sprMainBox == null)
        {
            m_sprMainBox = GetComponent<UISprite>();
        }
        m_sprMainBox.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    }

    public void SetItem(eIGAME_ITEM IneIGAME_ITEM)
    {
        m_IneIGAME_ITEM = IneIGAME_ITEM;
        if (m_sprMainBox == null)
        {
            m_sprMainBox = GetComponent<UISprite>();
        }
        m_sprMainBox.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        // Every case sets a 200x200 face. Enemy levels raise it by 30 and show a star badge; the
        // others center it and hide the badge.
        switch (IneIGAME_ITEM)
        {
            case eIGAME_ITEM.COIN_BONUS_200:
                m_SkelFace.transform.localPosition = Vector3.zero;
                m_SkeLv.enabled = false;
                m_SkelFace.width = 200;
                m_SkelFace.height = 200;
                m_SkelFace.spriteName = "200coin";
                break;
            case eIGAME_ITEM.COIN_BONUS_50:
                m_SkelFace.transform.localPosition = Vector3.zero;
                m_SkeLv.enabled = false;
                m_SkelFace.width = 200;
                m_SkelFace.height = 200;
                m_SkelFace.spriteName = "50coin";
                break;
            case eIGAME_ITEM.COIN_CONUS_100:
                m_SkeLv.enabled = false;
                m_SkelFace.transform.localPosition = Vector3.zero;
                m_SkelFace.spriteName = "100coin";
                m_SkelFace.width = 200;
                m_SkelFace.height = 200;
                break;
            case eIGAME_ITEM.ENENMY_LV_1:
                m_SkelFace.width = 200;
                m_SkelFace.height = 200;
                m_SkelFace.transform.localPosition = new Vector3(0, 30, 0);

                // Example: with StageBrickHPLV 10 this gives 20 HP, ENEMY_LV_2 gives 30 and
                // ENEMY_LV_3 gives 40. The tint goes from grey to darker grey to red.
                fBrickHP = DHGlobal.s_ScriptCSVPool.ZombieStageInfo[Stage].StageBrickHPLV * 2;
                fBrickStatic = fBrickHP;
                m_sprMainBox.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);

                m_SkeLv.enabled = true;
                m_SkeLv.spriteName = "1star";
                break;
            case eIGAME_ITEM.ENEMY_LV_2:
                m_SkelFace.width = 200;
                m_SkelFace.height = 200;
                m_SkelFace.transform.localPosition = new Vector3(0, 30, 0);

                fBrickHP = DHGlobal.s_ScriptCSVPool.ZombieStageInfo[Stage].StageBrickHPLV * 3;
                fBrickStatic = fBrickHP;
                m_sprMainBox.color = new Color(0.2f, 0.2f, 0.2f, 1.0f);

                m_SkeLv.enabled = true;
                m_SkeLv.spriteName = "2star";
                break;
            case eIGAME_ITEM.ENEMY_LV_3:
                m_SkelFace.width = 200;
                m_SkelFace.height = 200;
                m_SkelFace.transform.localPosition = new Vector3(0, 30, 0);

                fBrickHP = DHGlobal.s_ScriptCSVPool.ZombieStageInfo[Stage].StageBrickHPLV * 4;
                fBrickStatic = fBrickHP;
                m_sprMainBox.color = new Color(1, 0, 0, 1.0f);

                m_SkeLv.enabled = true;
                m_SkeLv.spriteName = "3star";
                break;
            case eIGAME_ITEM.LIFE_1:
                m_SkeLv.enabled = false;
                m_SkelFace.spriteName = "heart";
                m_SkelFace.width = 200;
                m_SkelFace.height = 200;
                m_SkelFace.transform.localPosition = Vector3.zero;
                break;
            case eIGAME_ITEM.SKULL_X:
                m_SkeLv.enabled = false;
                m_SkelFace.width = 200;
                m_SkelFace.height = 200;
                m_SkelFace.transform.localPosition = Vector3.zero;
                m_SkelFace.spriteName = "skull_X";
                break;
            // Covers NONE and any value not listed. HP stays at the base value set in OnEnable.
            default:
                m_SkeLv.enabled = false;
                m_SkelFace.width = 200;
                m_SkelFace.height = 200;
                m_SkelFace.transform.localPosition = Vector3.zero;
                m_SkelFace.spriteName = "skull_A";
                break;
        }
    }

    /// <summary>
    /// Plays an explosion plus either a falling object or a coin flying to the UI. InBombExit picks
    /// which one. It neither hides the brick nor changes HP.
    /// </summary>
    public void SetEventWorking(bool InBombExit, bool InUseBombItem)
    {
        GameObject m_fxExplode = (GameObject)Instantiate(PGameManager.g_GameManager.m_PoolManager.GetObjectList(ESTATE.BOMB_EXPLODE), Vector3.zero, Quaternion.identity);
        // Parenting to the brick and zeroing the local position places the effect on the brick.
        // Reparenting to the grandparent keeps that world position (Unity's parent setter
        // preserves it) while detaching the effect from the brick. The scale set afterwards is
        // therefore relative to the grandparent.
        m_fxExplode.transform.parent = m_cashTransform;
        m_fxExplode.transform.localPosition = Vector3.zero;
        m_fxExplode.transform.parent = m_Parant.parent;
        m_fxExplode.transform.localScale = new Vector3(400, 400, 400);
        m_fxExplode.SetActive(true);

        GameObject m_fxCoin = null;
        if (InBombExit)
        {
            m_fxCoin = (GameObject)Instantiate(PGameManager.g_GameManager.m_PoolManager.GetObjectList(ESTATE.MAKE_BOMB), Vector3.zero, Quaternion.identity);
        }
        else
        {
            m_fxCoin = (GameObject)Instantiate(PGameManager.g_GameManager.m_PoolManager.GetObjectList(ESTATE.COIN), Vector3.zero, Quaternion.identity);
        }
        m_fxCoin.transform.parent = m_cashTransform;
        m_fxCoin.transform.localPosition = Vector3.zero;
        m_fxCoin.transform.parent = m_Parant.parent;
        if (InBombExit)
        {
            m_fxCoin.SetActive(true);
            m_fxCoin.transform.localScale = new Vector3(1, 1, 1);
            // Only an object spawned above world y -0.6 gets a Rigidbody with gravity; lower ones
            // stay where they are.
            if (m_fxCoin.transform.position.y > -0.6)
            {
                m_fxCoin.AddComponent<Rigidbody>();
                m_fxCoin.GetComponent<Rigidbody>().useGravity = true;
            }
        }
        else
        {
            m_fxCoin.SetActive(true);
            m_fxCoin.transform.localScale = new Vector3(100, 100, 100);
            m_fxCoin.GetComponent<PCoin>().MoveToUI(new Vector2(m_fxCoin.transform.position.x, m_fxCoin.transform.position.y), false, m_IneIGAME_ITEM);
            DHNotificationCenter.instance.PostNotification("OnGamePlayState", ESTATE.COIN);
        }
        // Posted in both branches; in the coin branch it comes after the COIN notification.
        DHNotificationCenter.instance.PostNotification("OnGamePlayState", ESTATE.BOMB_EXPLODE);
    }

    public void SetEventWorkingAsPush()
    {
        // Started by name, so renaming OnExplodeBrick breaks this call without a compile error.
        StartCoroutine("OnExplodeBrick");
    }

    IEnumerator OnExplodeBrick()
    {
        //부숴지는 img 
        GameObject m_fxExplode = (GameObject)Instantiate(PGameManager.g_GameManager.m_PoolManager.GetObjectList(ESTATE.BOMB_EXPLODE), Vector3.zero, Quaternion.identity);
        m_fxExplode.transform.parent = m_cashTransform;
        m_fxExplode.transform.localPosition = new Vector3(0, 0, 1);
        m_fxExplode.transform.parent = m_Parant.parent;
        m_fxExplode.transform.localScale = new Vector3(400, 400, 400);
        m_fxExplode.SetActive(true);

        //해골식 
        GameObject m_fxExplodeSkull = null;
        // A SKULL_X brick shows the thorn effect in place of the skull burst.
        if (m_IneIGAME_ITEM == eIGAME_ITEM.SKULL_X)
        {
            m_fxExplodeSkull = (GameObject)Instantiate(PGameManager.g_GameManager.m_PoolManager.GetObjectList(ESTATE.THORN_BY_SKUULX), Vector3.zero, Quaternion.identity);
        }
        else
        {
            m_fxExplodeSkull = (GameObject)Instantiate(PGameManager.g_GameManager.m_PoolManager.GetObjectList(ESTATE.EXPLODE_SKULL), Vector3.zero, Quaternion.identity);
        }
        m_fxExplodeSkull.transform.parent = m_cashTransform;
        m_fxExplodeSkull.transform.localPosition = new Vector3(0, 0, 1);
        m_fxExplodeSkull.transform.localScale = new Vector3(1, 1, 1);
        m_fxExplodeSkull.transform.parent = m_Parant.parent;
        m_fxExplodeSkull.SetActive(true);
        m_fxExplodeSkull.transform.localScale = new Vector3(1, 1, 1);


        //아이템 또는 커인 

        GameObject m_fxCoin = null;
        GameObject m_fxCoin2 = null;
        switch (m_IneIGAME_ITEM)
        {
            // This case never yields, so for SKULL_X the whole coroutine, including the final
            // deactivation, finishes inside the StartCoroutine call. The player-hit notice is
            // posted before BOMB_EXPLODE.
            case eIGAME_ITEM.SKULL_X:
                DHNotificationCenter.instance.PostNotification("OnGamePlayState", ESTATE.PLAYER_HITED_BY_SKULLX);
                DHNotificationCenter.instance.PostNotification("OnGamePlayState", ESTATE.BOMB_EXPLODE);
                break;
            case eIGAME_ITEM.COIN_BONUS_50:
            case eIGAME_ITEM.COIN_CONUS_100:
            case eIGAME_ITEM.COIN_BONUS_200:
            case eIGAME_ITEM.LIFE_1:
                // Coin bonuses and lives spawn one item object. ZTItemElement.SetPosition receives
                // its world position and the item type, and BOMB_EXPLODE follows one frame later.
                m_fxCoin = (GameObject)Instantiate(PGameManager.g_GameManager.m_PoolManager.GetObjectList(ESTATE.INGAME_ITEM), Vector3.zero, Quaternion.identity);
                m_fxCoin.transform.parent = m_cashTransform;
                m_fxCoin.transform.localPosition = new Vector3(0, 0, 1);
                m_fxCoin.transform.localScale = new Vector3(1, 1, 1);
                m_fxCoin.transform.parent = m_Parant.parent;
                m_fxCoin.SetActive(true);
                m_fxCoin.transform.localScale = new Vector3(1, 1, 1);

                m_fxCoin.GetComponent<ZTItemElement>().SetPosition(m_fxCoin.transform.position, m_IneIGAME_ITEM);
                yield return new WaitForEndOfFrame();
                DHNotificationCenter.instance.PostNotification("OnGamePlayState", ESTATE.BOMB_EXPLODE);
                break;
            default:
                // Enemy levels and NONE spawn two coins, and only the second passes true to
                // MoveToUI. COIN and BOMB_EXPLODE are posted once for the pair.
                m_fxCoin = (GameObject)Instantiate(PGameManager.g_GameManager.m_PoolManager.GetObjectList(ESTATE.COIN), Vector3.zero, Quaternion.identity);
                m_fxCoin2 = (GameObject)Instantiate(PGameManager.g_GameManager.m_PoolManager.GetObjectList(ESTATE.COIN), Vector3.zero, Quaternion.identity);
                m_fxCoin.transform.parent = m_cashTransform;
                m_fxCoin.transform.localPosition = new Vector3(0, 0, 1);
                m_fxCoin.transform.parent = m_Parant.parent;
                m_fxCoin.SetActive(true);
                m_fxCoin.transform.localScale = new Vector3(100, 100, 100);
                m_fxCoin.GetComponent<PCoin>().MoveToUI(new Vector2(m_fxCoin.transform.position.x, m_fxCoin.transform.position.y), false, m_IneIGAME_ITEM);
                DHNotificationCenter.instance.PostNotification("OnGamePlayState", ESTATE.COIN);
                DHNotificationCenter.instance.PostNotification("OnGamePlayState", ESTATE.BOMB_EXPLODE);

                m_fxCoin2.transform.parent = m_cashTransform;
                m_fxCoin2.transform.localPosition = new Vector3(0, 0, 1);
                m_fxCoin2.transform.parent = m_Parant.parent;
                m_fxCoin2.SetActive(true);
                m_fxCoin2.transform.localScale = new Vector3(100, 100, 100);
                m_fxCoin2.GetComponent<PCoin>().MoveToUI(new Vector2(m_fxCoin2.transform.position.x, m_fxCoin2.transform.position.y), true, m_IneIGAME_ITEM);
                yield return new WaitForEndOfFrame();
                break;
        }

        //브릭의 활성화 된 숫자 체크 
        if (m_Parant.GetComponent<PBrick>().GetActiveChildCount() <= 1)
        {
            // The check above runs while this brick is still active, since deactivation comes
            // last. A count of 1 or less raises the shared g_fCurrentDataPoint by one.
            DHGlobal.Instance.g_fCurrentDataPoint++;
        }

        if (m_objGaugeBar != null)
        {
            Destroy(m_objGaugeBar);
        }

        // Deactivation triggers OnDisable, which resets the item to NONE. Effects moved to the
        // grandparent stay visible, but the EXPLODE_BRICK effects left as children by OnPress are
        // hidden along with the brick.
        m_cashTransform.gameObject.SetActive(false);
    }

    void OnTriggerEnter(Collider other)
    {
    }

    void OnDrag()
    {
    }

	/// <summary>
	/// NGUI press callback, ignored while this component is disabled. A press applies damage and
	/// swaps the face to skull_B; a release restores skull_A.
	/// </summary>
	void OnPress(bool isPressed)
    {
        if (enabled)
        {
            if (isPressed)
            {
                // SKULL_X explodes on the first press regardless of HP and returns before any
                // gauge or damage work.
                if (m_IneIGAME_ITEM == eIGAME_ITEM.SKULL_X)
                {
                    SetEventWorkingAsPush();
                    if(DHGlobal.Instance.m_bTutorial)
                        DHNotificationCenter.instance.PostNotification("OnGamePlayState", ESTATE.TUTORIAL_FINISH);
                    return;
                }
                else if (m_objGaugeBar == null)
                {
                    m_objGaugeBar = (GameObject)Instantiate(PGameManager.g_GameManager.m_PoolManager.GetObjectList(ESTATE.GUAGE), Vector3.zero, Quaternion.identity);
                    m_objGaugeBar.transform.parent = m_cashTransform;
                    m_objGaugeBar.transform.localPosition = new Vector3(0, 185, -1);
                    m_objGaugeBar.transform.localScale = Vector3.one;
                    m_objGaugeBar.SetActive(true);
                    m_Gauge = m_objGaugeBar.GetComponent<ZTGauge>();

                }

                // Example: DmgValue 3 and g_fDmg 1.5 give 4.5 damage. A 20 HP brick drops to 15.5,
                // the slider reads 0.775 and the text shows "15.5/20", while the damage label gets
                // (int)4.5 = 4. A g_fDmg below 1 is written back to the shared global as 1.
                float fCurrentDmg=DHGlobal.s_ScriptCSVPool.ZombieInfoTable[DHGlobal.Instance.g_iDmgLv].DmgValue;
                if(DHGlobal.Instance.g_fDmg <1)
                {
                    DHGlobal.Instance.g_fDmg = 1;
                }

                float fDmg = fCurrentDmg * DHGlobal.Instance.g_fDmg;


                

                // HP is not clamped, so the final hit can leave it below zero, and that value
                // appears in the text.
                fBrickHP -= fDmg;
                m_Gauge.m_uiSlide.value = fBrickHP / fBrickStatic;

                m_Gauge.m_HpTotal.text = fBrickHP.ToString() + "/" + fBrickStatic.ToString();


                // This hit effect is parented to the brick below and stays its child. The damage
                // label, by contrast, is moved to the grandparent after SetStart so it outlives
                // the brick.
                GameObject m_fxExplode = (GameObject)Instantiate(PGameManager.g_GameManager.m_PoolManager.GetObjectList(ESTATE.EXPLODE_BRICK), Vector3.zero, Quaternion.identity);

                //데미지 출력이미지의 부모 진급
                GameObject m_objDownDamage = (GameObject)Instantiate(PGameManager.g_GameManager.m_PoolManager.GetObjectList(ESTATE.LABEL_DMG), Vector3.zero, Quaternion.identity);
                m_objDownDamage.transform.parent = m_cashTransform;
                m_objDownDamage.transform.localPosition = Vector3.zero;
                m_objDownDamage.transform.localScale = Vector3.one;
                m_objDownDamage.SetActive(true);
                m_objDownDamage.GetComponent<ZTLabel>().SetStart((int)fDmg);

                m_objDownDamage.transform.parent = m_cashTransform.parent.parent;


                //폭팔했을경우  
                m_fxExplode.transform.parent = m_cashTransform;
                m_fxExplode.transform.localPosition = Vector3.zero;
                m_fxExplode.transform.localScale = Vector3.one;
                m_fxExplode.SetActive(true);
                
                //글로벌 사운드플레이 
                DHNotificationCenter.instance.PostNotification("OnGamePlayState", ESTATE.IMPACT);


                if(m_Gauge.m_uiSlide.value <= 0)
                {
                    // The coroutine runs synchronously up to its first yield. The rest of this
                    // branch, including the face swap, then still runs on the killing press,
                    // before the brick is deactivated at frame end.
                    SetEventWorkingAsPush();
                }

                // Posted on every press while the tutorial flag is set, not only on the first.
                if (DHGlobal.Instance.m_bTutorial)
                    DHNotificationCenter.instance.PostNotification("OnGamePlayState", ESTATE.TUTORIAL_FINISH);

                // Coin and life bricks keep their face on press. All others get the larger skull_B
                // raised to y 50.
                switch (m_IneIGAME_ITEM)
                {
                    case eIGAME_ITEM.COIN_BONUS_50:
                    case eIGAME_ITEM.COIN_CONUS_100:
                    case eIGAME_ITEM.COIN_BONUS_200:
                    case eIGAME_ITEM.LIFE_1:
                        break;
                    default:
                        m_SkelFace.width = 270;
                        m_SkelFace.height = 260;
                        m_SkelFace.spriteName = "skull_B";
                        m_SkelFace.transform.localPosition = new Vector3(0, 50, 0);
                        break;
                }
            }
            else
            {
                switch (m_IneIGAME_ITEM)
                {
                    case eIGAME_ITEM.COIN_BONUS_50:
                    case eIGAME_ITEM.COIN_CONUS_100:
                    case eIGAME_ITEM.COIN_BONUS_200:
                    case eIGAME_ITEM.LIFE_1:
                        break;
                    // Restores the 30 offset that SetItem gives enemy levels. Other non-coin items
                    // fall to the default case and return to a centered skull_A.
                    case eIGAME_ITEM.ENENMY_LV_1:
                    case eIGAME_ITEM.ENEMY_LV_2:
                    case eIGAME_ITEM.ENEMY_LV_3:
                        m_SkelFace.width = 200;
                        m_SkelFace.height = 200;
                        m_SkelFace.spriteName = "skull_A";
                        m_SkelFace.transform.localPosition = new Vector3(0, 30, 0);
                        break;
                    default:
                        m_SkelFace.width = 200;
                        m_SkelFace.height = 200;
                        m_SkelFace.spriteName = "skull_A";
                        m_SkelFace.transform.localPosition = Vector3.zero;
                        break;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
