using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using static GameRun;

// The rules and branches that the jobs rest on.
public class RuleTests
{
    [Fact]
    public void CycleOnACommandRepeatsItAndLeavingItResetsTheRepeats()
    {
        Level(3);
        Do("click Block MoveUp", "click Block Win", "drag Block Cycle onto Step/Block MoveUp");
        Assert.Equal("x3", Text("Step/Number"));
        Assert.Equal(new[] { AlgorithmCommand.MoveUp, AlgorithmCommand.Win }, Algorithm());

        Do("click Play", "wait 4");
        Assert.Equal(TilePosition(0, 3), Robot);

        Do("click Play", "drag Step/Block MoveUp/Block Cycle onto Deleter", "wait 1");
        Assert.Equal("1", Text("Step/Number"));
        Assert.Equal(0, AlgorithmManager.Instance.AlgorithmBlocks[0].CountRepeats);
    }

    [Fact]
    public void FunctionPlaysItsNestedCommandsAsOneStep()
    {
        Level(8);
        for (int i = 0; i < 4; i++)
            Do("drag Block MoveUp onto Block Function");
        Do("click Block Function", "click Block Win");
        Assert.Equal(new[] { AlgorithmCommand.Function, AlgorithmCommand.Win }, Algorithm());

        Do("click Play", "wait 8");
        Assert.Equal(TilePosition(0, 4), Robot);
        Assert.Equal("ШАГИ: 2 / 2", Text("Result steps"));
        Assert.Null(Find("Next"));
    }

    [Fact]
    public void RamCountsEveryPlayedBlockAndRatesTheRun()
    {
        Level(6);
        Do("click Block MoveUp", "click Block MoveUp", "click Block MoveUp", "click Block Win");
        Assert.Equal("RAM: 1.3с", Text("Current RAM"));

        Do("click Play", "wait 7");
        Assert.Equal("RAM: 1.3с / 1.5с", Text("Result RAM"));
        Assert.Equal(2, SavedStatus(6));

        Level(6, 9, level => level.RequiredRAM = 1.2f);
        Do("click Block MoveUp", "click Block MoveUp", "click Block MoveUp", "click Block Win", "click Play", "wait 7");
        Assert.Equal(Color.red, Find("Result RAM").GetComponent<TMP_Text>().color);
        Assert.Equal(Color.green, Find("Result steps").GetComponent<TMP_Text>().color);
        Assert.Equal(1, SavedStatus(6));
    }

    [Fact]
    public void ExtraStepsCostTheStarAndTheMenuShowsIt()
    {
        Level(1, 0);
        Do("click Block MoveRight", "click Block MoveRight", "click Block MoveUp", "click Block MoveUp", "click Block MoveUp", "click Block Win", "click Play", "wait 9");

        Assert.Equal("ШАГИ: 6 / 5", Text("Result steps"));
        Assert.Equal(Color.red, Find("Result steps").GetComponent<TMP_Text>().color);
        Assert.Equal(1, SavedStatus(1));

        Do("click To menu", "wait 1");
        Assert.Null(Find("Blocks"));
        Assert.Equal("level-done", Sprite("Level 2"));
        Assert.Equal("0", Text("Stars"));

        WithProgress(2, 2);
        Do("click Level 2", "wait 1", "click Block MoveRight", "click Block MoveRight", "click Block MoveUp", "click Block MoveUp", "click Block MoveUp", "click Block Win", "click Play", "wait 9");
        Assert.Equal(2, SavedStatus(1));
    }

    [Fact]
    public void WinAwayFromTheFinishIsAMistake()
    {
        Level(1);
        Do("click Block MoveRight", "click Block Win", "click Play", "wait 4");

        Assert.Equal("mistake-1", SoundClip);
        Assert.Null(Find("EndLevel"));
    }

    [Fact]
    public void SavedDataWithoutCategoriesStartsOverWithTheLearningLevel()
    {
        FirstLaunch();
        System.IO.File.WriteAllText(PrefsFile, "{\"PlayerData\":\"{\\\"Categories\\\":[]}\"}");
        Launcher.Start();

        Assert.Equal(0, GameManager.Instance.CurrentLevel.ID);
        Assert.True(GameData.IsLearn);
        Assert.Equal(6, Saved().Categories.Length);
    }

