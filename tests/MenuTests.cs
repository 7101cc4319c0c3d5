// Start, main menu, character select, mode select, story and stage list, played through the
// host's scenes.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests
{
    /// <summary>
    /// Walks the first start on the clock: the logo still shows at 1.9 s, the loader is up by 2.1 s
    /// and its Loading spinner turns within the next 0.1 s, and by 3.6 s the main menu has replaced
    /// the logo. The save folder is new, so the values checked at the end were written by this
    /// start.
    /// </summary>
    [Fact]
    public void StartGoesFromLogoThroughLoaderToMenuAndWritesFirstRunDefaults()
    {
        Play play = new Play("Logo");
        play.Do("wait 1.9");
        At("Logo");
        play.Do("wait 0.2");
        Assert.NotNull(Play.Find("LoaderScene"));
        Quaternion before = Play.Find("Loading").transform.rotation;
        play.Do("wait 0.1");
        // Only the z component of the rotation is compared, so the check is for a turn about the
        // screen axis.
        Assert.NotEqual(before.z, Play.Find("Loading").transform.rotation.z);
        play.Do("wait 1.5");
        At("MainMenu");
        Assert.Null(Play.Find("Logo"));
        Assert.Contains("[PlayGames] signed in", play.Log.ToString());
        // First-run defaults: English from the Play default language, stage 1, music on, character
        // 0 owned, and both the speed and damage levels at 1.
        Assert.Equal((int)SystemLanguage.English, TPlayerPrefs.GetInt("language"));
        Assert.Equal(1, TPlayerPrefs.GetInt("CurrentStage"));
        Assert.True(TPlayerPrefs.GetBool("BGM"));
        Assert.Equal(1, ObscuredPrefs.GetInt("chr_bought_0"));
        Assert.Equal(1, ObscuredPrefs.GetInt("p_current_lv"));
        Assert.Equal(1, ObscuredPrefs.GetInt("p_current_dmg_lv"));
    }

    [Fact]
    public void FirstRunTakesTheSystemLanguageAndAReturningPlayerKeepsHisSettings()
    {
        // Play passes the language in through GAME_LANGUAGE. On a first start it becomes the saved
        // language, and the labels follow it.
        new Play("Logo", "Korean").Do("wait 3.5");
        Assert.Equal((int)SystemLanguage.Korean, TPlayerPrefs.GetInt("language"));
        Assert.Equal("확인", Play.Get<UILabel>("OnExitGameOk").text);

        // The before action runs after the prefs are loaded and before the scene starts, so these
        // values act as an existing save. The saved English wins over the Korean system language,
        // and the label reads in English.
        new Play("MainMenu", "Korean", before: () =>
        {
            TPlayerPrefs.SetInt("CurrentStage", 7);
            TPlayerPrefs.SetInt("language", (int)SystemLanguage.English);
            TPlayerPrefs.SetBool("BGM", false);
        });
        Assert.Equal(7, TPlayerPrefs.GetInt("CurrentStage"));
        Assert.Equal((int)SystemLanguage.English, TPlayerPrefs.GetInt("language"));
        Assert.False(TPlayerPrefs.GetBool("BGM"));
        Assert.Equal("OK", Play.Get<UILabel>("OnExitGameOk").text);
    }

    [Fact]
    public void MainMenuButtonsPopupsAndAds()
    {
        Play play = new Play("MainMenu");
        // The banner and one interstitial are logged while the menu starts. Do returns only what
        // is printed during its own commands, so the next line shows that waiting a second brings
        // no second interstitial.
        string log = play.Log.ToString();
        Assert.Contains("[AdMob] banner 320x50 shown", log);
        Assert.Contains("[Heyzap] interstitial ad shown", log);
        Assert.DoesNotContain("interstitial ad shown", play.Do("wait 1"));

        Assert.False(Active("m_objPopUpExit"));
        // Escape opens the exit popup and a second Escape closes it. The cancel button closes it
        // as well.
        play.Do("key Escape");
        Assert.True(Active("m_objPopUpExit"));
        Assert.Equal("Do you want to quit the game?", Play.Get<UILabel>("m_uiGameExit").text);
        play.Do("key Escape");
        Assert.False(Active("m_objPopUpExit"));
        play.Do("key Escape", "click OnExitGameCancel");
        Assert.False(Active("m_objPopUpExit"));

        // The link button logs the address it opens, and the compete button opens the sign-in
        // service's leaderboard screen.
        Assert.Contains("OpenURL: http://games.example/listofgames/index.html", play.Do("click Fenlania"));
        Assert.Contains("[PlayGames] leaderboard screen", play.Do("click OnCompete"));

        // Confirming the exit sets Session.Quit, and the prefs file must exist afterwards, so
        // quitting writes the save to disk.
        play.Do("key Escape", "click OnExitGameOk", "wait 0.5");
        Assert.True(Session.Quit);
        Assert.True(File.Exists(TPlayerPrefs.pathForDocumentsFile()));

        // A new Play is needed here because the previous one has quit.
        play = new Play("MainMenu");
        play.Do("click OnPlay", "wait 0.1");
        At("SelectModeScene");
    }

    // Serves the version at the game's own update URL (strUpdateUrl in src/PMenuManager.cs), laid out
    // as the WWW stand-in reads it: GAME_WWW_ROOT/host/path.
    static Play MenuWithVersion(string version, int counter, [CallerFilePath] string here = "")
    {
        // CallerFilePath fills here with this source file's path when it is compiled. That lets
        // src/PMenuManager.cs be found one folder above tests, so the URL is taken from the game's
        // own code instead of being repeated here.
        string source = File.ReadAllText(Path.Combine(Path.GetDirectoryName(here), "..", "src", "PMenuManager.cs"));
        Uri url = new Uri(Regex.Match(source, "strUpdateUrl = \"([^\"]+)\"").Groups[1].Value);
        // Each call gets a fresh folder under Play.Root, so one call's version file cannot leak
        // into the next. Root is deleted when the process exits.
        string www = Path.Combine(Play.Root, "www-" + Guid.NewGuid().ToString("N"));
        // The file sits at the URL's host joined with its path. For example, host h with path
        // /a/v.json lands at www/h/a/v.json.
        string file = Path.Combine(www, url.Host + url.AbsolutePath);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        // The body is JSON with the version number spliced in unquoted.
        File.WriteAllText(file, "{\"current_v_aos\": " + version + "}");
        return new Play("MainMenu", before: () =>
        {
            // This has to be set inside before: the Play constructor clears GAME_WWW_ROOT and only
            // then runs before, so a value set earlier would be wiped. The updatechek value seeds
            // the start counter.
            Environment.SetEnvironmentVariable("GAME_WWW_ROOT", www);
            TPlayerPrefs.SetInt("updatechek", counter);
        });
    }

    [Fact]
    public void UpdateButtonShowsOnlyForANewerVersionOnEveryThirdStart()
    {
        // Traces the counter. At 0 with version 4 the button shows and the counter moves to 1. At
        // 3 with version 3 it stays hidden. At 4 the same version 4 stays hidden and the counter
        // only moves to 5. A count of 100 is reset to 0. With no www root the button stays hidden.
        Play play = MenuWithVersion("4", 0);
        play.Do("wait 0.1");
        Assert.True(Active("YouhaveUpdate"));
        Assert.Equal(1, TPlayerPrefs.GetInt("updatechek"));
        play.Do("click YouhaveUpdate");
        Assert.True(Active("OnExit_Update"));
        play.Do("click OnExit_Update");
        Assert.False(Active("m_objUpdatePopUP"));

        MenuWithVersion("3", 3).Do("wait 0.1");
        Assert.False(Active("YouhaveUpdate"));

        MenuWithVersion("4", 4).Do("wait 0.1");
        Assert.False(Active("YouhaveUpdate"));
        Assert.Equal(5, TPlayerPrefs.GetInt("updatechek"));

        MenuWithVersion("4", 100).Do("wait 0.1");
        Assert.Equal(0, TPlayerPrefs.GetInt("updatechek"));

        new Play("MainMenu").Do("wait 0.1");
        Assert.False(Active("YouhaveUpdate"));
    }

    [Fact]
    public void CharacterSelectSwapsOnlyBoughtCharacters()
    {
        // chr_bought_2 is set before the scene starts, and the first-run defaults own character 0,
        // so characters 0 and 2 are owned and character 1 is not.
        Play play = new Play("MainMenu", before: () => ObscuredPrefs.SetInt("chr_bought_2", 1));
        play.Do("wait 0.1", "click OnSelectCharacter");
        Assert.False(Active("m_objListOfMenu"));
        Assert.True(Active("m_ObjLockArray0"));
        Assert.False(Active("m_ObjLockArray1"));
        Assert.True(Active("m_ObjLockArray2"));
        Assert.NotNull(Play.Find("zombie_0(Clone)"));

        // Character 1 is not owned, so SelectedChr stays 0 and the zombie_0 model remains.
        play.Do("click OnSelectChr1");
        Assert.Equal(0, TPlayerPrefs.GetInt("SelectedChr"));
        Assert.NotNull(Play.Find("zombie_0(Clone)"));

        // Selecting an owned character destroys the old clone, parents the new one under
        // m_TranPlayerPivot and moves the check mark to its slot.
        play.Do("click OnSelectChr2");
        Assert.Equal(2, TPlayerPrefs.GetInt("SelectedChr"));
        Assert.Null(Play.Find("zombie_0(Clone)"));
        Assert.Equal("m_TranPlayerPivot", Play.Find("zombie_2(Clone)").transform.parent.name);
        Assert.True(Active("m_objCheckBoxArray2"));
        Assert.False(Active("m_objCheckBoxArray0"));

        play.Do("click OnExit");
        Assert.True(Active("m_objListOfMenu"));
        Assert.False(Active("m_objSelectCharacter"));
    }

    [Fact]
    public void ModeSelectPlaysTheStoryOnceThenGoesToTheStageList()
    {
        // bSinario records that the story was seen. When it is unset, story mode goes to
        // SinarioScene and sets it. When it is set beforehand, the same click goes straight to
        // StageListScene.
        Play play = new Play("SelectModeScene");
        play.Do("click OnStoryMode", "wait 0.1");
        At("SinarioScene");
        Assert.True(TPlayerPrefs.GetBool("bSinario"));
        play = new Play("SelectModeScene", before: () => TPlayerPrefs.SetBool("bSinario", true));
        play.Do("click OnStoryMode", "wait 0.1");
        At("StageListScene");
        play = new Play("SelectModeScene");
        play.Do("click OnBackToMenu", "wait 0.1");
        At("MainMenu");
    }

    [Fact]
    public void StoryTypesFourPagesThatTapsTurnThenOpensTheStageList()
    {
        Play play = new Play("SinarioScene");
        play.Do("wait 0.5");
        GrayscaleEffect gray = Play.Get<GrayscaleEffect>("m_objCamera");
        // Assert.StartsWith takes the expected prefix first, so this checks that the text typed so
        // far is a prefix of the opening sentence. After 0.5 s, between 3 and 8 characters are
        // expected.
        string typed = Play.Get<UILabel>("m_uiContent0").text;
        Assert.StartsWith(typed, "One quiet night");
        Assert.InRange(typed.Length, 3, 8);
        Assert.True(gray.enabled);
        play.Do("wait 15");
        // Page p shows line p + 1 of the story text asset, so after 15 s of typing page 0 reads
        // lines[1].
        string[] lines = ((TextAsset)Resources.Load("Language/Sinario_English")).text.Split('\n');
        Assert.Equal(lines[1], Play.Get<UILabel>("m_uiContent0").text);
        Assert.True(Active("m_objSinario0"));
        // Each page takes two taps. The first turns to it, and the second, 0.2 s later while the
        // page is still typing, completes its line. The grayscale effect stays on for pages 1 and
        // 2 and is off on page 3.
        for (int page = 1; page < 4; page++)
        {
            play.Do("tap 540 960", "wait 0.2");
            Assert.True(Active("m_objSinario" + page));
            Assert.Equal(page < 3, gray.enabled);
            // a tap while the page types finishes it, and the page stays
            play.Do("tap 540 960", "wait 0.5");
            Assert.Equal(lines[page + 1], Text("m_uiContent" + page));
        }
        // A tap on the last, finished page leaves the story for the stage list.
        play.Do("tap 540 960", "wait 0.2");
        At("StageListScene");
    }

    [Fact]
    public void StageListShowsLocksAndStarsAndOpensOnlyOpenStages()
    {
        Play play = new Play("StageListScene", "Korean", before: () =>
        {
            TPlayerPrefs.SetInt("language", (int)SystemLanguage.Korean);
            // Stores ratings 1 to 5 for stages 2 to 6. Stage 1 is left unset and ends up rated 4.
            for (int rating = 1; rating <= 5; rating++) TPlayerPrefs.SetInt("ClearStage_" + (rating + 1), rating);
        });
        play.Do("wait 0.1");
        // Expected per stage: ratings 1, 2 and 3 show that many stars, rating 4 is open with no
        // stars, and rating 5 and the unset stage 7 are locked. Stage i + 1 pairs with label index
        // i.
        int[] stars = { 0, 1, 2, 3, 0, 0, 0 };
        bool[] open = { true, true, true, true, true, false, false };
        for (int i = 0; i < 7; i++)
        {
            GameObject stage = Play.Find("OnStageNumber" + (i + 1));
            Assert.Equal(open[i] ? "list_open" : "list_lock", stage.GetComponent<UISprite>().spriteName);
            Assert.Equal(open[i], Play.Get<UILabel>("m_uiStageNumber" + i).enabled);
            UISprite[] s = stage.GetComponent<ZTStageStatus>().m_sprStar;
            Assert.Equal(stars[i], Array.FindAll(s, x => x.enabled).Length);
        }
        Assert.Equal(4, TPlayerPrefs.GetInt("ClearStage_1"));
        string talk = Play.Get<UILabel>("m_uiTalks").text;
        // Contains takes the substring first, so the talk line shown must be a text from the
        // zombie talk CSV. It must also be in Korean, since the saved language is Korean.
        Assert.Contains(talk, File.ReadAllText(Path.Combine(Resources.Root, "csv/CSVZombieTalk.txt")));
        Assert.Matches("[가-힣]", talk);

        // The page arrows clamp: Left on the first page stays at 1/7, and eight Right clicks stop
        // at 7/7.
        play.Do("click OnLeftArrow");
        Assert.Equal("(1/7)", Play.Get<UILabel>("m_iuGearCount").text);
        for (int i = 0; i < 8; i++) play.Do("click OnRightArrow");
        Assert.Equal("(7/7)", Play.Get<UILabel>("m_iuGearCount").text);
        play.Do("wait 3");
        // Once the panel settles, page 7 sits six steps from page 1, so -6120 means 1020 units per
        // page. The last argument compares to one decimal place.
        Assert.Equal(-6120f, Play.Find("m_objPannel").transform.localPosition.x, 1);

        // Stage 7 is locked, so its click keeps the list. Stage 5 is open: it opens the shop and
        // becomes CurrentStage.
        play.Do("click OnStageNumber7", "wait 0.1");
        At("StageListScene");
        play.Do("click OnStageNumber5", "wait 0.1");
        At("ItemShopScene");
        Assert.Equal(5, TPlayerPrefs.GetInt("CurrentStage"));

        play = new Play("StageListScene");
        play.Do("click OnBackToMenu", "wait 0.1");
        At("SelectModeScene");
    }
}
