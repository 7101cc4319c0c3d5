// Entering a stage, the round, the in-game menu and the way out to the results, played through
// the host's scenes, and the rules they rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using static Play;

public class GameTests
{
    /// <summary>
    /// Posts a game-state notification straight to the notification center, so a test can jump to a
    /// clear, a hit or a bomb without playing up to it.
    /// </summary>
    static void Post(ESTATE state) { DHNotificationCenter.instance.PostNotification("OnGamePlayState", state); }
    static DHCSVDataPool Tables { get { return DHGlobal.s_ScriptCSVPool; } }

    // A round of the stage after the first run's defaults (signed in unless told).
    static Play Round(int stage, int chr = 0, string language = "English", bool signedIn = true, Action also = null)
    {
        return new Play("MainGame", language, before: () =>
        {
            // Seeds the random generator with the stage number, so the rows a stage rolls repeat
            // from run to run.
            UnityEngine.Random.InitState(stage);
            // Sign-in is refused whenever signedIn is false. The result-scene test reads the
            // effect of this in the leaderboard file and in the scene it reaches.
            PlayGamesPlatform.RefuseSignIn = !signedIn;
            DHGlobal.Instance.LoadCSVData();
            TPlayerPrefs.SetInt("CurrentStage", stage);
            TPlayerPrefs.SetInt("SelectedChr", chr);
            // The caller's extra setup runs last, after the stage and character are written, so it
            // can add coins, levels or items for the same round.
            also?.Invoke();
        });
    }

    /// <summary>
    /// Only active objects tagged brick count, so a brick that broke and was switched off drops out
    /// of the list.
    /// </summary>
    static List<GameObject> Bricks() { return Engine.Objects.Where(g => g.activeInHierarchy && g.CompareTag("brick")).ToList(); }
    /// <summary>
    /// The face sprite tells a brick's kind: tests look for names such as skull_X, heart, or ones
    /// ending in coin.
    /// </summary>
    static string Face(GameObject brick) { return Build.Child(brick, "m_SkelFace").GetComponent<UISprite>().spriteName; }

    // Drops a pool row with the pattern and item, as PCreateBRManager does; its first brick.
    static GameObject Drop(Play play, int row, int pattern, eIGAME_ITEM item)
    {
        PBrick p = Play.Get<PBrick>("Row" + row);
        // The row first takes the maker's current speed, so a dropped row falls at the same rate
        // as the rows the game makes itself.
        p.SetSpeed(Play.Get<PCreateBRManager>("Bricks").nfSpeed);
        p.SetShowBricks(pattern, item);
        // A short wait lets the row show its bricks before its first brick is looked up by name.
        play.Do("wait 0.02");
        return Play.Find("Row" + row + "_Brick0");
    }

    // Presses every brick but skulls once it has been on screen a moment, as a player would.
    static void Defend(Play play, float seconds)
    {
        // Each pass waits 0.1 s, so seconds * 10 passes cover the time asked for: 25 seconds gives
        // 250 passes.
        for (int i = 0; i < seconds * 10; i++)
        {
            // The list is taken before the wait, so every brick pressed has been on screen for at
            // least that 0.1 s.
            List<GameObject> seen = Bricks();
            play.Do("wait 0.1");
            // Skips bricks that broke during the wait, and skulls; the skull test shows that
            // pressing a skull costs a life.
            foreach (GameObject b in seen) if (b.activeInHierarchy && Face(b) != "skull_X") play.Do("press " + b.name);
        }
    }

    // Lets the bricks fall until the round ends; the life labels seen on the way.
    static List<string> Lose(Play play)
    {
        List<string> lives = new List<string>();
        // Stops when the share popup shows, or after 60 half-second waits (30 s in all).
        for (int i = 0; i < 60 && !Active("m_objSharePopUp"); i++)
        {
            play.Do("wait 0.5");
            // Keeps each label only once and only while the life label is shown. At the last life
            // the label is hidden, so Round(6) yields X 2 then X 1 and nothing for the final loss.
            if (Play.Get<UILabel>("m_uiLifeCount").enabled && !lives.Contains(Text("m_uiLifeCount"))) lives.Add(Text("m_uiLifeCount"));
        }
        return lives;
    }

