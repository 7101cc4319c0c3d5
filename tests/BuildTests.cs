// The game's own parts that everything else rests on: the CSV tables, the button events and the
// saved preferences.
using System.IO;
using UnityEngine;
using Xunit;

public class BuildTests
{
    [Fact]
    public void TablesLoadAsTheGameLoadsThem()
    {
        // Each table is indexed by level and must give back a row with that same iLevel, so row
        // keys follow the level column. Values are also expected to rise from level 1 to level
        // 100.
        DHCSVDataPool pool = new DHCSVDataPool();
        pool.LoadCSV();
        Assert.Equal(1, pool.ZombieInfoTable[1].iLevel);
        Assert.Equal(100, pool.ZombieInfoTable[100].iLevel);
        Assert.True(pool.ZombieInfoTable[1].FMovingSpeed >= 50 && pool.ZombieInfoTable[1].DmgValue > 0);
        Assert.True(pool.ZombieInfoTable[100].DmgValue > pool.ZombieInfoTable[1].DmgValue);
        Assert.Equal(1, pool.ZombieStageInfo[1].iLevel);
        Assert.True(pool.ZombieStageInfo[100].fStageSpeedLV > pool.ZombieStageInfo[1].fStageSpeedLV);
        Assert.True(pool.ZombieStageInfo[1].StageBrickHPLV > 0);
        Assert.Equal(60, pool.ZombieTalkTable[60].iLevel);
        Assert.NotEqual("", pool.ZombieTalkTable[60].strKorea);
        Assert.NotEqual(pool.ZombieTalkTable[60].strKorea, pool.ZombieTalkTable[60].strEnglish);
    }

    /// <summary>
    /// Appends a mark to got on each call, so the test can check both which handlers ran and in
    /// what order.
    /// </summary>
    class Receiver : MonoBehaviour
    {
        public string got = "";
        void OnPlain() { got += "plain;"; }
        void OnNumber(string n) { got += "number " + n + ";"; }
    }

    [Fact]
    public void ClickReachesTheListenerWithAndWithoutItsParameter()
    {
        new Play("Logo");
        Receiver r = new GameObject("receiver").AddComponent<Receiver>();
        LVEventListener.AddListener("OnPlain", r);
        LVEventListener.AddListener("OnNumber", r);
        LVUIEventListener button = new GameObject("button").AddComponent<LVUIEventListener>();
        // The handler names and their parameters are comma lists matched by position. The empty
        // first parameter lets OnPlain run with none, and the second hands "7" to OnNumber, as the
        // expected "plain;number 7;" shows.
        button.m_OnClick = "OnPlain,OnNumber";
        button.m_OnClickParam = ",7";
        button.gameObject.SendMessage("OnClick");
        Assert.Equal("plain;number 7;", r.got);

        // Once OnPlain's listener is removed, only OnNumber answers the same click, so the text
        // grows by "number 7;" alone.
        LVEventListener.RemoveListener("OnPlain", r);
        button.gameObject.SendMessage("OnClick");
        Assert.Equal("plain;number 7;number 7;", r.got);
    }

    [Fact]
    public void SavedPrefsComeBackABrokenFileKeepsWhatWasLoadedAndDeleteAllRemovesThem()
    {
        Play play = new Play("Logo");
        TPlayerPrefs.SetInt("MyScore", 1234);
        TPlayerPrefs.SetString("RankName_0", "Tester");
        TPlayerPrefs.Save();
        // A second run over the same directory must read the saved values back from the file.
        new Play("Logo", dir: play.Dir);
        Assert.Equal(1234, TPlayerPrefs.GetInt("MyScore"));
        Assert.Equal("Tester", TPlayerPrefs.GetString("RankName_0"));

        string file = TPlayerPrefs.pathForDocumentsFile();
        byte[] bytes = File.ReadAllBytes(file);
        // A file cut to half its length must not wipe the values already loaded.
        File.WriteAllBytes(file, bytes[..(bytes.Length / 2)]);
        TPlayerPrefs.Load("test");
        Assert.Equal(1234, TPlayerPrefs.GetInt("MyScore"));
        Assert.StartsWith(play.Dir, file);
        // one pair whose key length is no number: the load keeps what it had and lets the file go
        File.WriteAllBytes(file, new byte[] { 1, 0, 0, 0, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF });
        TPlayerPrefs.Load("test");
        Assert.Equal(1234, TPlayerPrefs.GetInt("MyScore"));
        TPlayerPrefs.Save();

        // After DeleteAll, a missing int key reads as 0.
        TPlayerPrefs.DeleteAll();
        Assert.Equal(0, TPlayerPrefs.GetInt("MyScore"));
    }
}
