using System.Linq;
using UnityEngine;
using UnityEngine.Video;
using Xunit;
using static GameRun;

// One test a job, from the program's start, as a user plays.
public class JobTests
{
    [Fact]
    public void FirstLaunchSavesDefaultsAndOpensTheLearningLevel()
    {
        FirstLaunch();

        Assert.Equal(0, GameManager.Instance.CurrentLevel.ID);
        Assert.True(GameData.IsLearn);
        Assert.NotNull(Find("Learn start"));
        var saved = Saved();
        Assert.Equal(6, saved.Categories.Length);
        Assert.All(saved.Categories, category => Assert.All(category.Levels, level => Assert.Equal(0, level.Status)));
        Assert.Equal(new[] { AlgorithmCommand.MoveUp, AlgorithmCommand.Win }, saved.AvailableBlocks);
    }

    [Fact]
    public void SavedProgressOpensTheMenuWhoseButtonsStartLevels()
    {
        WithProgress(3, 2);

        Assert.Null(Find("GameManager"));
        Assert.Equal("3", Text("Stars"));
        Assert.Equal("level-star", Sprite("Level 3"));
        Assert.Equal("level-new", Sprite("Level 4"));
        Assert.Equal("music-Cold", Find("Music source").GetComponent<AudioSource>().clip.name);
        Assert.Contains(AlgorithmCommand.MoveRight, GameSession.Instance.PlayerData.AvailableBlocks);

        Do("click Level 4", "wait 1");

        Assert.Equal(3, GameManager.Instance.CurrentLevel.ID);
        Assert.True(GameData.IsFirstPlayLevel);
        Assert.False(GameData.IsLearn);
    }

    [Fact]
    public void LearningLevelShowsItsPanelsStepByStepThenTheClosingMessage()
    {
        FirstLaunch();

        Do("click Next step", "click Next step", "click Next step");
        Assert.NotNull(Find("Learn step 3"));
        Assert.Null(Find("Learn step 2"));
        Assert.Null(Find("Play"));

        Do("click Next step");
        Assert.NotNull(Find("Play"));

        Do("click Next step");
        Assert.Null(Find("Learn step 4"));
        Assert.False(GameData.IsLearn);
        Assert.Contains("Отлично", Host.Show());
    }

    [Fact]
    public void LevelStartsWithItsBlocksFieldVideoAndPhantomSteps()
    {
        Level(1);

        Assert.NotNull(Find("Blocks/Block MoveRight"));
        Assert.Null(Find("Blocks/Block Function"));
        Assert.NotNull(Find("GameField/Obstacle"));
        Assert.Equal("ШАГИ: 5", Text("Required steps"));
        Assert.Equal(5, Object.FindFirstObjectByType<DynamicGridContainer>().transform.Cast<Transform>().Count(child => child.name.StartsWith("Phantom")));
        var video = Find("Video panel").GetComponent<VideoPlayer>();
        Assert.Equal("tutorial-moves", video.clip.name);
        Assert.True(video.isPlaying);

        Do("click Close video");
        Assert.Null(Find("Video panel"));
    }

    [Fact]
    public void BlocksAreAddedReorderedAndDeleted()
    {
        Level(1);

        Do("click Block MoveRight", "drag Block MoveUp onto Algorithm");
        Assert.Equal(new[] { AlgorithmCommand.MoveRight, AlgorithmCommand.MoveUp }, Algorithm());

        Do("drag Block Win onto Step/Block MoveUp");
        Assert.Equal(new[] { AlgorithmCommand.MoveRight, AlgorithmCommand.Win, AlgorithmCommand.MoveUp }, Algorithm());
        Assert.Equal("ШАГИ: 3", Text("Current steps"));

        Do("click Step/Block Win", "wait 1");
        Do("drag Step/Block MoveUp onto Deleter", "wait 1");
        Assert.Equal(new[] { AlgorithmCommand.MoveRight }, Algorithm());
        Assert.Equal("ШАГИ: 1", Text("Current steps"));

        Do("hold Delete all 1.2", "wait 1");
        Assert.Empty(Algorithm());
        Assert.Null(Find("Step"));

        for (int i = 0; i < 10; i++)
            Do(Enumerable.Repeat("click Block MoveRight", 10).Append("hold Delete all 1.2").Append("wait 0.5").ToArray());
        Do("click Block MoveUp");
        Assert.Equal(new[] { AlgorithmCommand.MoveUp }, Algorithm());
    }

    [Fact]
    public void RobotStopsAtEdgesAndObstaclesAndReturnsOnCancel()
    {
        Level(1);
        Do("click Block MoveDown", "click Block MoveRight", "click Block MoveUp", "click Play");

        Do("wait 4");
        Assert.Equal(TilePosition(1, 0), Robot);
        Assert.Equal("restart", Sprite("Play"));

        Do("click Play", "wait 1");
        Assert.Equal(TilePosition(0, 0), Robot);
        Assert.Equal("play", Sprite("Play"));
    }

