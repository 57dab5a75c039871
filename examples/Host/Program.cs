// Plays the host: starts the mod and runs a second of frames.
using System.Reflection;
using MelonLoader;
using UnityEngine;

Application.dataPath = args[0];
// Loads the HeavyDSong assembly and creates the mod from the type named in its MelonInfo
// attribute.
MelonMod mod = (MelonMod)System.Activator.CreateInstance(Assembly.Load("HeavyDSong").GetCustomAttribute<MelonInfoAttribute>().SystemType);
mod.OnInitializeMelon();
foreach (string name in new[] { "Sound_Monster_HeavyD_BoomBox_Beat_01", "Sound_Crowd" })
    new AudioSource { clip = new AudioClip { name = name } }.Play();

// Sixty updates of 1/60 s each make one second of game time.
Time.unscaledDeltaTime = 1f / 60;
for (int frame = 0; frame < 60; frame++)
    mod.OnUpdate();

// Lists each source's clip and playing state after the frames.
foreach (AudioSource source in Object.FindObjectsByType<AudioSource>(FindObjectsSortMode.None))
    System.Console.WriteLine(source.clip.name + " playing: " + source.isPlaying);