    /// <summary>
    /// Character 2 must show the face head_03. The talk line types out: after 1 s the text is 8 to
    /// 10 characters and a prefix of one of the 60 English lines, and 5 s later it is a whole line.
    /// </summary>
    [Fact]
    public void EnterGameShowsTheFaceTypesTheTalkLineAndATapStartsTheRound()
    {
        Play play = new Play("EnterGameScene", before: () => { DHGlobal.Instance.LoadCSVData(); TPlayerPrefs.SetInt("SelectedChr", 2); });
        play.Do("wait 1");
        Assert.Equal("head_03", Play.Get<UISprite>("m_uiFace").spriteName);
        string typed = Text("m_uiContent");
        Assert.InRange(typed.Length, 8, 10);
        Assert.Contains(Enumerable.Range(1, 60), i => Tables.ZombieTalkTable[i].strEnglish.StartsWith(typed));
        play.Do("wait 5");
        Assert.Contains(Enumerable.Range(1, 60), i => Tables.ZombieTalkTable[i].strEnglish == Text("m_uiContent"));
        play.Do("tap 540 960", "wait 0.5");
        At("MainGame");

        // In Korean on stage 2, the line shown is the file's third line (index 2). The wait allows
        // 0.1 s a character plus 1 s, so a 20-character line waits 3 s.
        play = new Play("EnterGameScene", "Korean", before: () => { DHGlobal.Instance.LoadCSVData(); TPlayerPrefs.SetInt("CurrentStage", 2); });
        string line = ((TextAsset)Resources.Load("Language/EnterGame_Korean")).text.Split('\n')[2];
        play.Do("wait " + (line.Length * 0.1f + 1));
        Assert.Equal(line, Text("m_uiContent"));
        Assert.Equal("화면을 터치하세요", Text("m_uiPressAnikey"));
        play.Do("tap 540 960", "wait 0.5");
        At("MainGame");
    }

    /// <summary>
    /// Stage 1 opens on its tutorial with no bricks. After the tap the first row falls at the table
    /// speed; a few seconds later time stops until the brick is pressed.
    /// </summary>
    [Fact]
    public void StageOneTeachesThenPressedBricksBreakPayAndTheLastRowClearsWithARating()
    {
        Play play = Round(1);
        play.Do("wait 1");
        Assert.True(Active("m_objGameTutotial"));
        Assert.Empty(Bricks());
        play.Do("tap 540 960", "wait 1");
        Assert.Equal(Tables.ZombieStageInfo[1].fStageSpeedLV, Play.Get<PCreateBRManager>("Bricks").nfSpeed);
        GameObject brick = Bricks().First(b => b.transform.parent.name == "Row0");
        float y = brick.transform.position.y;
        play.Do("wait 0.3");
        Assert.True(brick.transform.position.y < y);
        play.Do("wait 3");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Tap the brick to break it!", Text("m_uiUpGradeMsg"));

        play.Do("press " + brick.name);
        Assert.Equal(1f, Time.timeScale);
        string screen = play.Show();
        // The first press takes 1 of the brick's 3 HP, so the total reads 2/3 and the damage label
        // -1. Two more presses break the brick and pay 2 coins.
        Assert.Contains("m_HpTotal: \"2/3\"", screen);
        Assert.Contains("Label_Dmg(Clone)(Clone): \"-1\"", screen);
        play.Do("press " + brick.name, "press " + brick.name, "wait 1");
        Assert.False(brick.activeSelf);
        Assert.Equal("2", Text("m_uiCoin"));
        Assert.True(Play.Get<UIProgressBar>("m_Progressbar").value > 0);

        // 25 s of defending should reach the end of stage 1, leaving 1 to 3 stars for it and
        // opening stage 2 at 4.
        Defend(play, 25);
        Assert.True(Active("m_objSharePopUp"));
        Assert.InRange(TPlayerPrefs.GetInt("ClearStage_1"), 1, 3);
        Assert.Equal(4, TPlayerPrefs.GetInt("ClearStage_2"));
        Assert.Equal(Text("m_uiCoin"), ObscuredPrefs.GetInt("MyCoin").ToString());
        Assert.DoesNotContain("Error", play.Log.ToString());
    }

