using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using static SceneKit;

// The scene "SampleScene 3" and its prefabs as the Unity editor holds them, built in code.
public static class LevelScene
{
    public static LevelInfoCollection Levels;

    public static void Build()
    {
        var prefabs = Node("Prefabs", null, false).transform;
        Node("Main Camera").AddComponent<Camera>();

        var canvas = Ui("Canvas", null, 0, 0, 1920, 1080);
        canvas.AddComponent<Canvas>();
        var tooltip = Panel("Tooltip", canvas.transform, 0, 0, 300, 60, "tooltip");
        tooltip.raycastTarget = false;
        tooltip.gameObject.AddComponent<CanvasGroup>();
        var tooltipText = Text("Tooltip text", tooltip.transform, 0, 0);

        var tilePrefab = Node("Tile", prefabs);
        var tileRenderer = tilePrefab.AddComponent<SpriteRenderer>();
        var environment = BuildEnvironment(tileRenderer);
        var gameField = Node("GameField").AddComponent<GameField>()
            .Set("tilePrefab", tilePrefab.AddComponent<Tile>())
            .Set("TileObjectWithTypes", TileObjectPrefabs(prefabs, tooltipText));

        var blocks = BuildBlocks(canvas.transform, tooltip, tooltipText);
        var algorithm = BuildAlgorithm(canvas.transform, prefabs);
        var info = BuildAlgorithmInfo(canvas.transform, algorithm);
        var algorithmManager = Node("AlgorithmManager").AddComponent<AlgorithmManager>()
            .Set("pnlAlgorithm", algorithm.transform)
            .Set("visualizeAlgorithm", algorithm.GetComponent<VisualizeAlgorithm>())
            .Set("algorithmInfoUI", info);
        Panel("Deleter", canvas.transform, 760, -400, 150, 150, "deleter").gameObject.AddComponent<DropZone>().IsDeleter = true;

        var gameManager = Node("GameManager").AddComponent<GameManager>();
        var play = Button("Play", canvas.transform, 760, -200, gameManager.SwitchAlgorithm);
        var modes = play.gameObject.AddComponent<ModesButton>()
            .Set("image", play.GetComponent<Image>())
            .Set("modeSprites", new[] { Sprite("stop"), Sprite("play"), Sprite("restart") });
        var deleteAll = Button("Delete all", canvas.transform, 760, -100);
        deleteAll.gameObject.AddComponent<UIButtonHold>()
            .Set("onClick", Event(algorithmManager.DeleteAlgorithm))
            .Set("progressFill", Panel("Hold progress", deleteAll.transform, 0, -40, 160, 10, "progress"));

        Node("DragDropManager").AddComponent<DragDropManager>().AlgorithmDropZone = algorithm.GetComponent<DynamicGridContainer>();
        var notifications = BuildNotifications(canvas.transform, prefabs, tooltip.gameObject);
        var endLevel = BuildEndLevel(canvas.transform, blocks.gameObject, algorithm);
        var learn = BuildLearn(canvas.transform, play.gameObject);
        var video = BuildVideo(canvas.transform);
        MenuScene.Transition(canvas.transform);

        gameManager.LevelInfoCollection = Levels;
        gameManager.notificationManager = notifications;
        gameManager
            .Set("gameField", gameField)
            .Set("endLevelUI", endLevel)
            .Set("availableBlocksUI", blocks)
            .Set("gameLearnUI", learn)
            .Set("sceneTransition", canvas.GetComponentInChildren<SceneTransition>())
            .Set("algorithmInfoUI", info)
            .Set("videoTutorialUI", video)
            .Set("environmentManager", environment)
            .Set("btnSwitchPlay", modes);
    }

    private static EnvironmentManager BuildEnvironment(SpriteRenderer tile)
    {
        var manager = Node("EnvironmentManager");
        var environments = new List<SceneEnvironment>();
        foreach (EnvironmentType type in Enum.GetValues(typeof(EnvironmentType)))
            environments.Add(new SceneEnvironment { type = type, background = Sprite($"background-{type}"), backgroundColor = Color.white, tile = Sprite($"tile-{type}") });
        var background = Node("Background", manager.transform).AddComponent<SpriteRenderer>();
        return manager.AddComponent<EnvironmentManager>()
            .Set("snow", Node("Snow", manager.transform).AddComponent<ParticleSystem>())
            .Set("verticalSnow", Node("Vertical snow", manager.transform, false).AddComponent<ParticleSystem>())
            .Set("thickFog", Node("Fog", manager.transform, false))
            .Set("tile", tile)
            .Set("background", background)
            .Set("environments", environments);
    }

