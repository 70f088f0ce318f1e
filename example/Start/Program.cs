// The start: plays the host's part for the first scene (the logo) through the engine stand-in.
// Usage: dotnet run --project example/Start -- <save folder>
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

Application.persistentDataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "save");
Directory.CreateDirectory(Application.persistentDataPath);
int savesFound = Directory.GetFiles(Application.persistentDataPath, "*.save").Length;

// The objects the first scene holds: the music player tagged "music" and the logo.
var music = new GameObject("Music") { tag = "music" };
music.AddComponent<AudioSource>();
music.AddComponent<MusicController>();
var logoObject = new GameObject("Logo");
Logo logo = logoObject.AddComponent<Logo>();

Host.Frame();
logo.OnPointerClick(new PointerEventData(logoObject));
Host.Frame();

Inventory inventory = Singleton<InventoryMng>.Instance.Value;
Store store = Singleton<StoreMng>.Instance.Value;
Console.WriteLine($"save folder: {Application.persistentDataPath} ({(savesFound == 0 ? "first run" : savesFound + " save files loaded")})");
Console.WriteLine($"berries: {inventory.Berry}");
Console.WriteLine($"tickets: {inventory.Ticket}");
Console.WriteLine($"current cafe: {store.CurrentCafeType}");
Console.WriteLine($"star level: {store.Star.Level}");
Console.WriteLine($"music playing: {music.GetComponent<AudioSource>().isPlaying}");
Console.WriteLine($"scene asked for: {string.Join(", ", SceneManager.loaded)}");
