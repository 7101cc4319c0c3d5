/*
 * Runs the item-shop scene. Start registers the handler methods with LVEventListener and
 * DHNotificationCenter, and OnDestroy removes them again. Player progress (coins, speed level
 * "p_current_lv", damage level "p_current_dmg_lv" and bought characters) is stored in
 * ObscuredPrefs. Settings such as language, BGM, noads, BombItem and the ad counter are stored in
 * TPlayerPrefs. Each upgrade handler reads a level, looks up cost and stats in ZombieInfoTable at
 * that level, writes the new values back, relabels the panel and calls OncheckHandClick to update
 * the hints. Purchases go through GoogleIAB, and their outcome returns as an ESTATE in
 * OnCheckInApp. Start must run before any handler, because it fetches the text component and binds
 * OnEventSound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Prime31
{
    /// <summary>
    /// Needs a ZTLoadItemShopTxt on the same GameObject, because Start fetches it with GetComponent
    /// and every localized label goes through its GetList.
    /// </summary>
    public class ZTItemShop : MonoBehaviour
    {
        /// <summary>
        /// Option-menu labels whose text OnCurrentSelectedZombie rewrites from the current language
        /// on start, on a language change and after a data load.
        /// </summary>
        public UILabel m_uiOption;
        public UILabel m_uiLanguage;
        public UILabel m_uiSoundOnOff;
        public UILabel m_uiGameData;
        public UILabel m_uiLoad;
        public UILabel m_UISave;
        /// <summary>
        /// Hint object beside the speed upgrade. OncheckHandClick shows it only when the player can
        /// afford the next speed level and is below level 40.
        /// </summary>
        public GameObject m_objHandClick_Sp;
        /// <summary>
        /// Hint object beside the damage upgrade. OncheckHandClick shows it only when the player
        /// can afford the next damage level and is below level 99.
        /// </summary>
        public GameObject m_objHandClick_Dmg;
        /// <summary>
        /// Receives every string posted as "OnMessage". OnLoad and OnSave clear it before starting
        /// their work.
        /// </summary>
        public UILabel DebugMsg;
        /// <summary>
        /// Confirmation text for a character purchase, set by OnChrBuy before the confirm popup
        /// opens.
        /// </summary>
        public UILabel m_uiBuyMsg;
        public UILabel m_uiLangTitle;
        public UILabel m_uiShop;
        public UILabel m_uibtn_bonusbomb;
        public UILabel m_uibtn_buybomb;
        public UILabel m_uizombies;
        public UILabel m_uiNoads;

        /// <summary>
        /// Localized text source assigned in Start. Any handler that calls GetList before Start has
        /// run would dereference null.
        /// </summary>
        ZTLoadItemShopTxt m_ZTLoadItemShopTxt;
        public GameObject m_objLanguagePopUp;

        int BuyZombie_Price = 1500;
        /// <summary>
        /// Coins taken by BuyBombByCoin for one purchase of three bombs.
        /// </summary>
        int GetBomb_Price = 500;

        /// <summary>
        /// Summary line for the speed track, showing the percentage computed from FMovingSpeed.
        /// </summary>
        public UILabel m_uiCurrentSpLv;
        public UILabel m_uiCurrentDmgLv;
        /// <summary>
        /// Header line for the damage track, in the form damage text, level text, ":" and the
        /// stored level.
        /// </summary>
        public UILabel m_uiCurrentLvDmgMsg;
        /// <summary>
        /// Warning under the damage upgrade. It shows either the need-more-coin text or the fixed
        /// level-cap message.
        /// </summary>
        public UILabel m_uiNeedCoinDmgMsg;
        public UILabel m_uiCurrentLvMsg;
        public UILabel m_uiNeedCoinMsg;

        /// <summary>
        /// Damage panel values: the current level, the level after it, and the cost read from
        /// ZombieInfoTable at the current level.
        /// </summary>
        public UILabel m_uiCurrentLvDmg;
        public UILabel m_uiNextlvDmg;
        public UILabel m_uiNeedCoinDmg;
        /// <summary>
        /// Speed panel values, filled the same way as the damage ones but from "p_current_lv".
        /// </summary>
        public UILabel m_uiCurrentLv;
        public UILabel m_uiNextlv;
        public UILabel m_uiNeedCoin;
        /// <summary>
        /// Head sprites for the selected character. Only indices 0 to 2 are written, so the array
        /// needs at least three entries.
        /// </summary>
        public UISprite[] m_sprSelectedChr;

        public UISprite m_sprSound;

        /// <summary>
        /// Free-bomb button. The GET_BONUS_BOMB case in OnCheckInApp turns off its collider and
        /// greys it out.
        /// </summary>
        public GameObject m_objFreeBombByAds;
        public GameObject m_objBuyBombByCoin;

        public GameObject m_objBuyZombieByCoin;
        /// <summary>
        /// No-ads button. Once "noads" is at least 1 it is greyed to half alpha but stays visible.
        /// </summary>
        public GameObject m_objNoAds;
        public GameObject m_coinAds;

        public GameObject m_objOptionPopUp;

        /// <summary>
        /// Character list popup, opened by OnBuyZombie and closed by BuyChrListExit or Escape.
        /// </summary>
        public GameObject m_objBuyChrList;
        /// <summary>
        /// Purchase confirm popup for one character. OnChrBuy opens it, and a successful
        /// BUY_CHARACTER_n result closes it.
        /// </summary>
        public GameObject m_objBuySelectedChr;

        /// <summary>
        /// Warning labels hidden in Start. m_uiNeedCoin_BuyBomb is also used for the ad-coin limit
        /// message.
        /// </summary>
        public UILabel m_uiNeedCoin_ZombiLiset;
        public UILabel m_uiNeedCoin_BuyBomb;
        public UILabel m_uiNeedCoin_NoAds;

        /// <summary>
        /// Per-character lock, coin and price widgets. Index i belongs to the pref key
        /// "chr_bought_" + (i+1), so index 0 is character 1.
        /// </summary>
        public UISprite[] m_sprLock;
        public UISprite[] m_sprCoin;
        public UILabel[] m_uiPrice;

        public UILabel m_uiCurrentMyCoin;

        /// <summary>
        /// Character chosen in OnChrBuy (1 to 3) and read by BuyChrByCoin. It stays 0 until
        /// OnChrBuy has run, and in that case BuyChrByCoin starts no purchase.
        /// </summary>
        int SelectedChrIndex;
        bool m_bCanMakePayments = false;


        public delegate void eIDDelegate(GameObject go, ESTATE IneID);
        /// <summary>
        /// Sound hook invoked with no null check. It is bound to m_SoundManager in Start, so a
        /// handler running before that throws a NullReferenceException.
        /// </summary>
        public eIDDelegate OnEventSound;
        /// <summary>
        /// Assigned by SetSoundPool, either found on the "SoundPoolManager" object or added to a
        /// new one.
        /// </summary>
        public SoundManager m_SoundManager;

        #region Unity/C#/ Method Functions
        void OnEnable()
        {
        }
        /// <summary>
        /// Removes exactly the names and observers that Start adds. A handler added in Start needs
        /// its matching removal here.
        /// </summary>
        void OnDestroy()
        {
        // remove event listener
        LVEventListener.RemoveListener("OnAchieve", this);
        LVEventListener.RemoveListener("OnSave", this);
        LVEventListener.RemoveListener("OnLoad", this);
        LVEventListener.RemoveListener("Option", this);
        LVEventListener.RemoveListener("Option_Exit", this);
        LVEventListener.RemoveListener("KoreanBtn", this);
        LVEventListener.RemoveListener("EnglishBtn", this);
        LVEventListener.RemoveListener("OnExit_language", this);
        LVEventListener.RemoveListener("OnLanguageSelect", this);

        LVEventListener.RemoveListener("OnReset", this);

        LVEventListener.RemoveListener("LvUp_Dmg", this);
        LVEventListener.RemoveListener("LvDown_Dmg", this);
        LVEventListener.RemoveListener("LvUp", this);
        LVEventListener.RemoveListener("LvDown", this);
        LVEventListener.RemoveListener("Buy10000Coin", this);
        LVEventListener.RemoveListener("OnZombieDmgLvUp", this);
        LVEventListener.RemoveListener("OnZombieLvUp", this);
        LVEventListener.RemoveListener("OnExit_Shop", this);
        LVEventListener.RemoveListener("BuyChrListExit", this);
        LVEventListener.RemoveListener("BuyChrByCoin", this);
        LVEventListener.RemoveListener("BuyBombByCoin", this);
        LVEventListener.RemoveListener("BuyBombExit", this);

        LVEventListener.RemoveListener("OnGameStart", this);
        LVEventListener.RemoveListener("OnLeaderBoard", this);
        LVEventListener.RemoveListener("OnSoundOnOff", this);
        LVEventListener.RemoveListener("OnAdsBombonus", this);
        LVEventListener.RemoveListener("OnWatchAdsGetCoin", this);

        LVEventListener.RemoveListener("BuyExitSelectedChr", this);
        LVEventListener.RemoveListener("OnChrBuy", this);
        LVEventListener.RemoveListener("OnBuyZombie", this);

        LVEventListener.RemoveListener("NoAds", this);

        // Drops both notification observers so that posts after this object is destroyed no longer
        // reach it.
        DHNotificationCenter.instance.RemoveObserver (this, "OnCheckInApp");
        DHNotificationCenter.instance.RemoveObserver(this, "OnMessage");

        	// Unbinds the sound hook. This dereferences m_SoundManager, so it has to still be set
        	// at this point.
        	OnEventSound -= m_SoundManager.OnEventSound;
        }
        // Use this for initialization
        void Start()
        {
        // Every name registered here has a handler method of the same name in this class and a
        // matching removal in OnDestroy.
        LVEventListener.AddListener("OnAchieve", this);
        LVEventListener.AddListener("OnSave", this);
        LVEventListener.AddListener("OnLoad", this);
        LVEventListener.AddListener("Option", this);
        LVEventListener.AddListener("Option_Exit", this);
        LVEventListener.AddListener("KoreanBtn", this);
        LVEventListener.AddListener("EnglishBtn", this);
        LVEventListener.AddListener("OnExit_language", this);
        LVEventListener.AddListener("OnLanguageSelect", this);

        LVEventListener.AddListener("OnReset", this);

        LVEventListener.AddListener("LvUp_Dmg", this);
        LVEventListener.AddListener("LvDown_Dmg", this);
        LVEventListener.AddListener("LvUp", this);
        LVEventListener.AddListener("LvDown", this);
        LVEventListener.AddListener("Buy10000Coin", this);
        LVEventListener.AddListener("OnZombieDmgLvUp", this);
        LVEventListener.AddListener("OnZombieLvUp", this);
        LVEventListener.AddListener("OnExit_Shop", this);
        LVEventListener.AddListener("BuyChrListExit", this);
        LVEventListener.AddListener("BuyChrByCoin", this);
        LVEventListener.AddListener("BuyBombByCoin", this);
        LVEventListener.AddListener("BuyBombExit", this);

        LVEventListener.AddListener("OnGameStart", this);
        LVEventListener.AddListener("OnLeaderBoard", this);
        LVEventListener.AddListener("OnSoundOnOff", this);
        LVEventListener.AddListener("OnAdsBombonus", this);
        LVEventListener.AddListener("OnWatchAdsGetCoin", this);

        LVEventListener.AddListener("BuyExitSelectedChr", this);
        LVEventListener.AddListener("OnChrBuy", this);
        LVEventListener.AddListener("OnBuyZombie", this);

        LVEventListener.AddListener("NoAds", this);

        // Purchase and ad results arrive in OnCheckInApp as a boxed ESTATE. Save and load messages
        // arrive in OnMessage as a string.
        DHNotificationCenter.instance.AddObserver(this, OnCheckInApp, "OnCheckInApp");
        DHNotificationCenter.instance.AddObserver(this, OnMessage, "OnMessage");        

        // Must come before OnCurrentSelectedZombie below, which reads text through this component.
        m_ZTLoadItemShopTxt = this.GetComponent<ZTLoadItemShopTxt>();

        // Clears the held bomb count on every shop entry. This re-enables the ad bonus in
        // OnAdsBombonus and the coin purchase in BuyBombByCoin.
        TPlayerPrefs.SetInt("BombItem", 0);

        // A stored "noads" of 1 or more greys the no-ads button. Otherwise the button is made
        // active.
        if (TPlayerPrefs.GetInt("noads", 0) >= 1)
           {
               m_objNoAds.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
           }
           else
           {
               m_objNoAds.SetActive(true);
           }

           m_coinAds.SetActive(true);

           // A false or missing "BGM" flag shows the off sprite, matching the toggle logic in
           // OnSoundOnOff.
           if (!TPlayerPrefs.GetBool("BGM"))
           {
               m_sprSound.spriteName = "sound_off";

           }
           else
           {
               m_sprSound.spriteName = "sound_on";

           }

           // All popups start closed, so the Escape chain in LateUpdate falls through to leaving
           // the scene.
           m_objOptionPopUp.SetActive(false);
           m_objBuyChrList.SetActive(false);
           m_objBuySelectedChr.SetActive(false);

           m_objLanguagePopUp.SetActive(false);


           m_uiNeedCoin_ZombiLiset.enabled = false;
           m_uiNeedCoin_BuyBomb.enabled = false;
           m_uiNeedCoin_NoAds.enabled = false;

           m_uiNeedCoinMsg.enabled = false;
           m_uiNeedCoinDmgMsg.enabled = false;
           // SetSoundPool assigns m_SoundManager, so it must run before the binding on the next
           // line.
           SetSoundPool();
           OnEventSound += m_SoundManager.OnEventSound;

           // The coin label is "X" followed by the balance, for example "X1500". Every handler
           // that changes the balance uses the same format.
           m_uiCurrentMyCoin.text = "X"+ CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("MyCoin");

           // Fills both upgrade panels, the character heads and the localized labels, then updates
           // the hints.
           OnCurrentSelectedZombie();

           InAppInitialize();

           // Starts the banner-hiding loop by name. It runs for about twelve seconds after the
           // shop opens.
           StartCoroutine("IECloseBannerCheck");
        }


        /// <summary>
        /// Starts loading the auto-save. When a "data_load_finish" message comes in, OnMessage
        /// refreshes the panels.
        /// </summary>
        void OnLoad()
        {
           OnEventSound(this.gameObject, ESTATE.BUTTON);
         DebugMsg.text = string.Empty;
         DHGlobal.Instance.LoadAutoSave();
        }
        void OnSave()
        {
         // Writes the current progress through DHGlobal's auto-save. DebugMsg is cleared first so
         // later messages are not mixed with old ones.
         OnEventSound(this.gameObject, ESTATE.BUTTON);
         DebugMsg.text = string.Empty;
         DHGlobal.Instance.AutoSaveData();
        }
        void Option()
        {
            OnEventSound(this.gameObject, ESTATE.BUTTON);
            m_objOptionPopUp.SetActive(true);
        }
        void Option_Exit()
        {
            OnEventSound(this.gameObject, ESTATE.BUTTON);
            m_objOptionPopUp.SetActive(false);
        }

         /// <summary>
         /// The payload is cast to string, so a non-string object throws InvalidCastException. The
         /// raw text is shown in DebugMsg before the switch.
         /// </summary>
         void OnMessage(System.Object obj){

           string strMsg = (string)obj;
         DebugMsg.text = strMsg;
         switch (strMsg)
         {

               // successfully loaded data
               case "data_load_finish":
                   // Reloaded data may change levels, coins or the selected character, so the
                   // whole panel is rebuilt.
                   OnCurrentSelectedZombie ();
                   break;


           }
        }

        /// <summary>
        /// Stores the language as the integer of SystemLanguage.Korean. InitilizeBuyCharacter reads
        /// it back with the same cast.
        /// </summary>
        void  KoreanBtn()
        {
            OnEventSound(this.gameObject, ESTATE.BUTTON);
            TPlayerPrefs.SetInt("language", (int)SystemLanguage.Korean);

            // The text source reloads first, then OnCurrentSelectedZombie rereads every label
            // through GetList in the new language.
            m_ZTLoadItemShopTxt.OnUpdateLoad();
            OnCurrentSelectedZombie();
        }
        void EnglishBtn()
        {
            OnEventSound(this.gameObject, ESTATE.BUTTON);
            // Same sequence as KoreanBtn, but with SystemLanguage.English.
            TPlayerPrefs.SetInt("language", (int)SystemLanguage.English);

            m_ZTLoadItemShopTxt.OnUpdateLoad();

            OnCurrentSelectedZombie();
        }

        void OnExit_language()
        {
            OnEventSound(this.gameObject, ESTATE.BUTTON);
            m_objLanguagePopUp.SetActive(false);
        }
        /// <summary>
        /// Only opens the popup. Choosing a language happens through KoreanBtn or EnglishBtn, and
        /// OnExit_language or Escape closes it.
        /// </summary>
        void OnLanguageSelect()
        {
            OnEventSound(this.gameObject, ESTATE.BUTTON);
            m_objLanguagePopUp.SetActive(true);
        }
        void InAppInitialize()
        {

                            // The Google Play license key passed to GoogleIAB.init before the
                            // inventory query.
                            string licenseKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

                           
                           GoogleIAB.init (licenseKey);
//            전체 상품 리스트

                           string[] skus = new string[] { "noads", "coin_10000", "chr_bought_1", "chr_bought_2", "chr_bought_3" };
                           // Queries the same product ids that the purchase handlers below pass to
                           // purchaseProduct, so all five are included in the inventory query.
                           GoogleIAB.queryInventory(skus);

        }
        /// <summary>
        /// Finds or creates the single sound object and tells DHGlobal that this is not the in-game
        /// scene.
        /// </summary>
        void SetSoundPool()
        {
            DHGlobal.Instance.m_bInGameScene = false;

            GameObject go = GameObject.Find("SoundPoolManager");

            if (go == null)
            {
                GameObject GO = new GameObject("SoundPoolManager");
                // A freshly created object has only a Transform, so this lookup by this object's
                // name normally finds nothing and a SoundManager is added.
                if (GO.GetComponent(this.name) == null)
                {
                    m_SoundManager = GO.AddComponent<SoundManager>();
                }
            }
            else
            {
                // Reuses an existing "SoundPoolManager". It must carry a SoundManager, or binding
                // OnEventSound in Start throws.
                m_SoundManager = go.GetComponent<SoundManager>();
            }
        }
        IEnumerator IECloseBannerCheck()
        {
            

                   // Sets a deadline twelve seconds ahead. With 1.5-second waits the loop hides
                   // the banner at 0, 1.5 and so on up to 10.5 seconds, about eight calls.
                   float fTime = Time.time + 12;

                   while (fTime - Time.time > 0)
                   {
                       DHGlobal.Instance.OnHideRevmoBanner();
                       yield return new WaitForSeconds(1.5f);
                   }
        }
        /// <summary>
        /// Decides hints and warnings for both tracks by comparing the balance with the
        /// ZombieInfoTable cost at the stored level. For example, 800 coins against a cost of 1000
        /// shows the need-more-coin text and hides the hint.
        /// </summary>
        void OncheckHandClick()
        {
            int MyCoin = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("MyCoin");
            int CurZombieLv=  CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("p_current_lv");
            // Indexes the table with the raw stored level, without the clamp to 1 used elsewhere,
            // so a level of 0 reads entry 0.
            int NeedCoin = DHGlobal.s_ScriptCSVPool.ZombieInfoTable[CurZombieLv].iNeedCoin;
            if (MyCoin >= NeedCoin)
            {


                // A hint is shown only below the speed cap of 40, even when the player can afford
                // the upgrade.
                if (CurZombieLv < 40)
                {
                    m_uiNeedCoinMsg.enabled = false;
                    m_objHandClick_Sp.SetActive(true);
                }
                else
                {
                    m_uiNeedCoinMsg.enabled = false;
                    m_objHandClick_Sp.SetActive(false);
                }

            }
            else
            {
                m_uiNeedCoinMsg.enabled = true;
                m_uiNeedCoinMsg.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.YOU_NEED_MORE_COIN);
                m_objHandClick_Sp.SetActive(false);

            }

            // Reuses the same variables for the damage track. MyCoin is not reread, so both tracks
            // are checked against one balance.
            CurZombieLv = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("p_current_dmg_lv");
            NeedCoin = DHGlobal.s_ScriptCSVPool.ZombieInfoTable[CurZombieLv].iNeedCoin;
            if (MyCoin >= NeedCoin)
            {

                // The damage hint stops at level 99, unlike the speed hint, which stops at 40.
                if (CurZombieLv < 99)
                {
                    m_uiNeedCoinDmgMsg.enabled = false;
                    m_objHandClick_Dmg.SetActive(true);
                }
                else
                {
                    m_uiNeedCoinDmgMsg.enabled = false;
                    m_objHandClick_Dmg.SetActive(false);
                }

            }
            else
            {
                m_uiNeedCoinDmgMsg.enabled = true;
                m_uiNeedCoinDmgMsg.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.YOU_NEED_MORE_COIN);
                m_objHandClick_Dmg.SetActive(false);

            }
        }
        /// <summary>
        /// Rebuilds everything the shop shows from stored state: both upgrade panels, the selected
        /// character's head and all localized labels. It ends with OncheckHandClick so the hints
        /// match.
        /// </summary>
        void OnCurrentSelectedZombie()
        {

            int CurSpLv = ObscuredPrefs.GetInt("p_current_lv");

            // Levels below 1 (for example a missing key read as 0) are shown and looked up as
            // level 1. The stored value is not changed.
            if (CurSpLv < 1)
                CurSpLv = 1;

            m_uiCurrentLv.text = "" + CurSpLv;
            m_uiNextlv.text = "" + (CurSpLv + 1);
            // The cost shown is the table entry at the current level, which is the price of moving
            // to the next level.
            m_uiNeedCoin.text = "" + DHGlobal.s_ScriptCSVPool.ZombieInfoTable[CurSpLv].iNeedCoin;
            // Shows speed as a percentage above a base of 50. For example, FMovingSpeed 100 gives
            // (100-50)/50*100 = 100, shown as "+100%". The bracketed hex is a colour tag in the
            // label text.
            m_uiCurrentSpLv.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.SP) + ":" + "+[ff5500]" + (((DHGlobal.s_ScriptCSVPool.ZombieInfoTable[CurSpLv].FMovingSpeed - 50) / 50) * 100) + "%";
            m_uiCurrentLvMsg.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.SP) + " " + m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.LV) + ":" + CurSpLv;
            CurSpLv = ObscuredPrefs.GetInt("p_current_dmg_lv");

            if (CurSpLv < 1)
                CurSpLv = 1;

            m_uiCurrentLvDmg.text = "" + CurSpLv;
            m_uiNextlvDmg.text = "" + (CurSpLv + 1);
            // Shows the damage value from the table entry for the clamped damage level, coloured
            // by the same tag.
            m_uiCurrentDmgLv.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.DMG) + ": " + "[ff5500]" + DHGlobal.s_ScriptCSVPool.ZombieInfoTable[CurSpLv].DmgValue;
            m_uiCurrentLvDmgMsg.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.DMG) + " " + m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.LV) + ":" + CurSpLv;
            m_uiNeedCoinDmg.text = "" + DHGlobal.s_ScriptCSVPool.ZombieInfoTable[CurSpLv].iNeedCoin;

            // Selected characters 0 to 3 map to their own head sprites. Any other value, including
            // a missing key, falls back to "head".
            int CurSelectedChr = TPlayerPrefs.GetInt("SelectedChr");

            switch (CurSelectedChr)
            {
                case 0:
                       for (int i = 0; i < 3; i++)
                           m_sprSelectedChr[i].spriteName = "head";
                break;
                case 1:
                        for (int i = 0; i < 3; i++)
                            m_sprSelectedChr[i].spriteName = "head_02";
                break;
                case 2:
                        for (int i = 0; i < 3; i++)
                            m_sprSelectedChr[i].spriteName = "head_03";
                break;
                case 3:
                        for (int i = 0; i < 3; i++)
                            m_sprSelectedChr[i].spriteName = "head_04";
                break;

                default:
                        for (int i = 0; i < 3; i++)
                            m_sprSelectedChr[i].spriteName = "head";
                break;

            }

            // The language title and the option-menu language entry both use the LANGUAGE text.
            m_uiLangTitle.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.LANGUAGE);
            m_uiShop.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.SHOP);
            m_uibtn_bonusbomb.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.BONUS_BOMB);
            m_uibtn_buybomb.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.BUY_BOMB);
            m_uizombies.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.ZOMBIES);
            m_uiNoads.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.NOADS);
            m_uiOption.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.OPTION);
            m_uiLanguage.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.LANGUAGE);
            m_uiSoundOnOff.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.SOUND_ONOFF);
            m_uiGameData.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.GAMEDATA);
            m_uiLoad.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.LOAD);
            m_UISave.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.SAVE);
            // Runs last so the hints use the labels and state set above.
            OncheckHandClick();
        }

        /// <summary>
        /// Raises the damage level by one without checking or charging coins. The cap test runs
        /// after the increment, so a stored 99 becomes 100, is refused, and the level stays 99.
        /// </summary>
        void LvUp_Dmg()
        {

            int CurSpLv = ObscuredPrefs.GetInt("p_current_dmg_lv");

            CurSpLv += 1;

            if (CurSpLv >= 100)
            {
                m_uiNeedCoinDmgMsg.enabled = true;

                // The cap message is a fixed string rather than text from GetList.
                m_uiNeedCoinDmgMsg.text = "FUll Level Up 100 MAX";
                return;
            }


                // The new level is stored before the labels are built, and the header rereads it
                // from prefs.
                ObscuredPrefs.SetInt("p_current_dmg_lv", CurSpLv);

            m_uiCurrentLvDmg.text = "" + CurSpLv;
            m_uiNextlvDmg.text = "" + (CurSpLv + 1);
            m_uiNeedCoinDmg.text = "" + DHGlobal.s_ScriptCSVPool.ZombieInfoTable[CurSpLv].iNeedCoin;

            // The header rereads the level from prefs, which matches CurSpLv because it was just
            // written.
            m_uiCurrentLvDmgMsg.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.DMG) + " " + m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.LV)  + ":" + ObscuredPrefs.GetInt("p_current_dmg_lv");
            m_uiCurrentDmgLv.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.DMG) + ": " + "[ff5500]" + DHGlobal.s_ScriptCSVPool.ZombieInfoTable[CurSpLv].DmgValue;


            // The balance is unchanged here. This only redraws it in the shared "X" format.
            m_uiCurrentMyCoin.text = "X" + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("MyCoin");

            OncheckHandClick();
        }

        /// <summary>
        /// Lowers the damage level by one, never below 1. A stored 0 or 1 both end up as 1, and the
        /// result is written even when it did not change.
        /// </summary>
        void LvDown_Dmg()
        {
            int CurSpLv = ObscuredPrefs.GetInt("p_current_dmg_lv");
            CurSpLv -= 1;

            if (CurSpLv <= 1)
            {
                CurSpLv = 1;
            }
          

            ObscuredPrefs.SetInt("p_current_dmg_lv", CurSpLv);

            m_uiCurrentLvDmg.text = "" + CurSpLv;
            m_uiNextlvDmg.text = "" + (CurSpLv + 1);
            m_uiNeedCoinDmg.text = "" + DHGlobal.s_ScriptCSVPool.ZombieInfoTable[CurSpLv].iNeedCoin;

            m_uiCurrentLvDmgMsg.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.DMG) + " " + m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.LV) + ":" + ObscuredPrefs.GetInt("p_current_dmg_lv");
            m_uiCurrentDmgLv.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.DMG) + ": " + "[ff5500]" + DHGlobal.s_ScriptCSVPool.ZombieInfoTable[CurSpLv].DmgValue;

            m_uiCurrentMyCoin.text = "X" + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("MyCoin");

            OncheckHandClick();
        }

        /// <summary>
        /// Raises the speed level by one without touching coins. The cap test runs before the
        /// increment, so 39 becomes 40 and 40 is refused.
        /// </summary>
        void LvUp()
        {
            int CurSpLv = ObscuredPrefs.GetInt("p_current_lv");

            if (CurSpLv >= 40)
            {
                m_uiNeedCoinMsg.enabled = true;

                m_uiNeedCoinMsg.text = "FUll Level Up 40 MAX";
                return;
            }

            // A stored level below 1 is not clamped here, so 0 becomes 1.
            CurSpLv += 1;

            ObscuredPrefs.SetInt("p_current_lv", CurSpLv);

            m_uiCurrentLv.text = "" + CurSpLv;
            m_uiNextlv.text = "" + (CurSpLv + 1);
            m_uiNeedCoin.text = "" + DHGlobal.s_ScriptCSVPool.ZombieInfoTable[CurSpLv].iNeedCoin;

            // Speed header in the form speed text ":" level text ":" and the level, read back from
            // prefs.
            m_uiCurrentLvMsg.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.SP) + ":" + m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.LV) + ":" + ObscuredPrefs.GetInt("p_current_lv");
            m_uiCurrentSpLv.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.SP) + ":" + "+[ff5500]" + (((DHGlobal.s_ScriptCSVPool.ZombieInfoTable[CurSpLv].FMovingSpeed - 50) / 50) * 100) + "%";

            m_uiCurrentMyCoin.text = "X" + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("MyCoin");

            OncheckHandClick();
        }

        /// <summary>
        /// Lowers the speed level by one with the same floor of 1 and unconditional write as
        /// LvDown_Dmg.
        /// </summary>
        void LvDown()
        {
            int CurSpLv = ObscuredPrefs.GetInt("p_current_lv");
            CurSpLv -= 1;

            if (CurSpLv <= 1)
            {
                CurSpLv = 1;
            }
            

            ObscuredPrefs.SetInt("p_current_lv", CurSpLv);

            m_uiCurrentLv.text = "" + CurSpLv;
            m_uiNextlv.text = "" + (CurSpLv + 1);
            m_uiNeedCoin.text = "" + DHGlobal.s_ScriptCSVPool.ZombieInfoTable[CurSpLv].iNeedCoin;

            // These two labels use the fixed "SP" prefix instead of the localized SP text that
            // LvUp and OnZombieLvUp use.
            m_uiCurrentLvMsg.text = "SP " + m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.LV) + ":" + ObscuredPrefs.GetInt("p_current_lv");
            m_uiCurrentSpLv.text = "SP:" + "+[ff5500]" + (((DHGlobal.s_ScriptCSVPool.ZombieInfoTable[CurSpLv].FMovingSpeed - 50) / 50) * 100) + "%";

            m_uiCurrentMyCoin.text = "X" + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("MyCoin");

            OncheckHandClick();
        }

        /// <summary>
        /// Only checks whether the next damage and speed levels are affordable and updates the
        /// warnings and sound. It writes no prefs.
        /// </summary>
        void UpdateStateDMG_SP()
        {

            int CurSelectedZombieLv = ObscuredPrefs.GetInt("p_current_dmg_lv");

            if (CurSelectedZombieLv < 1)
                CurSelectedZombieLv = 1;

            int NeedCoin = DHGlobal.s_ScriptCSVPool.ZombieInfoTable[CurSelectedZombieLv].iNeedCoin;
            int MyCoin = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("MyCoin");
            if ( NeedCoin > MyCoin)
            {
                m_uiNeedCoinDmgMsg.enabled = true;
                m_uiNeedCoinDmgMsg.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.YOU_NEED_MORE_COIN);
                // Stops at the first shortfall, so when damage is unaffordable the speed warning
                // is left as it was.
                OnEventSound(this.gameObject, ESTATE.LOOSE);
                return;
            }
            else
            {
                OnEventSound(this.gameObject, ESTATE.RATING);
                m_uiNeedCoinDmgMsg.enabled = false;
            }

            CurSelectedZombieLv = ObscuredPrefs.GetInt("p_current_lv");

            if (CurSelectedZombieLv < 1)
                CurSelectedZombieLv = 1;

             NeedCoin = DHGlobal.s_ScriptCSVPool.ZombieInfoTable[CurSelectedZombieLv].iNeedCoin;
             MyCoin = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("MyCoin");
            if ( NeedCoin > MyCoin)
            {
                m_uiNeedCoinMsg.enabled = true;

                m_uiNeedCoinMsg.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.YOU_NEED_MORE_COIN);

                OnEventSound(this.gameObject, ESTATE.LOOSE);
                return;
            }

            m_uiNeedCoinMsg.enabled = false;
            // When both tracks are affordable, RATING plays twice: once after the damage check and
            // once here.
            OnEventSound(this.gameObject, ESTATE.RATING);
        }

        /// <summary>
        /// Paid damage upgrade. It clamps the level to at least 1, refuses at 100 or more, charges
        /// the table cost at the current level, then stores level + 1. The cap is tested before the
        /// increment, so this path can reach 100.
        /// </summary>
        void OnZombieDmgLvUp()
        {
            int CurSelectedZombieLv = ObscuredPrefs.GetInt("p_current_dmg_lv");

            if (CurSelectedZombieLv < 1)
                CurSelectedZombieLv = 1;

            if (CurSelectedZombieLv >= 100)
            {
                m_uiNeedCoinDmgMsg.enabled = true;
                m_uiNeedCoinDmgMsg.text = "FUll Level Up 100 MAX";
                return;
            }
            // Example: level 5 with a table cost of 300 and a balance of 1000 leaves 700 coins and
            // level 6. The label then shows the cost at level 6.
            int NeedCoin = DHGlobal.s_ScriptCSVPool.ZombieInfoTable[CurSelectedZombieLv].iNeedCoin;
            int MyCoin = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("MyCoin");
            if ( NeedCoin > MyCoin)
            {
                m_uiNeedCoinDmgMsg.enabled = true;
                m_uiNeedCoinDmgMsg.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.YOU_NEED_MORE_COIN);

                OnEventSound(this.gameObject, ESTATE.LOOSE);
                return;
            }
            else
            {
                OnEventSound(this.gameObject, ESTATE.RATING);
                m_uiNeedCoinDmgMsg.enabled = false;
            }

            // The balance check above guarantees the cost is at most the balance. The clamp keeps
            // the stored balance from going below zero.
            MyCoin -= NeedCoin;
            if (MyCoin < 0)
                MyCoin = 0;

            // Coins are written before the level. Both go to ObscuredPrefs and are redrawn
            // afterwards.
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("MyCoin", MyCoin);
            CurSelectedZombieLv += 1;

            ObscuredPrefs.SetInt("p_current_dmg_lv", CurSelectedZombieLv);

            m_uiCurrentLvDmg.text = "" + CurSelectedZombieLv;
            m_uiNextlvDmg.text = "" + (CurSelectedZombieLv + 1);
            // After the increment the shown cost becomes the table entry at the new level, which
            // is the price of the next upgrade.
            m_uiNeedCoinDmg.text = "" + DHGlobal.s_ScriptCSVPool.ZombieInfoTable[CurSelectedZombieLv].iNeedCoin;

            m_uiCurrentLvDmgMsg.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.DMG) + " " + m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.LV) + ":" + ObscuredPrefs.GetInt("p_current_dmg_lv");
            m_uiCurrentDmgLv.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.DMG) + ": " + "[ff5500]" + DHGlobal.s_ScriptCSVPool.ZombieInfoTable[CurSelectedZombieLv].DmgValue;

            m_uiCurrentMyCoin.text = "X" + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("MyCoin");

            OncheckHandClick();
        }

        /// <summary>
        /// Paid speed upgrade with the same steps as OnZombieDmgLvUp. The cap is 40, tested before
        /// the increment, so 39 can still be bought and 40 is the highest level reached.
        /// </summary>
        void OnZombieLvUp()
        {
            int CurSelectedZombieLv = ObscuredPrefs.GetInt("p_current_lv");

            if (CurSelectedZombieLv < 1)
                CurSelectedZombieLv = 1;

            if (CurSelectedZombieLv >= 40)
            {
                m_uiNeedCoinMsg.enabled = true;

                m_uiNeedCoinMsg.text = "FUll Level Up 40 MAX";
                return;
            }
            int NeedCoin = DHGlobal.s_ScriptCSVPool.ZombieInfoTable[CurSelectedZombieLv].iNeedCoin;
            int MyCoin = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("MyCoin");
            if ( NeedCoin > MyCoin)
            {
                m_uiNeedCoinMsg.enabled = true;
                m_uiNeedCoinMsg.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.YOU_NEED_MORE_COIN);

                OnEventSound(this.gameObject, ESTATE.LOOSE);
                return;
            }

            // Success plays RATING only after the level passes the cap and the balance checks.
            // Refusals play LOOSE or show the cap text with no sound.
            m_uiNeedCoinMsg.enabled = false;
            OnEventSound(this.gameObject, ESTATE.RATING);
            MyCoin -= NeedCoin;
            if (MyCoin < 0)
                MyCoin = 0;
            
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("MyCoin", MyCoin);
            CurSelectedZombieLv += 1;

            ObscuredPrefs.SetInt("p_current_lv", CurSelectedZombieLv);

            m_uiCurrentLv.text = "" + CurSelectedZombieLv;
            m_uiNextlv.text = "" + (CurSelectedZombieLv + 1);
            m_uiNeedCoin.text = "" + DHGlobal.s_ScriptCSVPool.ZombieInfoTable[CurSelectedZombieLv].iNeedCoin;

            m_uiCurrentLvMsg.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.SP) + ":" + m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.LV) + ":" + ObscuredPrefs.GetInt("p_current_lv");
            m_uiCurrentSpLv.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.SP)  + ":" + "+[ff5500]" + (((DHGlobal.s_ScriptCSVPool.ZombieInfoTable[CurSelectedZombieLv].FMovingSpeed - 50) / 50) * 100) + "%";

            m_uiCurrentMyCoin.text = "X" + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("MyCoin");

            OncheckHandClick();
        }

        /// <summary>
        /// Application.LoadLevel does not end this method, so the banner call after it still runs
        /// in this frame.
        /// </summary>
        void OnExit_Shop()
        {
            OnEventSound(this.gameObject, ESTATE.BUTTON);
            Application.LoadLevel("StageListScene");

            DHGlobal.Instance.OnShowRevmoBanner();
        }

        /// <summary>
        /// Asks for an ad only when no bombs are held. "OnUnityAdStart" is posted with ADS_ONE to
        /// tell this request apart from the ad-coin request.
        /// </summary>
        void OnAdsBombonus()
        {
            OnEventSound(this.gameObject, ESTATE.BUTTON);
            if (TPlayerPrefs.GetInt("BombItem", 0) <= 0)
            {
                DHNotificationCenter.instance.PostNotification("OnUnityAdStart", eHeyzapState.ADS_ONE);
            }
        }

        /// <summary>
        /// The assignment inside the argument stores the product id in DHGlobal and passes the same
        /// string to purchaseProduct.
        /// </summary>
        void Buy10000Coin()
        {
            OnEventSound(this.gameObject, ESTATE.BUTTON);
            GoogleIAB.purchaseProduct(DHGlobal.Instance.strProductId = "coin_10000");
        }

        void NoAds()
        {
            OnEventSound(this.gameObject, ESTATE.BUTTON);
            GoogleIAB.purchaseProduct(DHGlobal.Instance.strProductId = "noads");
        }

        /// <summary>
        /// The payload must be a boxed ESTATE. Notifications call this, and BuyBombByCoin also
        /// calls it directly. Cases not listed are ignored.
        /// </summary>
        void OnCheckInApp(System.Object InSucess)
        {

            ESTATE EResult = (ESTATE)InSucess;

            switch (EResult)
            {
                // A failed no-ads purchase changes nothing.
                case ESTATE.NO_ADS_FAIL:

                    break;
                case ESTATE.NO_ADS_SUCEESS:
                    // noads is set to 1 just before the check, so the grey-out branch is the one
                    // that runs.
                    TPlayerPrefs.SetInt("noads", 1);
                    if (TPlayerPrefs.GetInt("noads", 0) >= 1)
                        {
                            m_objNoAds.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                        }
                         else
                        {
                            m_objNoAds.SetActive(true);
                        }


                    break;
                case ESTATE.GET_BONUS_BOMB:
                    // Turns off the collider so the button can no longer be clicked, and greys it
                    // to half alpha.
                    m_objFreeBombByAds.GetComponent<BoxCollider2D>().enabled = false;
                    m_objFreeBombByAds.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);


                    break;
                case ESTATE.GET_COIN_500:
                    // Credits 500 coins to the stored balance, then redraws it and the hints.
                    int MyCoin = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("MyCoin");
                    MyCoin += 500;
                    CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("MyCoin", MyCoin);
                    m_uiCurrentMyCoin.text = "X" + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("MyCoin");
                    OncheckHandClick();

                    break;
                case ESTATE.BUY_10000_COIN_SUCCESS:
                    // Only redraws the label from the stored balance. No coins are added in this
                    // case.
                    m_uiCurrentMyCoin.text = "X" + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("MyCoin");


                    break;
                case ESTATE.BUY_CHARACTER_1:
                                 // Marks character 1 as bought, closes the confirm popup and
                                 // reruns InitilizeBuyCharacter so its lock is hidden and its
                                 // price greyed.
                                 CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("chr_bought_1", 1);
                                 m_objBuySelectedChr.SetActive(false);
                                 InitilizeBuyCharacter();
                        OnEventSound(this.gameObject, ESTATE.WIN_SOUND);


                    break;
                case ESTATE.BUY_CHARACTER_2:
                                 CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("chr_bought_2", 1);
                                 m_objBuySelectedChr.SetActive(false);
                                 InitilizeBuyCharacter();
                        OnEventSound(this.gameObject, ESTATE.WIN_SOUND);



                    break;
                case ESTATE.BUY_CHARACTER_3:
                                 CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("chr_bought_3", 1);
                                 m_objBuySelectedChr.SetActive(false);
                                 InitilizeBuyCharacter();
                        OnEventSound(this.gameObject, ESTATE.WIN_SOUND);


                    break;
            }

        }

        /// <summary>
        /// Waits to the end of the frame, then sets "noads" to 1 and greys the button, like the
        /// NO_ADS_SUCEESS case.
        /// </summary>
        IEnumerator OnBuyDone()
        {
            OnEventSound(this.gameObject, ESTATE.BUTTON);
            yield return new WaitForEndOfFrame();
            TPlayerPrefs.SetInt("noads", 1);
            if (TPlayerPrefs.GetInt("noads", 0) >= 1)
            {
                m_objNoAds.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            }
            else
            {
                m_objNoAds.SetActive(true);
            }
        }
        /// <summary>
        /// Opens the character list and immediately refreshes its lock and price state from stored
        /// purchases.
        /// </summary>
        void OnBuyZombie()
        {
            OnEventSound(this.gameObject, ESTATE.BUTTON);

            int MyCoin = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("MyCoin");
            m_objBuyChrList.SetActive(true);
            InitilizeBuyCharacter();
        }

        void InitilizeBuyCharacter()
        {
            // A missing language reads as SystemLanguage.Unknown and falls into the default
            // branch, which uses the same English sprites as English.
            SystemLanguage Lang = (SystemLanguage)TPlayerPrefs.GetInt("language",(int)SystemLanguage.Unknown);

                          switch (Lang)
                          {
                              case SystemLanguage.Korean:

                                              // Entries 0 and 1 share one sprite and entry 2 uses
                                              // the second one, in both language branches.
                                              m_sprCoin[0].spriteName = "attack_K_1";
                                              m_sprCoin[1].spriteName = "attack_K_1";
                                              m_sprCoin[2].spriteName = "attack_K_2";
                                 break;
                              case SystemLanguage.English:

                                              m_sprCoin[0].spriteName = "attack_E_1";
                                              m_sprCoin[1].spriteName = "attack_E_1";
                                              m_sprCoin[2].spriteName = "attack_E_2";

                              break;
                              default:

                                              m_sprCoin[0].spriteName = "attack_E_1";
                                              m_sprCoin[1].spriteName = "attack_E_1";
                                              m_sprCoin[2].spriteName = "attack_E_2";
                              break;
                          }
            

            // Covers characters 1 to 3 only. A value of 0 or a missing "chr_bought_n" key leaves
            // that character locked.
            for (int i =0; i< 3; i++)
            {
                if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("chr_bought_"+(i+1)) <= 0)
                {
                    m_sprLock[i].enabled = true;
                }
                else
                {
                    // Bought characters lose their lock, and their coin sprite and price are
                    // greyed to half alpha.
                    m_sprLock[i].enabled = false;
                    m_sprCoin[i].color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                    m_uiPrice[i].color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                }
            }
        }
        /// <summary>
        /// The argument is the character number as text. int.Parse throws FormatException on
        /// anything else.
        /// </summary>
        void OnChrBuy(System.String InStr)
        {
         OnEventSound(this.gameObject, ESTATE.BUTTON);
            int SelectedChr = int.Parse(InStr);

            // A character that is already bought does nothing. Otherwise the choice is remembered
            // and the confirm popup opens.
            if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("chr_bought_" + SelectedChr) > 0)
            {
            }
            else
            {
                int MyCoin = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("MyCoin");
                {
					// Stored so that BuyChrByCoin, fired from the confirm popup, knows which
					// product to buy.
					this.SelectedChrIndex = SelectedChr;
					// Characters 1 and 2 use the BUY_099 text and any other number uses BUY_2.
					// Replace turns the literal backslash-n in the text into real line breaks.
					if(SelectedChr == 1 || SelectedChr == 2)
						m_uiBuyMsg.text  =  m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.BUY_099).Replace("\\n", "\n");
					else
						m_uiBuyMsg.text  =  m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.BUY_2).Replace("\\n", "\n");
					m_objBuySelectedChr.SetActive(true);
                }
            }

        }

        /// <summary>
        /// Starts a GoogleIAB purchase for characters 1 to 3 and records the product id in
        /// DHGlobal. The result comes back through OnCheckInApp as BUY_CHARACTER_n.
        /// </summary>
        void BuyChrByCoin()
        {
            OnEventSound(this.gameObject, ESTATE.BUTTON);
			if(this.SelectedChrIndex == 1) 
			{
				GoogleIAB.purchaseProduct(DHGlobal.Instance.strProductId = "chr_bought_1");
			}
			else if(this.SelectedChrIndex == 2)
			{
				GoogleIAB.purchaseProduct(DHGlobal.Instance.strProductId = "chr_bought_2");
			}
			else if(this.SelectedChrIndex == 3)
			{
				GoogleIAB.purchaseProduct(DHGlobal.Instance.strProductId = "chr_bought_3");
			}
        }

        /// <summary>
        /// Closes only the confirm popup and leaves the list open.
        /// </summary>
        void BuyExitSelectedChr()
        {
         OnEventSound(this.gameObject, ESTATE.BUTTON);
            m_objBuySelectedChr.SetActive(false);
        }

        /// <summary>
        /// Closes the list and also the confirm popup, so neither stays open on its own.
        /// </summary>
        void BuyChrListExit()
        {
         OnEventSound(this.gameObject, ESTATE.BUTTON);
            m_objBuyChrList.SetActive(false);
            m_objBuySelectedChr.SetActive(false);
        }

        #endregion Unity/C#/ Method Functions


        /// <summary>
        /// Flips the stored BGM flag and the sprite, then reads the flag back to decide whether to
        /// stop or start the music.
        /// </summary>
        void OnSoundOnOff()
        {
         OnEventSound(this.gameObject, ESTATE.BUTTON);
         // A false or missing flag is treated as off, so the first press turns music on.
         if (!TPlayerPrefs.GetBool("BGM"))
            {
                m_sprSound.spriteName = "sound_on";
             TPlayerPrefs.SetBool("BGM",true);
            }
         else
            {
                m_sprSound.spriteName = "sound_off";
             TPlayerPrefs.SetBool("BGM", false);
            }

         if (!TPlayerPrefs.GetBool("BGM"))
            {
            m_SoundManager.BGMSoundStop();
            }
            else
            {
            m_SoundManager.BGMSoundPlay();
            }
        }
        
        void OnAchieve()
        {
            OnEventSound(this.gameObject, ESTATE.BUTTON);
            DHGlobal.Instance.ShowAchievementsUI();
        }

        void OnLeaderBoard()
        {
            OnEventSound(this.gameObject, ESTATE.BUTTON);
            DHGlobal.Instance.ShowLeaderboardUI();
        }

        /// <summary>
        /// Plays RATING instead of the button sound, then loads the game scene.
        /// </summary>
        void OnGameStart()
        {
         OnEventSound(this.gameObject, ESTATE.RATING);
         Application.LoadLevel("EnterGameScene");
        }



        /// <summary>
        /// Allows three ad-for-coin requests, counted in "nCountAdsCoin". With a count of 2, a
        /// press stores 3 and posts the ad request. The next press shows the limit message instead.
        /// </summary>
        void OnWatchAdsGetCoin()
        {
            OnEventSound(this.gameObject, ESTATE.BUTTON);

            if (TPlayerPrefs.GetInt("nCountAdsCoin", 0) < 3)
            {
                int nCountAdsCoin = TPlayerPrefs.GetInt("nCountAdsCoin", 0);
                // The counter goes up before the ad is requested, so a request counts even if no
                // reward follows.
                nCountAdsCoin += 1;

                TPlayerPrefs.SetInt("nCountAdsCoin", nCountAdsCoin);
                DHNotificationCenter.instance.PostNotification("OnUnityAdStart", eHeyzapState.ADS_TWO);
            }
            else
            {
                m_uiNeedCoin_BuyBomb.enabled = true;
                // The limit text is shown in the bomb-purchase warning label. Literal backslash-n
                // sequences become line breaks.
                m_uiNeedCoin_BuyBomb.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.EXCEED_WHATCH).Replace("\\n", "\n");
            }



        }

                    /// <summary>
                    /// Spends GetBomb_Price coins for three bombs when none are held. It reuses the
                    /// GET_BONUS_BOMB handling to grey out the free-bomb button.
                    /// </summary>
                    void BuyBombByCoin()
                {
                    // WIN_SOUND plays before any check, so it also plays when the purchase is
                    // refused.
                    OnEventSound(this.gameObject, ESTATE.WIN_SOUND);
                        int MyCoin = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("MyCoin");
                        // With bombs in hand nothing is charged, as in the game's own bomb purchase.
                        if (TPlayerPrefs.GetInt("BombItem", 0) > 0)
                            return;
                        // Example: 400 coins against the 500 price shows the need-more-coin text
                        // and plays LOOSE, and nothing is charged.
                        if (GetBomb_Price > MyCoin)
                        {
                            m_uiNeedCoin_BuyBomb.enabled = true;
                            m_uiNeedCoin_BuyBomb.text = m_ZTLoadItemShopTxt.GetList(eTXT_ItemShop.YOU_NEED_MORE_COIN);
                            OnEventSound(this.gameObject, ESTATE.LOOSE);
                            return;
                        }
                        m_uiNeedCoin_BuyBomb.enabled = false;
                            // Example: 1200 coins becomes 700. The label is drawn from the local
                            // value, which equals what was just stored.
                            MyCoin -= GetBomb_Price;
                            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("MyCoin", MyCoin);
                            m_uiCurrentMyCoin.text = "X" + MyCoin;
                            // Gives three bombs. This also blocks further coin purchases and the
                            // ad bonus until Start resets the count.
                            TPlayerPrefs.SetInt("BombItem", 3);
                            // The enum value is boxed to object for the call, which the cast at
                            // the top of OnCheckInApp expects.
                            OnCheckInApp(ESTATE.GET_BONUS_BOMB);
                }

                void BuyBombExit()
                {
                    // Only plays the button sound. No popup is closed here.
                    OnEventSound(this.gameObject, ESTATE.BUTTON);
                }
        /// <summary>
        /// Escape closes one popup per press in order: language, option, purchase confirm,
        /// character list. With none open it loads StageListScene.
        /// </summary>
        void LateUpdate()
        {

            if (Input.GetKeyDown(KeyCode.Escape))
            {       
                // The language popup is checked first, so it closes before the option popup behind
                // it.
                if(m_objLanguagePopUp.activeInHierarchy)
                {
                    OnExit_language();
                    return;
                }

                if(m_objOptionPopUp.activeInHierarchy)
                {
                    Option_Exit();
                    return;
                }

                if(m_objOptionPopUp.activeInHierarchy)
                {
                    Option_Exit();
                    return;
                }

               // The confirm popup is checked before the list, so the first press closes only the
               // confirm popup.
               if (m_objBuySelectedChr.activeInHierarchy)
               {
                   BuyExitSelectedChr();
                   return;
               }

               if (m_objBuyChrList.activeInHierarchy)
               {
                   BuyChrListExit();
                   return;
               }

                // Unlike OnExit_Shop, this path plays no sound and makes no banner call.
                Application.LoadLevel("StageListScene");
            }
        }

        /// <summary>
        /// Saves only when the app is going into pause. Resuming triggers no save.
        /// </summary>
        protected void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                DHGlobal.Instance.SaveDataAll();

            }
        }
        /// <summary>
        /// Saves once more on quit through the same DHGlobal call.
        /// </summary>
        protected void OnApplicationQuit()
        {
            DHGlobal.Instance.SaveDataAll();
        }



        //======  테스트용 ======   
        void OnReset()
        {
            // Resets to a fresh profile: character 0 marked bought, characters 1 to 3 not bought,
            // no-ads off, zero coins, both levels at 1 and the scenario flag false.
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("chr_bought_0", 1);
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("chr_bought_1", 0);
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("chr_bought_2", 0);
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("chr_bought_3", 0);
            TPlayerPrefs.SetInt("noads", 0);

            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("MyCoin", 0);
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("p_current_lv", 1);
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("p_current_dmg_lv", 1);
            TPlayerPrefs.SetBool("bSinario", false);

            // i runs from 1 to 99, so the keys cleared are ClearStage_2 to ClearStage_100.
            // ClearStage_1 is left unchanged.
            for (int i = 1; i < 100; i++)
            {
                TPlayerPrefs.SetInt("ClearStage_" + (i + 1), 0);
            }

            // Persists the reset. The visible labels keep their old values until something calls
            // OnCurrentSelectedZombie.
            DHGlobal.Instance.SaveDataAll();  

        }
    }
}
