// The screens after a round (rank, clear, fail) and the two test scenes (share, gun shot), each
// played through the host's scenes.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ResultTests
{
    /// <summary>
    /// The expected Show output for this player's board row, indented as it nests under m_grid; the
    /// leading spaces are part of the match. The photo is the one these tests pair with SelectedChr
    /// 2.
    /// </summary>
    const string MyRow =
        "        RecordElement(Clone)\n" +
        "          m_uiRank: \"1\"\n" +
        "          m_uiName: \"Player\"\n" +
        "          m_uiScore: \"23\"\n" +
        "          m_imgPhoto [Textures/head_03]\n" +
        "          m_onOffLineCheck [online]\n";

    // Signed in (DHGlobal signs in when first used), two rounds reported: the board keeps the best.
    static Play RankScreen(bool cleared)
    {
        // cleared sets the flag that decides whether leaving the rank screen goes to the clear
        // screen or to the fail screen.
        return new Play("RsultRankScene", before: () =>
        {
            TPlayerPrefs.SetInt("TotalTapCount", 57);
            TPlayerPrefs.SetInt("SelectedChr", 2);
            SingltonBase<DHGlobal>.Instance.PostToLeaderboard(12);
            SingltonBase<DHGlobal>.Instance.PostToLeaderboard(23);
            SingltonBase<DHGlobal>.Instance.m_bResultClearStatge = cleared;
        });
    }

    [Fact]
    public void RankScreenListsOtherPlayersOnTheBoardInScoreOrderAndMarksMyRow()
    {
        Play play = new Play("RsultRankScene", before: () =>
        {
            TPlayerPrefs.SetInt("SelectedChr", 2);
            SingltonBase<DHGlobal>.Instance.PostToLeaderboard(23);
            // Appends another player's entry to the leaderboard file in the save folder,
            // tab-separated as board id, name, score and UTC ticks. Since 40 beats 23, that entry
            // must list first, with an empty photo.
            File.AppendAllLines(Path.Combine(Application.persistentDataPath, "leaderboard_scores.txt"),
                new[] { "YOUR_LEADERBOARD_ID\tzombie_fan\t40\t" + System.DateTime.UtcNow.Ticks });
        });
        play.Do("wait 4");
        // MyRow's only quoted 1 is its rank, so the replace turns it into the expected rank 2 row.
        // Removing carriage returns makes the match work whatever the line ending.
        Assert.Contains("      m_grid\n"
            + "        RecordElement(Clone)\n          m_uiRank: \"1\"\n          m_uiName: \"zombie_fan\"\n          m_uiScore: \"40\"\n"
            + "          m_imgPhoto []\n" + MyRow.Replace("\"1\"", "\"2\""), play.Show().Replace("\r", ""));
    }

    [Fact]
    public void RankScreenListsEachBoardWithMyRowAndLeads()
    {
        Play play = RankScreen(false);
        play.Do("wait 4");
        string screen = play.Show().Replace("\r", "");
        // The tap total label joins a heading and the saved count 57 with a newline, which Show
        // prints as an escaped \n.
        Assert.Contains("m_uiTotlaTapCount: \"[ My Total Tap Count ]\\n57\"", screen);
        Assert.Contains(MyRow, screen);
        // m_objMyRank repeats the same row outside the grid, at a shallower indent.
        Assert.Contains("    m_objMyRank\n      m_uiRank: \"1\"\n      m_uiName: \"Player\"\n      m_uiScore: \"23\"\n"
            + "      m_imgPhoto [Textures/head_03]\n      m_onOffLineCheck [online]\n", screen);

        foreach (string board in new[] { "OnToday", "OnWeekend", "OnAllTime" })
        {
            // Each board click clears the list and still shows the loading bar after a second.
            // Within three more seconds the list is filled again with this player's row.
            play.Do("click " + board, "wait 1");
            Assert.DoesNotContain("RecordElement", play.Show());
            Assert.Contains("m_LoadingBar [loading]", play.Show());
            play.Do("wait 3");
            Assert.Contains(MyRow, play.Show().Replace("\r", ""));
        }

        // The round was not cleared, so the exit goes to the fail screen.
        play.Do("click OnExit", "wait 0.1");
        Assert.Equal("FailLevelScene", Application.loadedLevelName);

        // a board picked while the first still loads: only its own load fills the list
        play = RankScreen(false);
        // OnToday is clicked at 1 s, before the first load has filled the list, and the screen is
        // checked 2.5 s later. The list must still be empty and loading at that point.
        play.Do("wait 1", "click OnToday", "wait 2.5");
        string loading = play.Show();
        Assert.DoesNotContain("RecordElement", loading);
        Assert.Contains("m_LoadingBar [loading]", loading);

        // With cleared set, Escape goes to the clear screen and OnNextScene goes to the stage
        // list.
        play = RankScreen(true);
        play.Do("wait 0.1", "key Escape", "wait 0.1");
        Assert.Equal("ClearStageScene", Application.loadedLevelName);

        play = RankScreen(true);
        play.Do("wait 0.1", "click OnNextScene", "wait 0.1");
        Assert.Equal("StageListScene", Application.loadedLevelName);
    }

    static Play ClearScreen(int rating)
    {
        return new Play("ClearStageScene", before: () =>
        {
            // Reading Instance creates the DHGlobal singleton before the scene starts.
            _ = SingltonBase<DHGlobal>.Instance;
            TPlayerPrefs.SetInt("CurrentStage", 5);
            TPlayerPrefs.SetInt("ClearStage_5", rating);
            TPlayerPrefs.SetInt("BombItem", 3);
        });
    }

    /// <summary>
    /// Rating 4 gives one star, the same as rating 1. One star is up by 0.1 s, and the rest, with
    /// their effects, by 0.9 s. Bombs are reset to 0 on this screen.
    /// </summary>
    [Theory]
    [InlineData(3, 3)]
    [InlineData(2, 2)]
    [InlineData(1, 1)]
    [InlineData(4, 1)]
    public void ClearScreenShowsTheStarsOfTheSavedRatingAndResetsBombs(int rating, int stars)
    {
        Play play = ClearScreen(rating);
        play.Do("wait 0.1");
        Assert.Equal(0, TPlayerPrefs.GetInt("BombItem"));
        Assert.Equal(1, Enumerable.Range(0, 3).Count(i => Play.Find("m_objStar" + i).activeSelf));
        play.Do("wait 0.8");
        Assert.Equal(stars, Enumerable.Range(0, 3).Count(i => Play.Find("m_objStar" + i).activeSelf));
        Assert.Equal(stars, Enumerable.Range(0, 3).Count(i => Play.Find("m_objFXStar" + i).activeSelf));
        // The stage number sits between colour codes inside the label text.
        Assert.Contains("m_uiCurrentStage: \"STAGE    [FFFF00]5  [FFFFFF]CLEAR\"", play.Show());
    }

    [Fact]
    public void ClearScreenGoesToTheNextStageTheListOrAReplay()
    {
        // Next stage moves CurrentStage from 5 to 6 and, when stage 6 has no rating, stores 4 so
        // that it opens. An existing rating, such as the 2 below, is kept.
        ClearScreen(3).Do("wait 1", "click OnNextStage", "wait 0.1");
        Assert.Equal("EnterGameScene", Application.loadedLevelName);
        Assert.Equal(6, TPlayerPrefs.GetInt("CurrentStage"));
        Assert.Equal(4, TPlayerPrefs.GetInt("ClearStage_6"));
        Play play = ClearScreen(3);
        TPlayerPrefs.SetInt("ClearStage_6", 2);
        play.Do("wait 1", "click OnNextStage", "wait 0.1");
        Assert.Equal(2, TPlayerPrefs.GetInt("ClearStage_6"));

        ClearScreen(3).Do("wait 1", "click OnShowStageList", "wait 0.1");
        Assert.Equal("StageListScene", Application.loadedLevelName);

        // Replay loads the game again on stage 5, leaving CurrentStage unchanged.
        ClearScreen(3).Do("wait 1", "click RePlay", "wait 0.1");
        Assert.Equal("MainGame", Application.loadedLevelName);
        Assert.Equal(5, TPlayerPrefs.GetInt("CurrentStage"));
    }

    [Fact]
    public void FailScreenResetsBombsAndRetriesOrGoesToTheList()
    {
        // Bombs carried in are cleared within 0.5 s. Retry goes to MainGame, and both the list
        // button and Escape go to the stage list.
        Play play = new Play("FailLevelScene", before: () => TPlayerPrefs.SetInt("BombItem", 2));
        play.Do("wait 0.5");
        Assert.Equal(0, TPlayerPrefs.GetInt("BombItem"));
        play.Do("click playAgain", "wait 0.1");
        Assert.Equal("MainGame", Application.loadedLevelName);

        new Play("FailLevelScene").Do("wait 0.5", "click ShowList", "wait 0.1");
        Assert.Equal("StageListScene", Application.loadedLevelName);

        new Play("FailLevelScene").Do("wait 0.5", "key Escape", "wait 0.1");
        Assert.Equal("StageListScene", Application.loadedLevelName);
    }

    [Fact]
    public void ShareButtonsHandTheTextAndTheScreenshotToTheShareSheet()
    {
        Play play = new Play("ShareTest");
        // show prints the screen, which includes the button labelled with the image share text.
        Assert.Contains("[gui share text and image]", play.Do("wait 0.1", "show"));

        // The gui command presses a button by its label, and the log traces the Android share
        // intent calls. A text share sets text/plain, attaches no stream and writes no screenshot.
        string text = play.Do("gui share text");
        Assert.Contains("putExtra(android.content.Intent.EXTRA_TEXT, share text ha ha ha ha ha ha ~)", text);
        Assert.Contains("setType(text/plain)", text);
        Assert.DoesNotContain("EXTRA_STREAM", text);
        Assert.EndsWith("currentActivity.startActivity(android.content.Intent.createChooser())", text.Trim());
        Assert.False(File.Exists(Path.Combine(play.Dir, "screenshot.png")));

        // The image share first writes screenshot.png into the save folder, then passes its file
        // URI as the stream with type image/png. Both shares end by starting the chooser.
        string image = play.Do("gui share text and image");
        Assert.True(File.Exists(Path.Combine(play.Dir, "screenshot.png")));
        Assert.Contains("android.net.Uri.parse(file://" + play.Dir + "/screenshot.png)", image);
        Assert.Contains("putExtra(android.content.Intent.EXTRA_STREAM, android.net.Uri.parse())", image);
        Assert.Contains("setType(image/png)", image);
        Assert.Contains("EXTRA_TEXT, share text and image ha ha ha ha ha ha ~)", image);
        Assert.EndsWith("currentActivity.startActivity(android.content.Intent.createChooser())", image.Trim());
    }

    [Fact]
    public void ATapFiresABallFromTheGunThroughTheTap()
    {
        Play play = new Play("GunShot");
        play.Do("wait 0.1", "tap 1040 1100");
        Transform ball = Play.Find("Ball(Clone)").transform;
        Vector3 gun = Play.Find("Gun").transform.localPosition;
        // The tap, in the root's units (one per screen pixel, origin at the screen's centre).
        Vector3 target = new Vector3(1040 - 540, 1100 - 960, 0);
        float nearest = float.MaxValue;
        // Samples the ball 60 times, at 0.01 s steps.
        for (int i = 0; i < 60; i++)
        {
            play.Do("wait 0.01");
            Vector3 flown = ball.localPosition - gun;
            // This is the cross product of the flown offset with the gun-to-tap vector (500,
            // 1000). A value below 1 keeps the ball on that line; for example, flown (5, 10) gives
            // 5000 - 5000 = 0.
            Assert.True(Mathf.Abs(flown.x * 1000 - flown.y * 500) < 1f); // along the gun-to-tap line
            nearest = Mathf.Min(nearest, (ball.localPosition - target).magnitude);
        }
        // In at least one sample, the ball must pass within one unit of the tap point.
        Assert.True(nearest < 1f);
    }
}