    /// <summary>
    /// With damage level 100, one press breaks the bonus brick, and its item lands and pays. 50coin
    /// pays 100 coins and 200coin pays 400 (twice the face value); a heart lifts the lives from X 2
    /// to X 3.
    /// </summary>
    [Theory]
    [InlineData(eIGAME_ITEM.COIN_BONUS_50, "50coin", 100, "X 2")]
    [InlineData(eIGAME_ITEM.COIN_BONUS_200, "200coin", 400, "X 2")]
    [InlineData(eIGAME_ITEM.LIFE_1, "heart", 0, "X 3")]
    public void ABonusBrickDropsItsItemWhichPaysOnLanding(eIGAME_ITEM item, string sprite, int coins, string lives)
    {
        // stage 3 drops no rows before the first tap
        Play play = Round(3, also: () => ObscuredPrefs.SetInt("p_current_dmg_lv", 100));
        play.Do("wait 0.1");
        GameObject brick = Drop(play, 9, 1, item);
        Assert.Equal(sprite, Face(brick));
        // the press is also the round's first tap; made low down, its drop pays before the first row lands
        play.Do("wait 2.5", "press " + brick.name, "wait 0.1");
        // The drop is the first active object whose name starts with Item, and it must wear the
        // same sprite as the brick's face.
        GameObject drop = Engine.Objects.First(g => g.name.StartsWith("Item") && g.activeInHierarchy);
        Assert.Equal(sprite, drop.GetComponent<UISprite>().spriteName);
        play.Do("wait 2.5");
        Assert.Null(Play.Find(drop.name));
        Assert.Equal(coins, ObscuredPrefs.GetInt("MyCoin"));
        Assert.Equal(lives, Text("m_uiLifeCount"));
    }

    // Each coin brick the maker rolls starts a hold; at two lives a roll that gives no life item
    // takes none, so coin bricks keep coming (full rows of four are skull rows with their own items).
    [Theory]
    [InlineData(14)]
    [InlineData(17)]
    [InlineData(23)]
    public void CoinBricksKeepComingAtTwoLives(int stage)
    {
        Play play = Round(stage);
        play.Do("wait 0.1", "tap 540 960");
        TPlayerPrefs.SetInt("Life", 99);
        int coinRows = 0;
        bool[] seen = new bool[10];
        // 300 waits of 0.05 s watch 15 s of play.
        for (int i = 0; i < 300; i++)
        {
            play.Do("wait 0.05");
            for (int r = 0; r < 10; r++)
            {
                PBrick row = Play.Get<PBrick>("Row" + r);
                bool was = seen[r];
                // A row counts only on the step it turns from hidden to shown, so each appearance
                // counts once, however long it stays.
                if (!(seen[r] = row.gameObject.activeSelf) || was) continue;
                GameObject[] shown = row.m_objBricks.Where(b => b.activeSelf).ToArray();
                if (shown.Length < 4 && shown.Any(b => Face(b).EndsWith("coin"))) coinRows++;
            }
        }
        Assert.True(coinRows >= 2);
    }

    /// <summary>
    /// HP is the stage's brick HP times 1 to 4 (no enemy item, or enemy levels 1 to 3). Damage is
    /// the level's DmgValue times 1, 1.5, 1.5 or 2 for characters 0 to 3. With stage 1, level 1 and
    /// character 0, the stage one test sees this as 2/3.
    /// </summary>
    [Theory]
    [InlineData(1, eIGAME_ITEM.NONE, 1, 0, 1, 1f, "")]
    [InlineData(20, eIGAME_ITEM.ENENMY_LV_1, 5, 1, 2, 1.5f, "1star")]
    [InlineData(40, eIGAME_ITEM.ENEMY_LV_2, 10, 2, 3, 1.5f, "2star")]
    [InlineData(60, eIGAME_ITEM.ENEMY_LV_3, 30, 3, 4, 2f, "3star")]
    public void BrickHpFollowsStageAndEnemyLevelAndDamageFollowsLevelAndCharacter(int stage, eIGAME_ITEM item, int lv, int chr, int hpTimes, float dmgTimes, string star)
    {
        Play play = Round(stage, chr, also: () => ObscuredPrefs.SetInt("p_current_dmg_lv", lv));
        play.Do("wait 0.1");
        GameObject brick = Drop(play, 9, 1, item);
        play.Do("press " + brick.name);
        float hp = Tables.ZombieStageInfo[stage].StageBrickHPLV * hpTimes;
        float dmg = Tables.ZombieInfoTable[lv].DmgValue * dmgTimes;
        string screen = play.Show();
        Assert.Contains("m_HpTotal: \"" + (hp - dmg) + "/" + hp + "\"", screen);
        // The damage label cuts the damage to a whole number, while the HP total keeps the float
        // arithmetic.
        Assert.Contains("Label_Dmg(Clone)(Clone): \"-" + (int)dmg + "\"", screen);
        UISprite level = Build.Child(brick, "m_SkeLv").GetComponent<UISprite>();
        // The level sprite shows only for enemy-level items: 1star to 3star for levels 1 to 3.
        Assert.Equal(star != "", level.enabled);
        if (star != "") Assert.Equal(star, level.spriteName);
    }