    private static TileObjectWithType[] TileObjectPrefabs(Transform prefabs, TMP_Text tooltipText)
    {
        var types = new List<TileObjectWithType>();
        foreach (var type in new[] { TileObjectType.Player, TileObjectType.Obstacle, TileObjectType.Finish, TileObjectType.Collectable, TileObjectType.SecretOpen, TileObjectType.TemporaryTile, TileObjectType.Tile })
        {
            var prefab = Node(type.ToString(), prefabs);
            prefab.AddComponent<SpriteRenderer>().sprite = Sprite(type.ToString().ToLower());
            var tileObject = type == TileObjectType.Player ? prefab.AddComponent<Player>()
                : type == TileObjectType.TemporaryTile ? prefab.AddComponent<TemporaryTile>()
                : prefab.AddComponent<TileObject>();
            tileObject.Type = type;
            tileObject.IsOccupied = type == TileObjectType.Player || type == TileObjectType.Obstacle;
            if (type == TileObjectType.Obstacle || type == TileObjectType.Finish)
            {
                prefab.AddComponent<BoxCollider2D>();
                prefab.AddComponent<SpriteTooltip>()
                    .Set("tooltipText", tooltipText)
                    .Set("text", type == TileObjectType.Obstacle ? "Камень: сюда не пройти" : "Финиш: скомандуй «Победа»");
            }
            types.Add(new TileObjectWithType { Type = type, Prefab = prefab });
        }
        return types.ToArray();
    }

    private static AvailableBlocksUI BuildBlocks(Transform canvas, Image tooltip, TMP_Text tooltipText)
    {
        var panel = Ui("Blocks", canvas, -760, 0, 360, 800);
        var blocks = new List<AlgorithmBlockUI>();
        foreach (AlgorithmCommand command in Enum.GetValues(typeof(AlgorithmCommand)))
        {
            int index = blocks.Count;
            var image = Panel($"Block {command}", panel.transform, -110 + index % 3 * 110, 300 - index / 3 * 110, 100, 100, $"block-{command}", false);
            var block = command == AlgorithmCommand.Cycle ? image.gameObject.AddComponent<CycleBlock>()
                : command == AlgorithmCommand.Function ? image.gameObject.AddComponent<FunctionBlock>()
                : (AlgorithmBlockUI)image.gameObject.AddComponent<CommandBlock>();
            block.AlgorithmBlock = new AlgorithmBlock
            {
                Command = command,
                OccupiedMemory = command == AlgorithmCommand.Win ? 0 : 0.1f,
                CountRepeats = command == AlgorithmCommand.Cycle ? 3 : 1
            };
            block.Type = command == AlgorithmCommand.Cycle ? ItemType.Cycle : command == AlgorithmCommand.Function ? ItemType.Function : ItemType.Command;
            block.cloneOnDrag = command != AlgorithmCommand.Function;
            block.EnableAddByClick = true;
            block.Set("usingColor", Color.yellow).Set("usedColor", Color.grey)
                .Set("childUsingColor", Color.yellow).Set("childUsedColor", Color.grey).Set("childOriginalColor", Color.white);
            image.gameObject.AddComponent<UIOutlineAnimator>();
            image.gameObject.AddComponent<UIButtonAnimator>();
            image.gameObject.AddComponent<UITooltip>()
                .Set("tooltipText", $"Команда {command}")
                .Set("sharedTooltip", tooltip.rectTransform)
                .Set("sharedTooltipText", tooltipText);
            if (command == AlgorithmCommand.Function)
            {
                image.gameObject.AddComponent<DropZone>().Set("acceptedTypes", new List<ItemType> { ItemType.Command }).Set("maxItems", 10);
                image.gameObject.AddComponent<HorizontalMasonryLayoutGroup>().Set("rows", 1).padding.top = 60;
            }
            else if (command != AlgorithmCommand.Cycle)
                image.gameObject.AddComponent<DropZone>().Set("acceptedTypes", new List<ItemType> { ItemType.Cycle });
            blocks.Add(block);
        }
        var plug = Panel("Plug", panel.transform, 0, -300, 100, 100, "plug", false);
        return panel.AddComponent<AvailableBlocksUI>().Set("blocks", blocks).Set("plug", plug.gameObject);
    }