    [Fact]
    public void PrizesComeOnlyFromCompletedCategories()
    {
        WithProgress(5);

        var blocks = GameSession.Instance.PlayerData.AvailableBlocks;
        Assert.Contains(AlgorithmCommand.MoveLeft, blocks);
        Assert.DoesNotContain(AlgorithmCommand.Cycle, blocks);
        Assert.Equal(blocks, Saved().AvailableBlocks);
    }

    [Fact]
    public void CurrentCategoryIsTheFirstWithAnUnplayedLevel()
    {
        FirstLaunch();
        var data = GameSession.Instance.PlayerData;
        Assert.Equal(0, data.GetCurrentCategory());

        for (int id = 0; id < 4; id++)
            data.Categories[id / 3].Levels[id % 3].Status = 1;
        Assert.Equal(1, data.GetCurrentCategory());

        foreach (var level in data.Categories.SelectMany(category => category.Levels))
            level.Status = 2;
        Assert.Equal(5, data.GetCurrentCategory());
    }

    [Fact]
    public void DropZoneAcceptsOnlyItsTypesUntilFull()
    {
        Level(3);
        Do("click Block MoveUp");
        var zone = Find("Step/Block MoveUp").GetComponent<DropZone>();
        var cycle = Find("Blocks/Block Cycle").GetComponent<DraggableItem>();

        Assert.False(zone.CanAcceptItem(Find("Blocks/Block Win").GetComponent<DraggableItem>()));
        Assert.True(zone.CanAcceptItem(cycle));
        Do("drag Block Cycle onto Step/Block MoveUp");
        Assert.True(zone.IsFull);
        Assert.False(zone.CanAcceptItem(Find("Blocks/Block Cycle").GetComponent<DraggableItem>()));
    }

    [Fact]
    public void TilesRefuseASecondOccupantAndTheFieldKnowsFreeTiles()
    {
        Level(1);
        var field = Object.FindFirstObjectByType<GameField>();
        var obstacleTile = field.GetTile(1, 1);

        Assert.True(obstacleTile.IsOccupied());
        Assert.False(obstacleTile.PlaceObject(Find("Player").GetComponent<TileObject>()));
        Assert.True(obstacleTile.PlaceObject(Find("Finish").GetComponent<TileObject>()));
        Assert.False(field.IsFreePosition(1, 1));
        Assert.False(field.IsFreePosition(-1, 0));
        Assert.True(field.IsFreePosition(0, 1));
    }

    [Fact]
    public void SecretOpenTileBringsTheHiddenTiles()
    {
        Level(5);
        Assert.Null(Find("Tile_2_1"));

        Do("click Block MoveRight", "click Block MoveRight", "click Block MoveUp", "click Block Win", "click Play", "wait 1");
        Assert.NotNull(Find("Tile_2_0"));
        Assert.NotNull(Find("Finish"));

        Do("wait 7");
        Assert.Equal(TilePosition(2, 1), Robot);
        Assert.NotNull(Find("EndLevel"));
    }

    [Fact]
    public void TemporaryTileBlocksTheWayWhileHidden()
    {
        Level(7);
        Assert.False(Find("Tile_0_2").GetComponent<SpriteRenderer>().enabled);
        Do("click Block MoveUp", "click Block MoveUp", "click Play");
        Assert.False(Find("TemporaryTile").GetComponent<SpriteRenderer>().enabled);
        Do("wait 3");
        Assert.Equal(TilePosition(0, 1), Robot);

        Do("click Play", "click Play", "click Play");
        Assert.True(Find("TemporaryTile").GetComponent<SpriteRenderer>().enabled);
        Do("hold Delete all 1.2", "wait 1");
        Do("click Block MoveUp", "click Block Wait", "click Block MoveUp", "click Block MoveUp", "click Block Win", "click Play", "wait 9");
        Assert.Equal(TilePosition(0, 3), Robot);
        Assert.NotNull(Find("EndLevel"));
    }

