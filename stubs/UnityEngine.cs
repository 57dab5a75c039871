// Stand-in for the Unity engine, the game's host.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        public static string dataPath { get; set; }
    }

    public static class Time
    {
        public static float unscaledDeltaTime { get; set; }
    }

    public static class Random
    {
        public static int Range(int min, int max) => new System.Random().Next(min, max);
    }

    public enum FindObjectsSortMode
    {
        None
    }

    public class Object
    {
        private static readonly List<Object> scene = new List<Object>();

        /// <summary>
        /// Every object joins a static list that is never emptied, unlike Unity, where destroyed
        /// objects are no longer found.
        /// </summary>
        public Object() => scene.Add(this);

        public string name { get; set; }

        public static T[] FindObjectsByType<T>(FindObjectsSortMode mode) => scene.OfType<T>().ToArray();
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Object
    {
        private AudioClip audioClip;

        public AudioClip clip { get => audioClip; set { audioClip = value; isPlaying = false; } }

        public bool isPlaying { get; private set; }

        public int timeSamples { get; set; }

        public void Play() => isPlaying = true;
    }

    public enum AudioType
    {
        MPEG,
        OGGVORBIS,
        WAV
    }
}

namespace UnityEngine.Networking
{
    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) => new UnityWebRequest { uri = uri };
    }

    public class UnityWebRequest : System.IDisposable
    {
        public enum Result
        {
            Success,
            ConnectionError
        }

        internal string uri;
        internal AudioClip clip;

        public Result result { get; private set; }

        public string error { get; private set; }

        public object SendWebRequest()
        {
            try
            {
                // Reads the file synchronously and returns null, unlike Unity, which returns an
                // operation finishing later.
                File.ReadAllBytes(uri.Substring("file:///".Length));
                clip = new AudioClip();
            }
            catch (IOException e)
            {
                result = Result.ConnectionError;
                error = e.Message;
            }

            return null;
        }

        public void Dispose() { }
    }

    public static class DownloadHandlerAudioClip
    {
        public static AudioClip GetContent(UnityWebRequest request) => request.clip;
    }
}