    private static GameObject BuildAlgorithm(Transform canvas, Transform prefabs)
    {
        var algorithm = Panel("Algorithm", canvas, 0, -400, 1000, 240, "algorithm").gameObject;
        algorithm.AddComponent<HorizontalMasonryLayoutGroup>();
        var scrollRect = algorithm.AddComponent<ScrollRect>();
        scrollRect.viewport = (RectTransform)algorithm.transform;
        var hover = Panel("Phantom step", prefabs, 0, 0, 100, 70, "phantom");
        hover.gameObject.AddComponent<LayoutElement>().preferredWidth = 100;
        algorithm.AddComponent<DynamicGridContainer>()
            .Set("layoutGroup", algorithm.GetComponent<HorizontalMasonryLayoutGroup>())
            .Set("hover", hover.gameObject)
            .Set("enableHovers", true)
            .Set("maxItems", 100)
            .IsAlgorithm = true;

        var step = Ui("Step", prefabs, 0, 0, 100, 70);
        step.AddComponent<LayoutElement>().preferredWidth = 100;
        step.AddComponent<VisualizeAlgorithmBlock>()
            .Set("blockPos", (RectTransform)Ui("Block pos", step.transform, 0, 0, 60, 60).transform)
            .Set("txtId", Text("Number", step.transform, 0, -30));
        algorithm.AddComponent<VisualizeAlgorithm>()
            .Set("visualizeAlgorithmBlock", step.GetComponent<VisualizeAlgorithmBlock>())
            .Set("visualizeContainer", algorithm.transform)
            .Set("scrollRect", scrollRect);
        return algorithm;
    }

    private static AlgorithmInfoUI BuildAlgorithmInfo(Transform canvas, GameObject algorithm)
    {
        var info = Ui("AlgorithmInfo", canvas, 0, 450, 800, 120);
        var steps = Ui("Steps", info.transform, -200, 0, 300, 100);
        var ram = Ui("RAM", info.transform, 200, 0, 300, 100);
        return info.AddComponent<AlgorithmInfoUI>()
            .Set("algorithmBlocksContainer", algorithm.GetComponent<DynamicGridContainer>())
            .Set("pnlAlgorithmSteps", steps)
            .Set("pnlPlayerDuration", ram)
            .Set("txtReqAlgorithmSteps", Text("Required steps", steps.transform, 0, 20))
            .Set("txtStatusAlgorithmSteps", Text("Current steps", steps.transform, 0, -20))
            .Set("txtReqPlayerDuration", Text("Required RAM", ram.transform, 0, 20))
            .Set("txtStatusPlayerDuration", Text("Current RAM", ram.transform, 0, -20))
            .Set("txtPlayerDuration", Text("Move duration", ram.transform, 0, -50))
            .Set("collectable", Panel("Collectable", info.transform, 350, 0, 60, 60));
    }

    private static NotificationManager BuildNotifications(Transform canvas, Transform prefabs, GameObject tooltip)
    {
        var message = Panel("Message", prefabs, 0, 0, 400, 100, "message");
        message.gameObject.AddComponent<LayoutElement>();
        var slider = Ui("Timer", message.transform, 0, -45, 380, 10).AddComponent<Slider>();
        var messageUI = message.gameObject.AddComponent<NotificationMessageUI>()
            .Set("txtMessage", Text("Message text", message.transform, 30, 0))
            .Set("imgIcon", Panel("Icon", message.transform, -160, 0, 60, 60))
            .Set("slider", slider);
        var container = Ui("Notifications", canvas, 700, 300, 420, 500);

        var dialogue = Panel("Dialogue", canvas, 0, -150, 1000, 250, "dialogue", false);
        var dialogueManager = Node("DialogueManager").AddComponent<DialogueManager>();
        dialogueManager
            .Set("dialoguePanel", dialogue.gameObject)
            .Set("speakerImage", Panel("Speaker", dialogue.transform, -400, 0, 150, 150))
            .Set("dialogueText", Text("Line", dialogue.transform, 50, 20));
        Button("Next line", dialogue.transform, 400, -90, dialogueManager.NextLine);

        var manager = Node("NotificationManager").AddComponent<NotificationManager>()
            .Set("objNotificationMessage", messageUI)
            .Set("notificationsContainer", (RectTransform)container.transform);
        manager.Tooltip = tooltip;
        return manager;
    }