    /// <summary>
    /// The maximum is set to 100 once the round has started, so coins read as a percentage: 76
    /// gives three stars and 75 gives two. The other rows check how a rating already stored for the
    /// stage, 3 or 4, meets the new one.
    /// </summary>
    [Theory]
    [InlineData(76, 0, 3)]
    [InlineData(75, 0, 2)]
    [InlineData(51, 3, 3)]
    [InlineData(50, 3, 1)]
    [InlineData(51, 4, 2)]
    public void StarRatingComesFromTheCoinsOfTheStage(int coins, int stored, int stars)
    {
        Play play = Round(3, also: () => { TPlayerPrefs.SetInt("ClearStage_3", stored); TPlayerPrefs.SetInt("ClearStage_4", stored); });
        play.Do("wait 0.1");
        TPlayerPrefs.SetInt("TotalStageMaxCoin", 100);
        DHGlobal.Instance.iCoinCount = coins;
        Post(ESTATE.STAGE_SUCCESS_CLEAR);
        Assert.Equal(stars, TPlayerPrefs.GetInt("ClearStage_3"));
        // the next stage opens as 4 (no stars yet) or keeps what it has
        Assert.Equal(stored == 0 ? 4 : stored, TPlayerPrefs.GetInt("ClearStage_4"));
    }

    /// <summary>
    /// A clear scores ten times the stage plus the character, and a loss scores ten times the
    /// previous stage plus the character. Stage 12 with character 3 gives 123 cleared and 113
    /// failed; stage 1 with character 2, failed, gives 2.
    /// </summary>
    [Theory]
    [InlineData(12, 3, true, true, 123, "RsultRankScene")]
    [InlineData(12, 3, true, false, 123, "ClearStageScene")]
    [InlineData(12, 3, false, false, 113, "FailLevelScene")]
    [InlineData(1, 2, false, true, 2, "RsultRankScene")]
    public void TheScoreIsStageTimesTenPlusCharacterAndSignInPicksTheResultScene(int stage, int chr, bool cleared, bool signedIn, int score, string scene)
    {
        Play play = Round(stage, chr, signedIn: signedIn, also: () => TPlayerPrefs.SetInt("StageScore", 5));
        play.Do("wait 0.1");
        Post(cleared ? ESTATE.STAGE_SUCCESS_CLEAR : ESTATE.HIT_PLAYER);
        play.Do("wait 3", "click GotoClearList", "wait 0.5");
        // StageScore starts at 5 and keeps the higher value, so the failed stage 1 row ends at 5,
        // not 2.
        Assert.Equal(Math.Max(score, 5), TPlayerPrefs.GetInt("StageScore"));
        string board = Path.Combine(play.Dir, "leaderboard_scores.txt");
        // A score reaches the leaderboard file only when signed in. Signed-in rounds go on to the
        // rank scene; the others go to the clear or fail scene, depending on the outcome.
        Assert.Equal(signedIn, File.Exists(board) && File.ReadAllText(board).Contains("\t" + score + "\t"));
        At(scene);
    }

    /// <summary>
    /// The round starts with two lives. The first skull leaves X 1; the second hides the life label
    /// and sprite but play goes on; the third ends the round, moves m_objOffset and records one
    /// death.
    /// </summary>
    [Fact]
    public void PressedSkullsCostALifeAndTheLastLossEndsTheRound()
    {
        Play play = Round(3);
        play.Do("wait 0.1");
        play.Do("press " + Drop(play, 9, 1, eIGAME_ITEM.SKULL_X).name, "wait 0.5");
        Assert.Equal("X 1", Text("m_uiLifeCount"));
        Assert.True(Play.Get<UISprite>("m_sprLife0").enabled && !Play.Get<UISprite>("m_sprLife1").enabled);
        play.Do("press " + Drop(play, 8, 1, eIGAME_ITEM.SKULL_X).name, "wait 0.5");
        Assert.False(Play.Get<UILabel>("m_uiLifeCount").enabled || Play.Get<UISprite>("m_sprLife0").enabled);
        Assert.False(Active("m_objSharePopUp"));
        Vector3 player = Play.Find("m_objOffset").transform.position;
        play.Do("press " + Drop(play, 7, 1, eIGAME_ITEM.SKULL_X).name, "wait 2");
        Assert.True(Active("m_objSharePopUp"));
        Assert.NotEqual(player, Play.Find("m_objOffset").transform.position);
        Assert.Equal(1, TPlayerPrefs.GetInt("DieCount"));
    }

