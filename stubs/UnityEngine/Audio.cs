// Stand-in for the Unity engine's audio: a clip is a blank placeholder with a length; a source
// prints the clip's name when it starts playing and plays until the length has passed.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        float m_EndTime = -1f;
        public AudioClip clip;
        public bool loop, playOnAwake = true;
        public float volume = 1f, spatialBlend, maxDistance = 500f, minDistance = 1f, dopplerLevel = 1f;
        public bool isPlaying { get { return m_EndTime >= 0 && (loop || Time.realtimeSinceStartup < m_EndTime); } }
        public void Play()
        {
            if (clip == null) return;
            Debug.Log("Sound: " + clip.name);
            m_EndTime = Time.realtimeSinceStartup + clip.length;
        }
        public void Stop() { m_EndTime = -1f; }
    }
}