    private static EndLevelUI BuildEndLevel(Transform canvas, GameObject blocks, GameObject algorithm)
    {
        var endLevel = Ui("EndLevel", canvas, 0, 0, 1920, 1080, false);
        var panel = Panel("End panel", endLevel.transform, 0, 0, 700, 500, "end-panel");
        var endLevelUI = endLevel.AddComponent<EndLevelUI>();
        Button("To menu", panel.transform, -150, -180, endLevelUI.ToMenu);
        return endLevelUI
            .Set("txtCount", Text("Result steps", panel.transform, 0, 100))
            .Set("txtRAM", Text("Result RAM", panel.transform, 0, 50))
            .Set("imgStar", Panel("Star", panel.transform, 0, 180, 100, 100, "star"))
            .Set("btnNext", Button("Next", panel.transform, 150, -180, endLevelUI.NextLevel).gameObject)
            .Set("pinGlitch", Panel("Glitch pin", panel.transform, 300, 200, 60, 60, "glitch"))
            .Set("negColor", Color.red)
            .Set("posColor", Color.green)
            .Set("pnl", panel.rectTransform)
            .Set("blocksForOff", new[] { blocks, algorithm });
    }

    private static GameLearnUI BuildLearn(Transform canvas, GameObject play)
    {
        var learn = Ui("Learn", canvas, 0, 0, 1920, 1080);
        var learnUI = learn.AddComponent<GameLearnUI>();
        var startDialogue = Panel("Learn start", learn.transform, 0, 0, 800, 300, "learn", false).gameObject;
        Text("Learn text", startDialogue.transform, 0, 50, "Привет! Давай научимся управлять роботом.");
        Button("Next step", startDialogue.transform, 0, -100, learnUI.NextStep, () => startDialogue.SetActive(false));

        var descriptions = new[] { "Это блоки команд.", "Сюда собирается алгоритм.", "Здесь счётчик шагов.", "Нажми «Старт»!" };
        var panels = new GameObject[descriptions.Length];
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i] = Panel($"Learn step {i + 1}", learn.transform, 0, 200, 800, 200, "learn", false).gameObject;
            Text("Learn text", panels[i].transform, 0, 30, descriptions[i]);
            Button("Next step", panels[i].transform, 0, -60, learnUI.NextStep);
        }
        var arrow = Panel("Hint arrow", panels[0].transform, -400, 0, 60, 60, "arrow");
        arrow.gameObject.AddComponent<UITweenMover>()
            .Set("targetPosition", new Vector3(-450, 0, 0))
            .Set("loop", true)
            .Set("playOnEnable", true);
        Panel("Play hint", panels[3].transform, 380, -300, 60, 60, "arrow").gameObject.AddComponent<SideToSideWobble>();

        return learnUI
            .Set("onEndLearnMessage", new NotificationMessage { Message = "Отлично! Теперь ты умеешь собирать алгоритмы.", Icon = Sprite("robot") })
            .Set("btnPlay", play)
            .Set("startDialogue", startDialogue)
            .Set("blockPanels", panels)
            .Set("endBlockPanel", Panel("Learn end", learn.transform, 0, 0, 1920, 1080, "learn-end", false).gameObject)
            .Set("blockDescription", descriptions);
    }

    private static VideoTutorialUI BuildVideo(Transform canvas)
    {
        var video = Ui("Video", canvas, 0, 0, 1920, 1080);
        var panel = Panel("Video panel", video.transform, 0, 0, 1200, 800, "video", false).gameObject;
        Button("Close video", panel.transform, 0, -350, () => panel.SetActive(false));
        return video.AddComponent<VideoTutorialUI>()
            .Set("panel", panel)
            .Set("videoPlayer", panel.AddComponent<VideoPlayer>());
    }

    private static UnityEngine.Events.UnityEvent Event(UnityEngine.Events.UnityAction action)
    {
        var unityEvent = new UnityEngine.Events.UnityEvent();
        unityEvent.AddListener(action);
        return unityEvent;
    }
}