    /// <summary>
    /// Letting every brick land costs the two lives shown and then ends the round, leaving the
    /// GotoClearList button, the die flag and a screenshot in the run's directory.
    /// </summary>
    [Fact]
    public void BricksReachingTheGroundCostLivesAndTheLastEndsTheRoundWithAScreenshotAndTheSharePopup()
    {
        Play play = Round(6);
        Assert.Equal(new[] { "X 2", "X 1" }, Lose(play));
        Assert.True(Active("GotoClearList"));
        Assert.True(DHGlobal.Instance.g_bPlaydie);
        Assert.True(File.Exists(Path.Combine(play.Dir, "screenshot.png")));
    }

    /// <summary>
    /// The line for the chosen type in GameLevel_10 is a comma list of brick patterns ended by -1.
    /// The data length counts the cells up to and including that -1, so 1,5,12,-1 gives 4.
    /// </summary>
    [Fact]
    public void TheLevelFilesEndCellEndsTheRowAndItsBombOptionArmsRowsAboveStage70()
    {
        Play play = Round(10);
        play.Do("tap 540 960", "wait 0.2");
        PCreateBRManager maker = Play.Get<PCreateBRManager>("Bricks");
        string[] cells = ((TextAsset)Resources.Load("Note/GameLevel_10")).text.Split('\n')[maker.iSelectedType].Trim().Split(',');
        Assert.Equal(Array.IndexOf(cells, "-1") + 1, (int)DHGlobal.Instance.g_fDataLength);
        // the played row's coins: 1, 2 or 3 a brick by its pattern, doubled
        Assert.Equal(2 * cells.Select(int.Parse).TakeWhile(n => n > 0).Sum(n => n <= 4 ? 1 : n <= 10 ? 2 : 3), TPlayerPrefs.GetInt("TotalStageMaxCoin"));

        // On stage 71 with one bomb item, the test waits up to 30 s for a shown row with
        // m_bExsitBomb. The bomb button must then clear every brick and leave a bomb effect
        // object.
        play = Round(71, also: () => TPlayerPrefs.SetInt("BombItem", 1));
        play.Do("wait 0.1");
        TPlayerPrefs.SetInt("Life", 99);
        PBrick armed = null;
        for (int i = 0; i < 60 && armed == null; i++)
        {
            play.Do("wait 0.5");
            armed = Engine.Objects.Select(g => g.GetComponent<PBrick>()).FirstOrDefault(p => p && p.gameObject.activeSelf && p.m_bExsitBomb);
        }
        Assert.NotNull(armed);
        play.Do("click OnBomb");
        Assert.Empty(Bricks());
        Assert.Contains(Engine.Objects, g => g.name.StartsWith("bomb(Clone)"));
    }

    /// <summary>
    /// Row 9 is switched on in the same frame the bomb clears the screen. It must still end up
    /// switched off, and its bricks are expected to leave two explosion effects.
    /// </summary>
    [Fact]
    public void ARowSwitchedOnInTheFrameABombClearsTheScreenBreaksItsBricks()
    {
        Play play = Round(3);
        play.Do("wait 0.1");
        PBrick row = Play.Get<PBrick>("Row9");
        row.SetShowBricks(5);
        Post(ESTATE.CLEAR_ALL_BY_BOMB);
        play.Do("wait 0.1");
        Assert.False(row.gameObject.activeSelf);
        Assert.Equal(2, Engine.Objects.Count(g => g.name == "fx_explode(Clone)(Clone)"));
    }