    [Fact]
    public void CollectableIsPickedUpOnTheWayAndKeptAtTheEnd()
    {
        Level(2);
        Assert.Equal(Color.black, Find("AlgorithmInfo/Collectable").GetComponent<UnityEngine.UI.Image>().color);

        Do("click Block MoveLeft", "click Block MoveLeft", "click Block MoveDown", "click Block MoveDown", "click Block Win", "click Play", "wait 1.5");

        Assert.Null(Find("GameField/Collectable"));
        Assert.Equal(Color.white, Find("AlgorithmInfo/Collectable").GetComponent<UnityEngine.UI.Image>().color);
        Do("wait 6");
        Assert.Contains(1, Saved().Collectables);
    }

    [Fact]
    public void LevelEndRatesTheRunSavesItAndOpensTheNextLevel()
    {
        Level(1, 0);
        Do("click Block MoveRight", "click Block MoveRight", "click Block MoveUp", "click Block MoveUp", "click Block Win", "click Play", "wait 7");

        Assert.Equal("ШАГИ: 5 / 5", Text("Result steps"));
        Assert.Equal(Color.green, Find("Result steps").GetComponent<TMPro.TMP_Text>().color);
        Assert.Null(Find("Result RAM"));
        Assert.Equal(2, SavedStatus(1));

        Do("click Next", "wait 1.5");
        Assert.Equal(2, GameManager.Instance.CurrentLevel.ID);
        Assert.Null(Find("EndLevel"));
    }

    [Fact]
    public void DialogueLinesAreTypedOutAndEndOnNextLine()
    {
        Level(3);
        Do("wait 0.5");
        Assert.Equal("Началась метель.", Text("Dialogue/Line"));

        Do("click Next line");
        Assert.Equal("П", Text("Dialogue/Line"));
        Assert.Equal("engineer", Sprite("Dialogue/Speaker"));
        Do("click Next line");
        Assert.Equal("Положи цикл на команду, и она повторится.", Text("Dialogue/Line"));

        Do("click Next line");
        Assert.Null(Find("Dialogue"));

        var next = new DialogueData();
        next.lines.Add(new DialogueLine { text = "Дальше" });
        var first = new DialogueData();
        first.lines.Add(new DialogueLine { text = "Сначала" });
        DialogueManager.Instance.StartDialogue(first, () => DialogueManager.Instance.StartDialogue(next));
        Do("wait 1", "click Next line", "wait 1");
        Assert.Equal("Дальше", Text("Dialogue/Line"));
    }

    [Fact]
    public void MusicFollowsProgressAndTheTogglesSilenceIt()
    {
        WithProgress(9);
        var music = Find("Music source").GetComponent<AudioSource>();
        Assert.Equal("music-Main", music.clip.name);

        Do("click Music", "click Sound");
        Assert.Equal(0, music.volume);
        Assert.Equal("music-off", Sprite("Music"));
        Assert.Equal("sound-off", Sprite("Sound"));

        Do("click Sound", "click Level 2", "wait 1", "click Block MoveRight");
        Assert.Equal("drop-1", SoundClip);
        Do("click Block MoveDown", "click Play");
        Assert.StartsWith("footstep", SoundClip);
        Do("wait 1.1");
        Assert.Equal("mistake-1", SoundClip);
    }

    [Fact]
    public void EnvironmentFollowsTheLevelsType()
    {
        Level(3);
        Do("wait 1");

        var snow = Find("Snow").GetComponent<ParticleSystem>();
        Assert.Equal(15, snow.emission.rateOverTime);
        Assert.Equal(0.95f, snow.main.simulationSpeed);
        Assert.Null(Find("Vertical snow"));
        Assert.Null(Find("Fog"));
        Assert.Equal("background-Snowstorm", Sprite("EnvironmentManager/Background"));
        Assert.Equal("tile-Snowstorm", Sprite("Tile_0_0"));
        Assert.Equal(5, Camera.main.orthographicSize);
    }

    [Fact]
    public void TooltipsShowOnHoverAndTheHoldButtonNeedsTheWholeHold()
    {
        Level(1);
        Do("hover Block MoveUp", "wait 1");
        Assert.Equal("Команда MoveUp", Text("Tooltip text"));
        Do("leave Block MoveUp", "wait 1");
        Assert.Null(Find("Tooltip"));

        Do("hover GameField/Obstacle", "wait 1");
        Assert.Equal("Камень: сюда не пройти", Text("Tooltip text"));

        Do("click Block MoveUp", "hold Delete all 0.5");
        Assert.Single(Algorithm());
    }
}
