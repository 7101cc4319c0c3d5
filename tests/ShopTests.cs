// The item shop, purchases, cloud save, saving across a restart and sound, played through the
// host's scenes; and the shop rules they rest on.
using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using Prime31;
using UnityEngine;
using Xunit;
using static Play;

public class ShopTests
{
    /// <summary>
    /// Starts the shop, optionally on an existing save folder so that a second start reads what the
    /// first wrote. It waits 0.1 s so the scene's start-up has run before any checks.
    /// </summary>
    static Play Shop(Action before = null, string dir = null)
    {
        Play play = new Play("ItemShopScene", dir: dir, before: before);
        play.Do("wait 0.1");
        return play;
    }

    /// <summary>
    /// A label counts as shown only when the widget is enabled and its object is active in the
    /// hierarchy; either one alone can hide it.
    /// </summary>
    static bool Shown(string name) { UIWidget w = Play.Get<UIWidget>(name); return w.enabled && w.gameObject.activeInHierarchy; }
    static int Coins { get { return ObscuredPrefs.GetInt("MyCoin"); } }
    static System.Collections.IList Observers(string name)
    {
        // Reads the notification centre's private notifications dictionary by reflection and
        // returns the observer list for one name. The main shop test uses it to check that leaving
        // the shop leaves no OnMessage observer.
        object all = typeof(DHNotificationCenter).GetField("notifications", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(DHNotificationCenter.instance);
        return (System.Collections.IList)((System.Collections.IDictionary)all)[name];
    }
    /// <summary>
    /// The price to upgrade from a level is the iNeedCoin of the ZombieInfoTable row at that same
    /// level.
    /// </summary>
    static int NeedCoin(int level) { return DHGlobal.s_ScriptCSVPool.ZombieInfoTable[level].iNeedCoin; }

    [Fact]
    public void ItemShopUpgradesBombsLanguagePopupsAndLeaving()
    {
        Play play = Shop();
        // A new save has no coins, so the first upgrade click fails: the loose sound plays, the
        // level stays 1 and the need-coins message shows. A bomb purchase fails the same way.
        Assert.Equal("X0", Text("m_uiCurrentMyCoin"));
        Assert.Equal("DMG LV:1", Text("m_uiCurrentLvDmgMsg"));
        Assert.Equal("" + NeedCoin(1), Text("m_uiNeedCoinDmg"));
        Assert.Contains("Sound: Sound/Fx/loose", play.Do("click OnZombieDmgLvUp"));
        Assert.Equal(1, ObscuredPrefs.GetInt("p_current_dmg_lv"));
        Assert.True(Shown("m_uiNeedCoinDmgMsg"));
        Assert.Equal("You need more coins!", Text("m_uiNeedCoinDmgMsg"));
        play.Do("click BuyBombByCoin");
        Assert.Equal(0, TPlayerPrefs.GetInt("BombItem"));
        Assert.Equal("You need more coins!", Text("m_uiNeedCoin_BuyBomb"));

        // Two coin videos pay 500 each. The two upgrades then each cost NeedCoin(1); for example,
        // a price of 100 would leave 800.
        play.Do("click OnWatchAdsGetCoin", "wait 0.1", "click OnWatchAdsGetCoin", "wait 0.1");
        play.Do("click OnZombieDmgLvUp", "click OnZombieLvUp");
        Assert.Equal(1000 - 2 * NeedCoin(1), Coins);
        Assert.Equal("X" + Coins, Text("m_uiCurrentMyCoin"));
        Assert.Equal("DMG LV:2", Text("m_uiCurrentLvDmgMsg"));
        Assert.Equal("2", Text("m_uiCurrentLv"));
        Assert.False(Shown("m_uiNeedCoinDmgMsg"));
        Assert.True(Active("m_objHandClick_Dmg"));

        // The LvUp and LvDown buttons step levels without coins. Speed goes from 2 to 4, and
        // damage goes from 2 to 1, with the second down step leaving it at 1.
        play.Do("click LvUp", "click LvUp", "click LvDown_Dmg", "click LvDown_Dmg");
        Assert.Equal(4, ObscuredPrefs.GetInt("p_current_lv"));
        Assert.Equal(1, ObscuredPrefs.GetInt("p_current_dmg_lv"));
        Assert.Equal("1", Text("m_uiCurrentLvDmg"));

        int coins = Coins;
        // One bomb purchase costs 500 and gives 3 bombs. The second click, made while 3 bombs are
        // held, charges nothing.
        play.Do("click BuyBombByCoin", "click BuyBombByCoin");
        Assert.Equal(coins - 500, Coins);
        Assert.Equal("X" + Coins, Text("m_uiCurrentMyCoin"));
        Assert.False(Shown("m_uiNeedCoin_BuyBomb"));
        Assert.Equal(3, TPlayerPrefs.GetInt("BombItem"));

        // The sound button flips BGM and its sprite. Turning it back on and picking Korean
        // relabels the open shop at once, including the localised buy prompt with its price.
        play.Do("click Option", "click OnSoundOnOff");
        Assert.False(TPlayerPrefs.GetBool("BGM"));
        Assert.Equal("sound_off", Play.Get<UISprite>("OnSoundOnOff").spriteName);
        play.Do("click OnSoundOnOff", "click OnLanguageSelect", "click KoreanBtn");
        Assert.True(TPlayerPrefs.GetBool("BGM"));
        Assert.Equal("상점", Text("m_uiShop"));
        Assert.Equal("언어", Text("m_uiLangTitle"));
        Assert.Equal("공격력 레벨:1", Text("m_uiCurrentLvDmgMsg"));
        Assert.Equal("무료 폭탄", Text("m_uibtn_bonusbomb"));
        play.Do("click OnBuyZombie", "click OnChrBuy3");
        Assert.Equal("이 좀비를\n$1.99에 구매할까요?", Text("m_uiBuyMsg"));

        // Escape closes the topmost popup first: language, then option, then the
        // selected-character prompt, then the character list. None of these leaves the scene.
        string[] popups = { "m_objLanguagePopUp", "m_objOptionPopUp", "m_objBuySelectedChr", "m_objBuyChrList" };
        for (int i = 0; i < popups.Length; i++)
        {
            Assert.True(Active(popups[i]));
            play.Do("key Escape");
            Assert.False(Active(popups[i]));
            Assert.Equal("ItemShopScene", Application.loadedLevelName);
        }
        // Reset in the option popup brings coins back to 0 and the speed level back to 1.
        play.Do("click Option", "click OnReset");
        Assert.Equal(0, Coins);
        Assert.Equal(1, ObscuredPrefs.GetInt("p_current_lv"));

        play.Do("click OnGameStart", "wait 0.1");
        Assert.Equal("EnterGameScene", Application.loadedLevelName);
        // Leaving by the exit button or by Escape goes to the stage list, and the OnMessage
        // observer list is empty afterwards.
        Shop().Do("click OnExit_Shop", "wait 0.1");
        Assert.Equal("StageListScene", Application.loadedLevelName);
        Assert.Empty(Observers("OnMessage"));
        Shop().Do("key Escape", "wait 0.1");
        Assert.Equal("StageListScene", Application.loadedLevelName);
    }

    [Fact]
    public void UpgradePriceIsTheRowOfTheCurrentLevel()
    {
        Play play = Shop();
        // Prices come from the current level's row. Damage at 5 costs NeedCoin(5) and then shows
        // NeedCoin(6); speed at 30 costs NeedCoin(30) and then shows NeedCoin(31). The prefs are
        // set after the scene starts, ahead of the clicks.
        ObscuredPrefs.SetInt("MyCoin", 100000);
        ObscuredPrefs.SetInt("p_current_dmg_lv", 5);
        ObscuredPrefs.SetInt("p_current_lv", 30);
        play.Do("click OnZombieDmgLvUp");
        Assert.Equal(100000 - NeedCoin(5), Coins);
        Assert.Equal(6, ObscuredPrefs.GetInt("p_current_dmg_lv"));
        Assert.Equal("" + NeedCoin(6), Text("m_uiNeedCoinDmg"));
        play.Do("click OnZombieLvUp");
        Assert.Equal(100000 - NeedCoin(5) - NeedCoin(30), Coins);
        Assert.Equal("" + NeedCoin(31), Text("m_uiNeedCoin"));
    }

    [Fact]
    public void DamageStopsAt100AndSpeedAt40()
    {
        Play play = Shop();
        ObscuredPrefs.SetInt("MyCoin", 100000);
        ObscuredPrefs.SetInt("p_current_dmg_lv", 100);
        ObscuredPrefs.SetInt("p_current_lv", 40);
        // At damage 100 and speed 40, the paid upgrades charge nothing and show the MAX messages.
        play.Do("click OnZombieDmgLvUp", "click OnZombieLvUp");
        Assert.Equal(100000, Coins);
        Assert.Equal("FUll Level Up 100 MAX", Text("m_uiNeedCoinDmgMsg"));
        Assert.Equal("FUll Level Up 40 MAX", Text("m_uiNeedCoinMsg"));
        Assert.Equal(40, ObscuredPrefs.GetInt("p_current_lv"));

        // the free steps: damage never reaches 100, speed stops at 40
        ObscuredPrefs.SetInt("p_current_dmg_lv", 98);
        ObscuredPrefs.SetInt("p_current_lv", 39);
        // From 98, two damage steps reach only 99. From 39, two speed steps reach 40 and stay
        // there.
        play.Do("click LvUp_Dmg", "click LvUp_Dmg", "click LvUp", "click LvUp");
        Assert.Equal(99, ObscuredPrefs.GetInt("p_current_dmg_lv"));
        Assert.Equal(40, ObscuredPrefs.GetInt("p_current_lv"));
    }

    [Fact]
    public void CoinAdsPayAtMostThreeTimes()
    {
        Play play = Shop();
        // Three videos pay 500 each, 1500 in all.
        string log = play.Do("click OnWatchAdsGetCoin", "wait 0.1", "click OnWatchAdsGetCoin", "wait 0.1",
            "click OnWatchAdsGetCoin", "wait 0.1");
        Assert.Equal(1500, Coins);
        // Splitting on the marker yields one more part than there are matches, so the subtraction
        // counts exactly three shown videos.
        Assert.Equal(3, log.Split("[Heyzap] rewarded video shown").Length - 1);
        Assert.False(Shown("m_uiNeedCoin_BuyBomb"));
        // A fourth click shows no video and pays nothing, and the message explains why.
        Assert.DoesNotContain("rewarded video", play.Do("click OnWatchAdsGetCoin", "wait 0.1"));
        Assert.Equal(1500, Coins);
        Assert.Equal(3, TPlayerPrefs.GetInt("nCountAdsCoin"));
        Assert.Equal("No more coin videos.\nPlay a stage and come back!", Text("m_uiNeedCoin_BuyBomb"));
        Assert.True(Shown("m_uiNeedCoin_BuyBomb"));
    }

    [Fact]
    public void FreeBombOnlyWithoutBombsAndEachVisitStartsWithNone()
    {
        Play play = Shop();
        // The free bomb video gives 3 bombs and then disables the button's collider, so Show lists
        // the button as faded. A second click shows no video.
        Assert.Contains("[Heyzap] rewarded video shown", play.Do("click OnAdsBombonus", "wait 0.1"));
        Assert.Equal(3, TPlayerPrefs.GetInt("BombItem"));
        Assert.False(Play.Get<BoxCollider2D>("OnAdsBombonus").enabled);
        Assert.Contains("OnAdsBombonus [btn_bonusbomb] (faded) <click>", play.Show());
        Assert.DoesNotContain("rewarded video", play.Do("click OnAdsBombonus", "wait 0.1"));

        // Going to the list and entering stage 1 returns to the shop with no bombs and the free
        // bomb enabled again. Bombs bought for 500 of the 600 coins, leaving 100, block the free
        // bomb again.
        play.Do("click OnExit_Shop", "wait 0.1", "click OnStageNumber1", "wait 0.1");
        Assert.Equal("ItemShopScene", Application.loadedLevelName);
        Assert.Equal(0, TPlayerPrefs.GetInt("BombItem"));
        Assert.True(Play.Get<BoxCollider2D>("OnAdsBombonus").enabled);
        ObscuredPrefs.SetInt("MyCoin", 600);
        play.Do("click BuyBombByCoin");
        Assert.Equal(3, TPlayerPrefs.GetInt("BombItem"));
        Assert.Equal(100, Coins);
        Assert.DoesNotContain("rewarded video", play.Do("click OnAdsBombonus", "wait 0.1"));
    }

    [Fact]
    public void PurchasesAreAnsweredUnpaidAndOnlyAStoreSuccessGrantsThem()
    {
        Play play = Shop();
        // With no store answer, the three store requests (no ads, the coin pack and the character)
        // each log purchaseFailedEvent and grant nothing.
        string log = play.Do("click NoAds", "click Buy10000Coin", "click OnBuyZombie", "click OnChrBuy1", "click BuyChrByCoin");
        Assert.Equal(3, log.Split("purchaseFailedEvent").Length - 1);
        Assert.Equal(0, TPlayerPrefs.GetInt("noads"));
        Assert.Equal(0, Coins);
        Assert.Equal(0, ObscuredPrefs.GetInt("chr_bought_1"));
        Assert.True(Play.Get<UISprite>("m_sprLock0").enabled);

        // Raising the store's success event directly grants the product. noads sets its pref and,
        // after the 0.1 s wait, fades the button to half alpha; coin_10000 adds 10000 coins at
        // once.
        GoogleIABManager.purchaseSucceeded(new GooglePurchase { productId = "noads" });
        play.Do("wait 0.1");
        Assert.Equal(1, TPlayerPrefs.GetInt("noads"));
        Assert.Equal(0.5f, Play.Get<UISprite>("NoAds").color.a);
        GoogleIABManager.purchaseSucceeded(new GooglePurchase { productId = "coin_10000" });
        Assert.Equal(10000, Coins);
        Assert.Equal("X10000", Text("m_uiCurrentMyCoin"));

        // Buys characters 1 to 3 in order. Each success sets only its own chr_bought flag, and
        // lock sprite other - 1 stays on only for characters not yet bought; for example, after
        // character 2, lock0 and lock1 are off and lock2 is on.
        for (int chr = 1; chr <= 3; chr++)
        {
            int[] before = { ObscuredPrefs.GetInt("chr_bought_1"), ObscuredPrefs.GetInt("chr_bought_2"), ObscuredPrefs.GetInt("chr_bought_3") };
            GoogleIABManager.purchaseSucceeded(new GooglePurchase { productId = "chr_bought_" + chr });
            for (int other = 1; other <= 3; other++)
            {
                Assert.Equal(other == chr ? 1 : before[other - 1], ObscuredPrefs.GetInt("chr_bought_" + other));
                Assert.Equal(other > chr, Play.Get<UISprite>("m_sprLock" + (other - 1)).enabled);
            }
        }
    }

    [Fact]
    public void CloudSaveAndLoadRestoreTheShop()
    {
        Play play = Shop();
        ObscuredPrefs.SetInt("MyCoin", 700);
        ObscuredPrefs.SetInt("p_current_lv", 3);
        TPlayerPrefs.SetString("MyName", null);
        // The save is written, then the upgrade moves the level to 4. The load must bring back 700
        // coins and level 3, and the label follows.
        Assert.Contains("written", play.Do("click Option", "click OnSave"));
        play.Do("click Option_Exit", "click OnZombieLvUp");
        Assert.Equal("4", Text("m_uiCurrentLv"));
        play.Do("click Option", "click OnLoad");
        Assert.Equal(700, Coins);
        Assert.Equal(3, ObscuredPrefs.GetInt("p_current_lv"));
        Assert.Equal("3", Text("m_uiCurrentLv"));
        // the slot says 30 hours were played on another device: a save here adds to them
        string slot = Directory.GetFiles(Path.Combine(play.Dir, "SavedGames"), "*.txt")[0];
        // The slot's second line holds the played time in ticks. After this save it must be more
        // than 30 hours.
        File.WriteAllLines(slot, new[] { "other device", TimeSpan.FromHours(30).Ticks.ToString() });
        Assert.Contains("written", play.Do("click OnSave"));
        Assert.True(new TimeSpan(long.Parse(File.ReadAllLines(slot)[1])) > TimeSpan.FromHours(30));

        // RefuseSignIn is set in before so that it is in place when the scene signs in. Saving
        // then reports Save_Fail and loading reports Load_Authpass_Fail.
        play = Shop(() => GooglePlayGames.PlayGamesPlatform.RefuseSignIn = true);
        Assert.Contains("[PlayGames] sign-in refused", play.Log.ToString());
        play.Do("click Option", "click OnSave");
        Assert.Equal("Save_Fail", Text("DebugMsg"));
        play.Do("click OnLoad");
        Assert.Equal("Load_Authpass_Fail", Text("DebugMsg"));
    }

    [Fact]
    public void BackedUpPrefsMergeIntoTheStoreAndEmptyDataFails()
    {
        // The shop is started so that the DebugMsg label exists for the status checks.
        Shop();
        TPlayerPrefs.SetInt("KeptInBackup", 1);
        TPlayerPrefs.SetString("MyName", "Before");
        ObscuredPrefs.SetInt("MyCoin", 250);
        // The backup holds the values at this point, coins included. The changes made after it are
        // what the restore must undo or keep.
        byte[] backup = TPlayerPrefs.WriteValuesToBytesBySerialize();
        TPlayerPrefs.SetString("MyName", "After");
        TPlayerPrefs.SetInt("OnlyHere", 9);
        ObscuredPrefs.SetInt("MyCoin", 5);
        TPlayerPrefs.SetInt("MyCoin", 5);

        // Restoring merges: keys in the backup overwrite, so MyName and the coins of 250 return,
        // while keys only in the store, like OnlyHere, survive. The label reads data_save_end.
        TPlayerPrefs.ReadValuesFromBytesByDeserialize(backup);
        Assert.Equal("data_save_end", Text("DebugMsg"));
        Assert.Equal("Before", TPlayerPrefs.GetString("MyName"));
        Assert.Equal(1, TPlayerPrefs.GetInt("KeptInBackup"));
        Assert.Equal(9, TPlayerPrefs.GetInt("OnlyHere"));
        Assert.Equal(250, Coins);

        // An empty array fails with data_load_fail and changes nothing.
        TPlayerPrefs.ReadValuesFromBytesByDeserialize(new byte[0]);
        Assert.Equal("data_load_fail", Text("DebugMsg"));
        Assert.Equal(9, TPlayerPrefs.GetInt("OnlyHere"));
        Assert.Equal(250, Coins);
    }

    [Fact]
    public void CoinsLevelsAndRatingsSurviveARestart()
    {
        Play first = Shop();
        // One coin video (500) and one damage upgrade at NeedCoin(1), plus a rating of 2 for stage
        // 2. Application.Quit writes the save.
        first.Do("click OnWatchAdsGetCoin", "wait 0.1", "click OnZombieDmgLvUp");
        TPlayerPrefs.SetInt("ClearStage_2", 2);
        Application.Quit();

        // Reusing the first Play's folder makes this a restart on the same save.
        Play second = Shop(dir: first.Dir);
        Assert.Equal(500 - NeedCoin(1), Coins);
        Assert.Equal("X" + Coins, Text("m_uiCurrentMyCoin"));
        Assert.Equal("DMG LV:2", Text("m_uiCurrentLvDmgMsg"));
        second.Do("click OnExit_Shop", "wait 0.1");
        // Stage 2 shows as open, with 2 stars from its saved rating.
        Assert.Equal("list_open", Play.Get<UISprite>("OnStageNumber2").spriteName);
        Assert.Equal(2, Array.FindAll(Play.Get<ZTStageStatus>("OnStageNumber2").m_sprStar, s => s.enabled).Length);
    }

    [Fact]
    public void MusicFollowsTheSceneAndSettingEffectsPlayAndAdsPauseTheMusic()
    {
        Play play = Shop();
        Assert.Contains("Sound: Sound/Bgm/stage_lobby", play.Log.ToString());
        // The looping AudioSource on SoundPoolManager is the music, while effects appear in the
        // log as Sound: lines.
        AudioSource music = Array.Find(Play.Find("SoundPoolManager").GetComponents<AudioSource>(), s => s.loop);
        Assert.True(music.isPlaying);
        Assert.Contains("Sound: Sound/Fx/BREAKBon", play.Do("click Option"));
        Assert.Contains("Sound: Sound/Fx/loose", play.Do("click OnZombieLvUp"));

        // NortyBGM with false pauses the music, and with true resumes it.
        DHNotificationCenter.instance.PostNotification("NortyBGM", false);
        Assert.False(music.isPlaying);
        DHNotificationCenter.instance.PostNotification("NortyBGM", true);
        Assert.True(music.isPlaying);
        string ad = play.Do("wait 1", "click OnWatchAdsGetCoin", "wait 0.1");
        // During a video, the log shows audio_starting before the lobby music starts again.
        Assert.True(ad.IndexOf("audio_starting") < ad.IndexOf("Sound: Sound/Bgm/stage_lobby"));

        // Sound off stops the music and silences effects too: neither the option exit nor the
        // upgrade logs a sound.
        play.Do("click OnSoundOnOff");
        Assert.False(music.isPlaying);
        Assert.DoesNotContain("Sound:", play.Do("wait 1", "click Option_Exit", "click OnZombieDmgLvUp"));

        // the setting is kept: the next scenes stay silent until the story, which always plays
        play.Do("click OnGameStart", "wait 0.1");
        Assert.Contains("Sound: Sound/Bgm/MUSICEFFECTOrchestralBattle", play.Log.ToString());
        // BGM is turned back on before the game starts. After the story tap, the main game plays
        // one of the tracks the regex matches.
        TPlayerPrefs.SetBool("BGM", true);
        string game = play.Do("wait 3", "tap 540 960", "wait 2");
        Assert.Equal("MainGame", Application.loadedLevelName);
        Assert.Matches("Sound: Sound/Bgm/backmusic_0[123]|Sound: Sound/Bgm/Loop16", game);
        // A fresh start of the story scene logs its own music.
        Assert.Contains("Sound: Sound/Bgm/MUSICEFFECTOrchestralBattle", new Play("SinarioScene").Log.ToString());
    }
}
