using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;

// The program's start: does the Unity host's part (loads the level assets, registers the scenes, runs frames).
public static class Launcher
{
    public static void Start()
    {
        Host.Reset();
        var settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };
        string json = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Levels.json"));
        LevelScene.Levels = JsonConvert.DeserializeObject<LevelInfoCollection>(json, settings);
        Host.RegisterScene("Menu", MenuScene.Build);
        Host.RegisterScene("SampleScene 3", LevelScene.Build);
        SceneManager.LoadScene("Menu");
        Host.Wait(1);
    }

    public static void Run(TextReader input, TextWriter output)
    {
        string line;
        while ((line = input.ReadLine()) != null && Host.Execute(line.Trim(), output))
        {
        }
    }
}
