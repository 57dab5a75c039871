/*
 * At startup it creates a folder under the game's directory, and a coroutine loads the .ogg, .wav
 * and .mp3 files there into audio clips through local file requests. About every 0.3 seconds of
 * real time after that, it scans all audio sources. Each one that is playing a clip whose name
 * starts with the target prefix gets a random loaded song and restarts. The songs list is the only
 * state the loader and the update share, so nothing is swapped until a clip loads.
 */
using MelonLoader;

using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

[assembly: MelonInfo(typeof(HeavyDSong.Core), "HeavyDSong", "1.0.0", null)]

namespace HeavyDSong
{
    public class Core : MelonMod
    {
        private const string TargetClipPrefix = "Sound_Monster_HeavyD_BoomBox_Beat";

        private readonly List<AudioClip> songs = new List<AudioClip>();
        /// <summary>
        /// Real seconds since the last scan; reset to zero each time a scan runs.
        /// </summary>
        private float timer;

        public override void OnInitializeMelon()
        {
            // The "../" climbs from the data folder to its parent, and GetFullPath resolves it to
            // a clean absolute path.
            string dir = Path.GetFullPath(Path.Combine(Application.dataPath, "../UserData/HeavyDSong"));
            Directory.CreateDirectory(dir);
            MelonCoroutines.Start(LoadSongs(dir));
        }

        private IEnumerator LoadSongs(string dir)
        {
            foreach (string file in Directory.GetFiles(dir))
            {
                string ext = Path.GetExtension(file).ToLowerInvariant();

                AudioType type;

                switch (ext)
                {
                    case ".ogg":
                        type = AudioType.OGGVORBIS;
                        break;

                    case ".wav":
                        type = AudioType.WAV;
                        break;

                    case ".mp3":
                        type = AudioType.MPEG;
                        break;

                    default:
                        // Any other extension is skipped without a request.
                        continue;
                }

                using (UnityWebRequest req =
                    UnityWebRequestMultimedia.GetAudioClip(
                        "file:///" + file.Replace('\\', '/'),
                        type))
                {
                    yield return req.SendWebRequest();

                    if (req.result !=
                        UnityWebRequest.Result.Success)
                    {
                        LoggerInstance.Warning(
                            "Cannot load " +
                            Path.GetFileName(file) +
                            ": " +
                            req.error);

                        continue;
                    }

                    AudioClip clip =
                        DownloadHandlerAudioClip.GetContent(req);

                    // Naming the clip after its file stops the swapped source from matching the
                    // prefix on the next scan, unless the file name itself starts with it.
                    clip.name = Path.GetFileName(file);

                    songs.Add(clip);
                }
            }

            if (songs.Count == 0)
                LoggerInstance.Warning("No songs found in " + dir);
            else
                LoggerInstance.Msg("Loaded " + songs.Count + " song(s)");
        }

        public override void OnUpdate()
        {
            if (songs.Count == 0)
                return;

            timer += Time.unscaledDeltaTime;

            // With about 16 ms frames, roughly 19 frames pass between scans.
            if (timer < 0.3f)
                return;

            timer = 0f;

            AudioSource[] sources =
                Object.FindObjectsByType<AudioSource>(
                    FindObjectsSortMode.None);

            foreach (AudioSource source in sources)
            {
                if (source == null || !source.isPlaying)
                    continue;

                if (source.clip == null)
                    continue;

                if (!source.clip.name.StartsWith(TargetClipPrefix))
                    continue;

                source.clip =
                    songs[Random.Range(0, songs.Count)];

                // Rewinding makes the new song start from its beginning, not from the old clip's
                // position.
                source.timeSamples = 0;
                source.Play();
            }
        }
    }
}
