// Stand-in for the Unity engine's rendering: cameras, shaders, materials, textures and image
// effects exist as objects but draw nothing. GUI.Button answers the host's click on its label.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 }

    public class Camera : Behaviour
    {
    }

    public class Shader : Object
    {
        public bool isSupported { get { return true; } }
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }
        public Shader shader;
        readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
        public void SetTexture(string prop, Texture t) { m_Values[prop] = t; }
        public void SetFloat(string prop, float v) { m_Values[prop] = v; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        // a 1x1 white PNG: what a capture of the stand-in's screen holds
        internal static readonly byte[] BlankPng = System.Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
    }

    public class RenderTexture : Texture { }

    public static class Graphics
    {
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { }
    }

    public static class SystemInfo
    {
        public static bool supportsImageEffects { get { return true; } }
    }

    public static class GUI
    {
        static readonly List<string> s_Drawn = new List<string>();
        static string s_Click;
        /// <summary>Labels of the buttons drawn in the last frame.</summary>
        public static readonly List<string> Buttons = new List<string>();
        /// <summary>Clicks the button with this label in the next OnGUI pass (the host's gui command).</summary>
        public static void Click(string label) { s_Click = label; }
        public static bool Button(Rect r, string label)
        {
            s_Drawn.Add(label);
            if (s_Click != label) return false;
            s_Click = null;
            return true;
        }
        internal static void EndFrame() { Buttons.Clear(); Buttons.AddRange(s_Drawn); s_Drawn.Clear(); s_Click = null; }
        internal static void Reset() { s_Drawn.Clear(); Buttons.Clear(); s_Click = null; }
    }
}
