// Helpers with which the host builds a scene's objects: plain objects, buttons (an
// LVUIEventListener and a collider, named after their event) and blank placeholders for the
// fields that a Unity scene would have set.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Build
{
    // Fields the game's code assigns itself; a scene leaves them unset.
    static readonly HashSet<string> s_Unset = new HashSet<string> { "m_SoundManager", "m_PoolManager", "m_PlayerClone", "m_objPlayer" };

    public static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.SetActive(active);
        return g;
    }

    public static T Add<T>(GameObject g) where T : Component { return g.AddComponent<T>(); }

    /// <summary>A label, on an object of that name.</summary>
    public static UILabel Label(string name, GameObject parent) { return Add<UILabel>(Obj(name, parent)); }

    /// <summary>A sprite, on an object of that name.</summary>
    public static UISprite Sprite(string name, GameObject parent, string sprite = "")
    {
        UISprite s = Add<UISprite>(Obj(name, parent));
        s.spriteName = sprite;
        return s;
    }

    /// <summary>A button: clicking it broadcasts the event (with the parameter, when given).</summary>
    public static GameObject Button(string evt, GameObject parent, string param = "", bool active = true)
    {
        GameObject g = Obj(evt + param, parent, active);
        LVUIEventListener l = g.AddComponent<LVUIEventListener>();
        l.m_OnClick = evt;
        l.m_OnClickParam = param;
        g.AddComponent<BoxCollider>();
        return g;
    }

    public static void Buttons(GameObject parent, params string[] events)
    {
        foreach (string e in events) Button(e, parent);
    }

    /// <summary>Gives every unset public field of the component a blank placeholder named after
    /// the field, a child of the component's object. Arrays get the size given for them.</summary>
    public static T Fill<T>(T c, params (string field, int size)[] sizes) where T : Component
    {
        Dictionary<string, int> sz = new Dictionary<string, int>();
        foreach (var s in sizes) sz[s.field] = s.size;
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (s_Unset.Contains(f.Name) || f.IsInitOnly) continue;
            object v = f.GetValue(c);
            if (f.FieldType.IsArray)
            {
                if (v is Array a && a.Length > 0 || !sz.TryGetValue(f.Name, out int n)) continue;
                Type et = f.FieldType.GetElementType();
                if (!Placeable(et)) continue;
                Array arr = Array.CreateInstance(et, n);
                for (int i = 0; i < n; i++) arr.SetValue(Placeholder(et, f.Name + i, c.gameObject), i);
                f.SetValue(c, arr);
            }
            else if (Placeable(f.FieldType) && (v == null || v is UnityEngine.Object o && !o))
                f.SetValue(c, Placeholder(f.FieldType, f.Name, c.gameObject));
        }
        return c;
    }

    static bool Placeable(Type t)
    {
        return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract
            || t == typeof(Texture) || t == typeof(Texture2D) || t == typeof(AudioClip) || t == typeof(Shader);
    }

    static object Placeholder(Type t, string name, GameObject parent)
    {
        if (t == typeof(Texture) || t == typeof(Texture2D)) return new Texture2D(1, 1) { name = name };
        if (t == typeof(AudioClip)) return new AudioClip { name = name };
        if (t == typeof(Shader)) return Shader.Find(name);
        GameObject g = Obj(name, parent);
        if (t == typeof(GameObject)) return g;
        if (t == typeof(Transform)) return g.transform;
        return g.AddComponent(t);
    }

    /// <summary>The child of that name, anywhere below the object.</summary>
    public static GameObject Child(GameObject root, string name)
    {
        foreach (Transform t in root.transform)
        {
            if (t.name == name) return t.gameObject;
            GameObject g = Child(t.gameObject, name);
            if (g != null) return g;
        }
        return null;
    }
}
