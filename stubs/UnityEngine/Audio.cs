// Stand-in for Unity's AudioSource and WWW: sound is not played, only its state is kept; WWW reads local files only.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private float m_Volume = 1f;
        [NonSerialized] private bool m_Playing;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool isPlaying { get { return m_Playing; } }
        public void Play() { m_Playing = m_Clip != null; }
        public void Stop() { m_Playing = false; }
    }

    // The file is read at once, so a coroutine that yields it goes on at the next frame.
    public class WWW : IDisposable
    {
        private readonly byte[] m_Bytes = new byte[0];
        private readonly string m_Error;

        public WWW(string url)
        {
            var path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            if (url.Contains("://") && !url.StartsWith("file://"))
                m_Error = "Cannot connect to destination host";
            else
            {
                try { m_Bytes = File.ReadAllBytes(path); }
                catch (Exception e) { m_Error = e.Message; }
            }
        }

        public byte[] bytes { get { return m_Bytes; } }
        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
        public string error { get { return m_Error; } }
        public bool isDone { get { return true; } }
        public void Dispose() { }
    }
}