    /// <summary>
    /// The pause popup stops the rows, as the unchanged y after 1 s shows. The upgrades cost 30
    /// each and the bomb 500, so 1000 coins fall to 440, and the bomb count reads X 3 after the
    /// buy.
    /// </summary>
    [Fact]
    public void PauseAndResumeByButtonAndBackKeyUpgradeBuyAndUseABombThenExit()
    {
        Play play = Round(6, also: () => ObscuredPrefs.SetInt("MyCoin", 1000));
        play.Do("wait 2", "click OnPause");
        Assert.True(Active("m_objPopUp_Pause"));
        Assert.False(Active("OnPause"));
        GameObject row = Bricks()[0].transform.parent.gameObject;
        float y = row.transform.localPosition.y;
        play.Do("wait 1");
        Assert.Equal(y, row.transform.localPosition.y);

        play.Do("click OnZombieDmgLvUp", "click OnZombieLvUp", "click OnBuyCoinBomb");
        Assert.Equal(2, ObscuredPrefs.GetInt("p_current_dmg_lv"));
        Assert.Equal(2, ObscuredPrefs.GetInt("p_current_lv"));
        Assert.Equal(1000 - 30 - 30 - 500, ObscuredPrefs.GetInt("MyCoin"));
        Assert.Equal("440", Text("m_uiCoin"));
        Assert.Equal("X 3", Text("m_uiBombCount"));

        play.Do("click backToGame", "wait 0.2");
        Assert.False(Active("m_objPopUp_Pause"));
        Assert.True(row.transform.localPosition.y < y);
        // Escape toggles the pause popup: time is 0 while it shows and back to 1 once it closes.
        play.Do("key Escape");
        Assert.True(Active("m_objPopUp_Pause"));
        Assert.Equal(0f, Time.timeScale);
        play.Do("key Escape");
        Assert.False(Active("m_objPopUp_Pause"));
        Assert.Equal(1f, Time.timeScale);

        // Using a bomb clears the bricks and takes the stored BombItem from 3 to 2.
        play.Do("click OnBomb");
        Assert.Empty(Bricks());
        Assert.Equal("X 2", Text("m_uiBombCount"));
        Assert.Equal(2, TPlayerPrefs.GetInt("BombItem"));
        play.Do("click OnPause", "click Ok_ExitGame", "wait 0.1");
        // Leaving through the pause popup must give the stage list normal time again.
        At("StageListScene");
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("Error", play.Log.ToString());
    }

    /// <summary>
    /// Four taps and one brick press give a tap count of 4, so a brick press adds no tap. Losing
    /// stage 6 with character 1 scores 51 (ten times stage 5 plus 1), and the first play shows no
    /// ad.
    /// </summary>
    [Fact]
    public void GotoClearListCountsThePlaySavesTapsAndBestScorePostsItAndShowsTheRanks()
    {
        Play play = Round(6, 1);
        play.Do("wait 0.1", "tap 540 960", "tap 100 500", "tap 540 1900", "tap 900 1500", "wait 2");
        play.Do("press " + Bricks().OrderBy(b => b.transform.position.y).First().name);
        Assert.Equal("Tap Count:4", Text("m_uiTotalTapCount"));
        Lose(play);
        string log = play.Do("click GotoClearList", "wait 0.5");
        Assert.Equal(1, DHGlobal.Instance.g_iGamePlayCount);
        Assert.DoesNotContain("interstitial ad shown", log);
        Assert.Equal(4, TPlayerPrefs.GetInt("TotalTapCount"));
        Assert.Equal(51, TPlayerPrefs.GetInt("StageScore"));
        Assert.Contains("\t51\t", File.ReadAllText(Path.Combine(play.Dir, "leaderboard_scores.txt")));
        At("RsultRankScene");
    }

    /// <summary>
    /// After this play the count becomes played + 1. Korean at 3 shows the Tnk ad and English at 5
    /// shows the Heyzap ad, while English at 3 shows none. A loss on stage 7 with character 0
    /// scores 60.
    /// </summary>
    [Theory]
    [InlineData("Korean", 2, "[Tnk] interstitial ad shown")]
    [InlineData("English", 4, "[Heyzap] interstitial ad shown")]
    [InlineData("English", 2, null)]
    public void EveryThirdKoreanOrFifthOtherPlayShowsAnAdAndStillSavesTheTaps(string language, int played, string ad)
    {
        Play play = Round(7, language: language);
        play.Do("wait 0.1", "tap 540 960");
        DHGlobal.Instance.g_iGamePlayCount = played;
        Post(ESTATE.HIT_PLAYER);
        string log = play.Do("wait 3", "click GotoClearList", "wait 3");
        if (ad == null) Assert.DoesNotContain("interstitial ad shown", log);
        else Assert.Contains(ad, log);
        Assert.Equal(played + 1, DHGlobal.Instance.g_iGamePlayCount);
        Assert.Equal(1, TPlayerPrefs.GetInt("TotalTapCount"));
        Assert.Equal(60, TPlayerPrefs.GetInt("StageScore"));
        At("RsultRankScene");
    }
}
