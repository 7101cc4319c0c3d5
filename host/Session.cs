// The host does Unity's part: it builds each scene's objects in code, runs the frames and feeds
// the typed commands in as input. Program.cs reads them from standard input; tests call Do.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Session
{
    const float Frame = 1f / 60f;

    /// <summary>Starts the game at the named scene and runs its first frame.</summary>
    public static void Start(string scene = "Logo")
    {
        Engine.SceneBuilder = Scenes.Build;
        Prefabs.Register();
        Engine.LoadLevelNow(scene);
        Step();
    }

    public static bool Quit { get { return Application.QuitRequested; } }

    /// <summary>Runs one typed command; false when it is not known.</summary>
    public static bool Do(string line)
    {
        string[] parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return true;
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "wait":
                Wait(float.Parse(arg, CultureInfo.InvariantCulture));
                return true;
            case "click":
                if (Send(arg, "OnClick", null) == null) return false;
                Step();
                return true;
            case "press":
                GameObject pressed = Send(arg, "OnPress", true);
                if (pressed == null) return false;
                // a finger on the object is also a touch at its point on the screen
                Touch(OnScreen(pressed));
                Step();
                if (pressed) pressed.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                return true;
            case "tap":
                string[] xy = arg.Split(' ');
                Touch(new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture)));
                Step();
                return true;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                Step();
                return true;
            case "gui":
                if (!GUI.Buttons.Contains(arg)) return false;
                GUI.Click(arg);
                Step();
                return true;
            case "show":
                Debug.Out.Write(Show());
                return true;
        }
        return false;
    }

    public static void Wait(float seconds)
    {
        int frames = Math.Max(1, (int)Math.Round(seconds / Frame));
        for (int i = 0; i < frames && !Quit; i++) Step();
    }

    static void Step() { Engine.Step(Frame); }

    static void Touch(Vector2 point)
    {
        UICamera.lastTouchPosition = point;
        Input.Tap(point.x, point.y);
    }

    // Where the object is on the screen, in pixels with y up: NGUI's camera shows world units -1..1
    // across the screen's height, centred.
    static Vector2 OnScreen(GameObject g)
    {
        Vector3 p = g.transform.position;
        return new Vector2(p.x * Screen.height / 2f + Screen.width / 2f, (p.y + 1f) * Screen.height / 2f);
    }

    // An event sent to the active object of that name, as NGUI sends it to what was touched; the
    // object, or null when there is none.
    static GameObject Send(string name, string message, object arg)
    {
        Engine.StartPending();
        GameObject target = Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        if (target == null)
        {
            Debug.Log("No active object named " + name);
            return null;
        }
        target.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        return target;
    }

    /// <summary>The screen as text: the scene, then each active object with its place on the screen,
    /// label text, sprite, texture, button event or image effects, indented by depth (the renderer's
    /// stand-in).</summary>
    public static string Show()
    {
        StringBuilder b = new StringBuilder();
        b.AppendLine("== " + Application.loadedLevelName);
        foreach (GameObject g in Engine.Objects)
            if (g.transform.parent == null && g.activeInHierarchy) Print(g, 0, b);
        foreach (string label in GUI.Buttons) b.AppendLine("[gui " + label + "]");
        return b.ToString();
    }

    static void Print(GameObject g, int depth, StringBuilder b)
    {
        UIWidget widget = g.GetComponent<UIWidget>();
        // a hidden widget draws nothing; its children still do
        bool drawn = widget == null || widget.enabled;
        if (drawn) b.AppendLine(Line(g, widget, depth));
        foreach (Transform child in g.transform)
            if (child.gameObject.activeSelf) Print(child.gameObject, drawn ? depth + 1 : depth, b);
    }

    static string Line(GameObject g, UIWidget widget, int depth)
    {
        Vector2 at = OnScreen(g);
        StringBuilder line = new StringBuilder(new string(' ', depth * 2) + g.name + " @" + (int)Math.Round(at.x) + "," + (int)Math.Round(at.y));
        if (g.GetComponent<Camera>() != null)
            foreach (MonoBehaviour effect in g.GetComponents<MonoBehaviour>())
                if (effect.enabled && effect.GetType().GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null)
                    line.Append(" {" + effect.GetType().Name + "}");
        UILabel label = g.GetComponent<UILabel>();
        if (label != null) line.Append(": \"" + label.text.Replace("\n", "\\n") + "\"");
        UISprite sprite = g.GetComponent<UISprite>();
        if (sprite != null && sprite.spriteName != "") line.Append(" [" + sprite.spriteName + "]");
        if (widget != null && widget.color.a < 1f) line.Append(" (faded)");
        UITexture tex = g.GetComponent<UITexture>();
        if (tex != null && tex.mainTexture != null) line.Append(" [" + tex.mainTexture.name + "]");
        UIProgressBar bar = g.GetComponent<UIProgressBar>();
        if (bar != null) line.Append(" (" + bar.value.ToString("0.00", CultureInfo.InvariantCulture) + ")");
        LVUIEventListener button = g.GetComponent<LVUIEventListener>();
        if (button != null && !string.IsNullOrEmpty(button.m_OnClick)) line.Append(" <click>");
        return line.ToString();
    }
}
