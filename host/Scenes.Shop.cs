// The item shop scene.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static void ItemShop()
    {
        GameObject root = Root();
        GameObject shop = Obj("ItemShop", root);
        Add<ZTLoadItemShopTxt>(shop);
        Add<UnityAd_ItemShop>(shop);
        Add<Prime31.IOS_ANDROID_EventListener>(shop);
        // Four components share the shop object; the shop and event listener classes come from the
        // Prime31 namespace.
        Prime31.ZTItemShop m = Add<Prime31.ZTItemShop>(shop);

        // No Fill runs in this scene, so any ZTItemShop field not assigned below keeps its default
        // value.
        m.m_uiShop = Label("m_uiShop", shop);
        m.m_uiCurrentMyCoin = Label("m_uiCurrentMyCoin", shop);
        m.DebugMsg = Label("DebugMsg", shop);
        m.m_sprSelectedChr = new UISprite[3];
        for (int i = 0; i < 3; i++) m.m_sprSelectedChr[i] = Sprite("m_sprSelectedChr" + i, shop);

        // speed and damage upgrades, bought with coins or stepped for free
        GameObject speed = Obj("Speed", shop);
        m.m_uiCurrentSpLv = Label("m_uiCurrentSpLv", speed);
        m.m_uiCurrentLvMsg = Label("m_uiCurrentLvMsg", speed);
        m.m_uiCurrentLv = Label("m_uiCurrentLv", speed);
        m.m_uiNextlv = Label("m_uiNextlv", speed);
        m.m_uiNeedCoin = Label("m_uiNeedCoin", speed);
        m.m_uiNeedCoinMsg = Label("m_uiNeedCoinMsg", speed);
        // The hand sprite is a child of the OnZombieLvUp button inside the Speed group. The damage
        // group below repeats this with OnZombieDmgLvUp.
        m.m_objHandClick_Sp = Sprite("m_objHandClick_Sp", Button("OnZombieLvUp", speed), "hand").gameObject;
        Buttons(speed, "LvUp", "LvDown");

        GameObject dmg = Obj("Damage", shop);
        m.m_uiCurrentDmgLv = Label("m_uiCurrentDmgLv", dmg);
        m.m_uiCurrentLvDmgMsg = Label("m_uiCurrentLvDmgMsg", dmg);
        m.m_uiCurrentLvDmg = Label("m_uiCurrentLvDmg", dmg);
        m.m_uiNextlvDmg = Label("m_uiNextlvDmg", dmg);
        m.m_uiNeedCoinDmg = Label("m_uiNeedCoinDmg", dmg);
        m.m_uiNeedCoinDmgMsg = Label("m_uiNeedCoinDmgMsg", dmg);
        m.m_objHandClick_Dmg = Sprite("m_objHandClick_Dmg", Button("OnZombieDmgLvUp", dmg), "hand").gameObject;
        Buttons(dmg, "LvUp_Dmg", "LvDown_Dmg");

        // bombs, ads, purchases
        m.m_objFreeBombByAds = Button("OnAdsBombonus", shop);
        // This button gets a BoxCollider2D on top of the BoxCollider that Button gives every
        // button.
        Add<BoxCollider2D>(m.m_objFreeBombByAds);
        Add<UISprite>(m.m_objFreeBombByAds).spriteName = "btn_bonusbomb";
        m.m_uibtn_bonusbomb = Label("m_uibtn_bonusbomb", m.m_objFreeBombByAds);
        m.m_objBuyBombByCoin = Button("BuyBombByCoin", shop);
        m.m_uibtn_buybomb = Label("m_uibtn_buybomb", m.m_objBuyBombByCoin);
        // The price labels sit directly under the shop, not under their buttons.
        m.m_uiNeedCoin_BuyBomb = Label("m_uiNeedCoin_BuyBomb", shop);
        Button("BuyBombExit", shop);
        m.m_coinAds = Button("OnWatchAdsGetCoin", shop);
        Add<UISprite>(m.m_coinAds).spriteName = "btn_coinads";
        m.m_objNoAds = Button("NoAds", shop);
        Add<UISprite>(m.m_objNoAds).spriteName = "btn_noads";
        m.m_uiNoads = Label("m_uiNoads", m.m_objNoAds);
        m.m_uiNeedCoin_NoAds = Label("m_uiNeedCoin_NoAds", shop);
        Button("Buy10000Coin", shop);
        m.m_objBuyZombieByCoin = Button("OnBuyZombie", shop);
        m.m_uizombies = Label("m_uizombies", m.m_objBuyZombieByCoin);
        m.m_uiNeedCoin_ZombiLiset = Label("m_uiNeedCoin_ZombiLiset", shop);
        Buttons(shop, "Option", "OnAchieve", "OnLeaderBoard", "OnGameStart", "OnExit_Shop");

        // the character list and its confirm popup
        m.m_objBuyChrList = Obj("m_objBuyChrList", shop);
        m.m_sprLock = new UISprite[3];
        m.m_sprCoin = new UISprite[3];
        m.m_uiPrice = new UILabel[3];
        for (int i = 0; i < 3; i++)
        {
            // The parameter i+1 names the buttons OnChrBuy1..OnChrBuy3 and passes 1..3 with the
            // click. Character i shows head_0(i+2); for example, i = 0 gives head_02.
            GameObject chr = Button("OnChrBuy", m.m_objBuyChrList, (i + 1).ToString());
            Add<UISprite>(chr).spriteName = "head_0" + (i + 2);
            m.m_sprCoin[i] = Sprite("m_sprCoin" + i, chr);
            m.m_uiPrice[i] = Label("m_uiPrice" + i, chr);
            // The first two characters are priced at $0.99 and the third at $1.99.
            m.m_uiPrice[i].text = i < 2 ? "$0.99" : "$1.99";
            m.m_sprLock[i] = Sprite("m_sprLock" + i, chr, "lock");
        }
        Button("BuyChrListExit", m.m_objBuyChrList);
        m.m_objBuySelectedChr = Obj("m_objBuySelectedChr", shop);
        m.m_uiBuyMsg = Label("m_uiBuyMsg", m.m_objBuySelectedChr);
        Buttons(m.m_objBuySelectedChr, "BuyChrByCoin", "BuyExitSelectedChr");

        // the option popup and the language popup it opens
        m.m_objOptionPopUp = Obj("m_objOptionPopUp", shop);
        m.m_uiOption = Label("m_uiOption", m.m_objOptionPopUp);
        m.m_uiSoundOnOff = Label("m_uiSoundOnOff", m.m_objOptionPopUp);
        // The sound icon is the UISprite on the OnSoundOnOff button itself, not on a child.
        m.m_sprSound = Add<UISprite>(Button("OnSoundOnOff", m.m_objOptionPopUp));
        m.m_uiLanguage = Label("m_uiLanguage", m.m_objOptionPopUp);
        Button("OnLanguageSelect", m.m_objOptionPopUp);
        m.m_uiGameData = Label("m_uiGameData", m.m_objOptionPopUp);
        // The save and load labels are children of their buttons, so each is found under the
        // button's name.
        m.m_UISave = Label("m_UISave", Button("OnSave", m.m_objOptionPopUp));
        m.m_uiLoad = Label("m_uiLoad", Button("OnLoad", m.m_objOptionPopUp));
        Buttons(m.m_objOptionPopUp, "OnReset", "Option_Exit");
        // The language popup is a sibling of the option popup under the shop, not a child of it.
        m.m_objLanguagePopUp = Obj("m_objLanguagePopUp", shop);
        m.m_uiLangTitle = Label("m_uiLangTitle", m.m_objLanguagePopUp);
        Buttons(m.m_objLanguagePopUp, "KoreanBtn", "EnglishBtn", "OnExit_language");
    }
}
