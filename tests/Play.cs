// Starts the game through the host as a new player would, each test in its own save folder,
// and collects what the game prints.
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play
{
    public readonly StringWriter Log = new StringWriter();
    public readonly string Dir;

    /// <summary>The tests' save and download folders all live here; it is removed when the run ends.</summary>
    public static readonly string Root = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    static Play()
    {
        AppDomain.CurrentDomain.ProcessExit += (s, e) => { if (Directory.Exists(Root)) Directory.Delete(Root, true); };
    }

    /// <summary>A fresh game (new save folder, unless one is given) started at the scene.</summary>
    public Play(string scene = "Logo", string language = "English", string dir = null, Action before = null)
    {
        Dir = dir ?? Path.Combine(Root, Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Dir);
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", language);
        Environment.SetEnvironmentVariable("GAME_WWW_ROOT", null);
        Environment.SetEnvironmentVariable("GAME_SIGN_IN", null);
        Debug.Out = Log;
        Engine.Reset();
        ResetStatics();
        TPlayerPrefs.Load("test");
        before?.Invoke();
        Session.Start(scene);
    }

    // What a new process would have: the game's singletons and the services' state start empty.
    static void ResetStatics()
    {
        SetStatic(typeof(SingltonBase<DHGlobal>), "instatnce", null);
        SetStatic(typeof(DHNotificationCenter), "_instance", null);
        SetStatic(typeof(LVEventListener), "m_Listeners", new Multimap<string, MonoBehaviour>());
        SetStatic(typeof(TPlayerPrefs), "m_PlayerPreference", new System.Collections.Generic.Dictionary<string, string>());
        foreach (Type t in typeof(Engine).Assembly.GetTypes())
        {
            if (t.Namespace == "UnityEngine" && t != typeof(Social) || t.ContainsGenericParameters) continue;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsInitOnly && !f.IsLiteral)
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        }
    }

    static void SetStatic(Type t, string name, object value)
    {
        t.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
    }

    /// <summary>Runs the commands, one a line; returns what the game printed meanwhile.</summary>
    public string Do(params string[] commands)
    {
        int start = Log.GetStringBuilder().Length;
        foreach (string c in commands)
            if (!Session.Do(c)) throw new InvalidOperationException("command failed: " + c);
        return Log.ToString().Substring(start);
    }

    /// <summary>The screen as show prints it, without the positions.</summary>
    public string Show() { return Regex.Replace(Session.Show(), @" @-?\d+,-?\d+", ""); }

    public static GameObject Find(string name)
    {
        foreach (GameObject g in Engine.Objects) if (g.name == name) return g;
        return null;
    }

    public static T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }

    public static bool Active(string name) { return Find(name).activeInHierarchy; }
    public static string Text(string name) { return Get<UILabel>(name).text; }
    public static void At(string scene) { Xunit.Assert.Equal(scene, Application.loadedLevelName); }
}