    [Fact]
    public void FirstPlayMessagesShowOnlyOnTheFirstPlay()
    {
        Level(1, 0);
        Assert.Contains("Камень не пройти", Host.Show());

        Level(1, 3);
        Assert.DoesNotContain("Камень не пройти", Host.Show());
    }

    [Fact]
    public void EndOfAlgorithmMessageComesAtTheEndAndNotAtCancel()
    {
        Level(1);
        Do("click Block MoveRight", "click Play", "click Play");
        Assert.Contains("Попробуем ещё раз.", Host.Show());
        Assert.DoesNotContain("Алгоритм закончился.", Host.Show());

        Do("click Play", "wait 2");
        Assert.Contains("Алгоритм закончился.", Host.Show());
    }

    [Fact]
    public void ShortMessagesComeOneAfterAnotherThenTheDialogue()
    {
        Level(4, 9, level => level.NotificationMessages = new[]
        {
            new NotificationMessage { Message = "Первое", SpawnEvent = NotificationEvent.OnStartLevel },
            new NotificationMessage { Message = "Второе", SpawnEvent = NotificationEvent.OnStartLevel },
            new NotificationMessage { Message = "Разговор", SpawnEvent = NotificationEvent.OnStartLevel, Type = NotificationType.Dialogue },
            new NotificationMessage { Message = "Отмена", SpawnEvent = NotificationEvent.OnCancelAlgorithm, Type = NotificationType.Dialogue }
        });

        Assert.Contains("Первое", Host.Show());
        Assert.DoesNotContain("Второе", Host.Show());
        Do("wait 7");
        Assert.Contains("Второе", Host.Show());
        Assert.Null(Find("Dialogue"));
        Do("wait 7");
        Assert.NotNull(Find("Dialogue"));

        Do("click Next line", "click Next line", "click Block MoveUp", "click Play", "click Play", "wait 1");
        Assert.Equal("Отмена", Text("Dialogue/Line"));
        Do("click Next line", "click Next line", "click Play", "click Play", "wait 1");
        Assert.Null(Find("Dialogue"));
    }

    [Fact]
    public void SoundOffKeepsEverySoundSilent()
    {
        WithProgress(9);
        Do("click Sound", "click Level 2", "wait 1", "click Block MoveRight");

        Assert.Null(Find("Sound source").GetComponent<AudioSource>().clip);
        Assert.False(AudioManager.Instance.SoundOn);
    }

    [Fact]
    public void WeatherFlagsCombineAndTheMenuPlatformsScroll()
    {
        Level(11);
        Assert.NotNull(Find("Vertical snow"));
        Assert.Null(Find("Snow"));
        Assert.NotNull(Find("Fog"));
        Assert.Equal("background-VerticalSnow", Sprite("EnvironmentManager/Background"));

        WithProgress(0);
        float start = Find("Platform 1").transform.position.x;
        Do("wait 1");
        Assert.InRange(Find("Platform 1").transform.position.x, start - 1.1f, start - 1f);
        Do("wait 13");
        Assert.True(Find("Platform 1").transform.position.x > Find("Platform 3").transform.position.x);
    }

    [Fact]
    public void LayoutHintsAndHoldProgressMoveOverTime()
    {
        FirstLaunch();
        Do("click Next step");
        var arrow = Find("Hint arrow").transform;
        float start = arrow.localPosition.x;
        Do("wait 0.5");
        Assert.True(arrow.localPosition.x < start);

        Do("click Next step", "click Next step", "click Next step", "wait 0.3");
        Assert.NotEqual(0, Find("Play hint").transform.localEulerAngles.z);

        Do("click Next step", "click Block MoveUp", "click Block MoveUp", "click Block MoveUp", "click Block Win");
        var steps = Find("Algorithm").transform.Cast<Transform>().Where(child => child.name.StartsWith("Step")).ToList();
        Assert.Equal(steps[0].position.y, steps[3].position.y);
        Assert.True(steps[3].position.x > steps[0].position.x);
    }
}
