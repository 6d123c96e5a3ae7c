using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

// The scene "Menu" as the Unity editor holds it, built in code.
public static class MenuScene
{
    public static void Build()
    {
        Node("Main Camera").AddComponent<Camera>();
        BuildAudioManager();
        Node("GameSession").AddComponent<GameSession>();

        var canvas = Ui("Canvas", null, 0, 0, 1920, 1080);
        canvas.AddComponent<Canvas>();
        Panel("Background", canvas.transform, 0, 0, 1920, 1080, "menu-background").raycastTarget = false;

        var menu = Ui("Menu", canvas.transform, 0, 0, 1600, 900);
        var levelButtons = new Button[18];
        for (int i = 0; i < levelButtons.Length; i++)
            levelButtons[i] = Button($"Level {i + 1}", menu.transform, -500 + i % 6 * 200, 200 - i / 6 * 150);
        menu.AddComponent<MenuUI>()
            .Set("txtStars", Text("Stars", menu.transform, 0, 400))
            .Set("levelButtons", levelButtons)
            .Set("statusSprites", new[] { Sprite("level-new"), Sprite("level-done"), Sprite("level-star") });

        VolumeButton("Music", canvas.transform, 800, 450, false);
        VolumeButton("Sound", canvas.transform, 800, 350, true);
        Transition(canvas.transform);

        var platforms = Node("BackgroundPlatforms");
        var parts = new Transform[3];
        for (int i = 0; i < parts.Length; i++)
        {
            parts[i] = Node($"Platform {i + 1}", platforms.transform).transform;
            parts[i].gameObject.AddComponent<SpriteRenderer>().sprite = Sprite("platform");
            parts[i].localPosition = new Vector3(i * 12.85f, -4, 0);
        }
        platforms.AddComponent<BackgroundPlatforms>().parts = parts;
    }

    public static void Transition(Transform canvas)
    {
        var transition = Ui("Transition", canvas, 0, 0, 1920, 1080);
        var cover = Panel("Cover", transition.transform, 0, 0, 1920, 1080, "transition-cover");
        cover.raycastTarget = false;
        transition.AddComponent<SceneTransition>().Set("cover", cover.gameObject.AddComponent<CanvasGroup>());
    }

    private static void BuildAudioManager()
    {
        var audio = Node("AudioManager");
        var music = new CustomDictionary<MusicTheme, AudioClip>();
        foreach (MusicTheme theme in Enum.GetValues(typeof(MusicTheme)))
            music.Entries.Add(new CustomDictionary<MusicTheme, AudioClip>.Entry { Key = theme, Value = new AudioClip { name = $"music-{theme}" } });

        audio.AddComponent<AudioManager>()
            .Set("musicSource", Node("Music source", audio.transform).AddComponent<AudioSource>())
            .Set("soundSource", Node("Sound source", audio.transform).AddComponent<AudioSource>())
            .Set("additionalSource", Node("Additional source", audio.transform).AddComponent<AudioSource>())
            .Set("clicks", Clips("click", 2))
            .Set("drops", Clips("drop", 2))
            .Set("errors", Clips("error", 1))
            .Set("footsteps", Clips("footstep", 2))
            .Set("mistakes", Clips("mistake", 1))
            .Set("win", new AudioClip { name = "win" })
            .Set("sceneTransition", new AudioClip { name = "scene-transition" })
            .Set("music", music);
    }

    private static AudioClip[] Clips(string name, int count)
    {
        var clips = new List<AudioClip>();
        for (int i = 1; i <= count; i++)
            clips.Add(new AudioClip { name = $"{name}-{i}" });
        return clips.ToArray();
    }

    private static void VolumeButton(string name, Transform parent, float x, float y, bool isSound)
    {
        Button(name, parent, x, y).gameObject.AddComponent<VolumeButton>()
            .Set("isSound", isSound)
            .Set("sprEnabled", Sprite($"{name.ToLower()}-on"))
            .Set("sprDisabled", Sprite($"{name.ToLower()}-off"));
    }
}
