using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the program as a user does, each time fresh, and types its commands.
public static class GameRun
{
    public static string PrefsFile;

    public static void FirstLaunch()
    {
        if (PrefsFile != null)
            File.Delete(PrefsFile);
        PrefsFile = Path.Combine(Path.GetTempPath(), $"prefs-{Guid.NewGuid()}.json");
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", PrefsFile);
        GameData.CurrentLevel = 0;
        GameData.CurrentCategory = 0;
        GameData.IsLearn = false;
        GameData.IsFirstPlayLevel = false;
        Launcher.Start();
    }

    public static void WithProgress(int levels, int status = 1)
    {
        FirstLaunch();
        for (int id = 0; id < levels; id++)
            GameSession.Instance.PlayerData.Categories[id / 3].Levels[id % 3].Status = status;
        GameSession.Instance.SaveData();
        Launcher.Start();
    }

    public static void Level(int id, int progress = 9, Action<LevelInfo> change = null)
    {
        WithProgress(progress);
        change?.Invoke(LevelScene.Levels.Levels[id]);
        Do($"click Level {id + 1}", "wait 1");
        Assert.Equal(id, GameManager.Instance.CurrentLevel.ID);
    }

    public static string Do(params string[] commands)
    {
        var output = new StringWriter();
        foreach (var command in commands)
            Host.Execute(command, output);
        return output.ToString();
    }

    public static GameObject Find(string name) => Host.Find(name);

    public static string Text(string name) => Find(name).GetComponent<TMP_Text>().text;

    public static string Sprite(string name)
    {
        var image = Find(name).GetComponent<Image>();
        return image != null ? image.sprite.name : Find(name).GetComponent<SpriteRenderer>().sprite.name;
    }

    public static Vector3 Robot => Find("Player").transform.position;

    public static Vector3 TilePosition(int x, int y) => Find($"Tile_{x}_{y}").transform.position;

    public static AlgorithmCommand[] Algorithm() => AlgorithmManager.Instance.AlgorithmBlocks.ConvertAll(block => block.Command).ToArray();

    public static string SoundClip => Find("Sound source").GetComponent<AudioSource>().clip.name;

    public static PlayerData Saved()
    {
        string json = System.Text.Json.JsonDocument.Parse(File.ReadAllText(PrefsFile)).RootElement.GetProperty("PlayerData").GetString();
        return Newtonsoft.Json.JsonConvert.DeserializeObject<PlayerData>(json);
    }

    public static int SavedStatus(int id) => Saved().Categories[id / 3].Levels[id % 3].Status;
}
