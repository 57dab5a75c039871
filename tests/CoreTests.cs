/*
 * Drives Core through the stub host: each test makes a fresh temporary song folder, adds files,
 * calls OnInitializeMelon and then OnUpdate with a set frame time, and checks clip names and the
 * captured console log. Console output, dataPath, frame time and the stub scene are static and
 * shared.
 */
using System.IO;
using HeavyDSong;
using UnityEngine;
using Xunit;

public class CoreTests
{
    private const string Beat = "Sound_Monster_HeavyD_BoomBox_Beat_01";

    private readonly string songDir = Directory.CreateTempSubdirectory().FullName + "/UserData/HeavyDSong";
    private readonly StringWriter log = new StringWriter();
    private readonly Core core = new Core();

    public CoreTests()
    {
        // tmp/UserData/HeavyDSong/../../Data resolves to tmp/Data, placing the song folder at
        // UserData/HeavyDSong beside it.
        Application.dataPath = songDir + "/../../Data";
        System.Console.SetOut(log);
    }

    private void WriteSongs(params string[] files)
    {
        Directory.CreateDirectory(songDir);
        foreach (string file in files)
            File.WriteAllText(songDir + "/" + file, "");
    }

    private static AudioSource Source(string clipName) => new AudioSource { clip = new AudioClip { name = clipName } };

    [Fact]
    public void LoadsEachSongTypeAndWarnsOfFileThatFails()
    {
        // Extensions in any case count; notes.txt is skipped and the link to a missing file fails,
        // leaving 3 loaded.
        WriteSongs("a.ogg", "b.WAV", "c.Mp3", "notes.txt");
        File.CreateSymbolicLink(songDir + "/bad.mp3", "missing");
        core.OnInitializeMelon();
        Assert.Contains("[Warning] Cannot load bad.mp3: ", log.ToString());
        Assert.Contains("Loaded 3 song(s)", log.ToString());
    }

    [Fact]
    public void MakesFolderAndSwapsNothingWithoutSongs()
    {
        AudioSource beat = Source(Beat);
        beat.Play();
        core.OnInitializeMelon();
        Time.unscaledDeltaTime = 1f;
        core.OnUpdate();
        Assert.Contains("[Warning] No songs found in " + songDir, log.ToString());
        Assert.Equal(Beat, beat.clip.name);
    }

    [Fact]
    public void SwapsOnlyPlayingBeatsToSongFromStartAfterWait()
    {
        WriteSongs("a.ogg");
        core.OnInitializeMelon();
        AudioSource beat = Source(Beat);
        AudioSource stopped = Source(Beat);
        AudioSource other = Source("Other");
        beat.Play();
        other.Play();
        new AudioSource().Play();
        beat.timeSamples = 9;
        // The first 0.2 s update leaves the beat; after the second (0.4 s) it is swapped, so the
        // wait lies in between.
        Time.unscaledDeltaTime = 0.2f;
        core.OnUpdate();
        Assert.Equal(Beat, beat.clip.name);
        core.OnUpdate();
        Assert.Equal("a.ogg", beat.clip.name);
        Assert.Equal(0, beat.timeSamples);
        Assert.True(beat.isPlaying);
        Assert.Equal(Beat, stopped.clip.name);
        Assert.Equal("Other", other.clip.name);
    }
}
