/*
 * Drives the card-matching mini-game through singletons and statics shared by every test.
 * MiniGameWorld clears the temporary persistent-data folder, the engine host, the click and
 * recharge switches, the config and the running game. It then either opens the game through its
 * views or, through StartModel, loads the config and starts MainModel directly. The first test
 * plays a level by tapping objects it finds from their visible text lines. The others send
 * TrunCardOp operations through GameDataMgr, parse a hand-written config file and count
 * MessageDispatch observers. Each test calls Reset first, so state left by an earlier test does
 * not carry over.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CSharpProject;
using UnityEngine;
using Xunit;

/// <summary>
/// The mini-game as store-review mode opens it: the startup object with a ProjectManager that is
/// kept from starting the client (no managers, no scene), and SmallProjectMgr.Enter.
/// </summary>
internal static class MiniGameWorld
{
    /// <summary>
    /// Path prefix of the layer that holds the game's views. View paths in the tests are this
    /// prefix plus a view name and child path.
    /// </summary>
    public const string Layer = "ProjectManager/Gengxin/Normal/";

    public static void Reset()
    {
        // Persistent data goes to a temporary folder, which is deleted so nothing written there by
        // an earlier test is still present.
        EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "minigame-tests");
        if (Directory.Exists(EngineHost.PersistentDataPath))
        {
            Directory.Delete(EngineHost.PersistentDataPath, true);
        }
        EngineHost.Reset();
        ButtonUtil.IsCanClick = true;
        RechargeMgr.IsCanRecharge = true;
        // Unloads the config and ends any running game so the next Init and StartGame begin from
        // nothing.
        GameConfig.Exit();
        MainModel.Ins.EndGame();
    }

    public static void Start()
    {
        Reset();
        // The ProjectManager exists as the startup object but stays disabled. Only
        // SmallProjectMgr.Enter builds the views, and one frame is then run so they show.
        EngineHost.Instantiate("Startup").AddComponent<ProjectManager>().enabled = false;
        SmallProjectMgr.Ins.Enter();
        EngineHost.RunFrame();
    }

    public static void Tap(string path)
    {
        // Fails when no object at the path accepted the tap, then runs a frame so the tap's
        // effects are visible to the next check.
        Assert.True(EngineHost.Tap(path), "nothing took the tap on " + path);
        EngineHost.RunFrame();
    }

    /// <summary>The path of the object whose text line ends with ": text", cut by the suffix.</summary>
    public static string PathOfText(string text, string suffix)
    {
        // Each visible line reads "object path: text". The first line whose text matches and whose
        // path contains the suffix wins, and the part before the suffix is returned. For example,
        // "X/center/face/icon/Name: foo" gives "X". First throws when no line matches.
        string line = EngineHost.VisibleTexts().First(l => l.EndsWith(": " + text) && l.Contains(suffix + ": "));
        return line.Substring(0, line.IndexOf(suffix + ": "));
    }

    public static void AssertShown(string line)
    {
        List<string> texts = EngineHost.VisibleTexts();
        // On failure the message lists every visible line, so a wrong label or path can be
        // spotted.
        Assert.True(texts.Contains(line), "not on screen: " + line + "\n" + string.Join("\n", texts));
    }
}

public class MiniGameTests
{
    private const string Main = MiniGameWorld.Layer + "MainView";

    private static string Card(string icon)
    {
        // A card's face shows its icon file name without the extension, and tapping the card's
        // root path turns it.
        return MiniGameWorld.PathOfText(Path.GetFileNameWithoutExtension(icon), "/center/face/icon/Name");
    }

    [Fact]
    public void PlayingALevelThroughTheViewsButtonsReachesTheWinView()
    {
        MiniGameWorld.Start();
        MiniGameWorld.AssertShown(MiniGameWorld.Layer + "EnterGameView/zuanshi/Text: 100");

        MiniGameWorld.Tap(MiniGameWorld.Layer + "EnterGameView/EnterGame");
        MiniGameWorld.AssertShown(Main + "/Text: 第1关");
        MiniGameWorld.AssertShown(Main + "/ClickCount: 剩余次数 ：3/3");
        // Level 1 starts with 3 of 3 tries. After xipai is tapped, three seconds run before any
        // card is tapped.
        MiniGameWorld.Tap(Main + "/xipai");
        EngineHost.RunFor(3f);

        MainModel model = MainModel.Ins;
        Assert.Equal(3, model.Actors.Count);
        // Each actor is paired with the film whose Index equals its own, so three correct pairs
        // clear the level without spending a try.
        foreach (Actor actor in model.Actors)
        {
            MiniGameWorld.Tap(Card(actor.ActorIcon));
            MiniGameWorld.Tap(Card(model.Movices.Find(m => m.Index == actor.Index).MoviceIcon));
        }
        EngineHost.RunFor(1.5f);

        MiniGameWorld.AssertShown(MiniGameWorld.Layer + "SettleView/Win/Text: 恭喜过关！");
        // After 1.5 seconds the win view shows, and the best checkpoint is 2, the level after the
        // one just won.
        Assert.Equal(2, model.GetMaxCheckpoint());
    }

    private static void StartModel()
    {
        MiniGameWorld.Reset();
        GameConfig.Init();
        MainModel.Ins.StartGame();
    }

    private static TrunCardOp Pick(int side, int index)
    {
        // Side 1 picks from Actors and side 2 from Movices. The op is returned so result and
        // LastIndex, filled in by the handler, can be read.
        TrunCardOp op = new TrunCardOp() { operaType = OpertionType.TrunCard, SelectType = side, Index = index };
        GameDataMgr.SendOperation(op);
        return op;
    }

    [Fact]
    public void TrunCard_RefusesTheSameSideIgnoresAMatchedPairAndSpendsATryOnAMiss()
    {
        StartModel();
        MainModel model = MainModel.Ins;

        Pick(1, 0);
        // A second pick on the side that already has an open card is refused, so actor 0 stays
        // open and actor 1 stays closed.
        Pick(1, 1);
        Assert.Equal(CardState.Open, model.Actors[0].State);
        Assert.Equal(CardState.NotOpen, model.Actors[1].State);
        // Film 0 matches the open actor 0, and both cards become Succeed.
        Assert.Equal(OperationState.Succeed, Pick(2, 0).result);
        Assert.Equal(CardState.Succeed, model.Movices[0].State);

        // The matched actor is not taken as a first pick, so the film pick below is one.
        Pick(1, 0);
        // Film 1 is now the open pick. Actor 2 does not match it, so the result is Fail and
        // LastIndex names film 1. Film 1 closes again, and tries fall from 3 to 2.
        Assert.Equal(OperationState.Select, Pick(2, 1).result);
        TrunCardOp miss = Pick(1, 2);
        Assert.Equal(OperationState.Fail, miss.result);
        Assert.Equal(1, miss.LastIndex);
        Assert.Equal(CardState.NotOpen, model.Movices[1].State);
        Assert.Equal(2, model.ResidueCount);
    }

    [Fact]
    public void Settle_LostAtZeroTries_EndAfterLevel12_BestLevelOnlyRises()
    {
        StartModel();
        MainModel model = MainModel.Ins;
        List<bool> settles = new List<bool>();
        MessageDispatch.Ins.AddObserver(CSharpProject.EventType.Event_Settle, (object isWin) => settles.Add((bool)isWin));

        // Actor i is paired with film (i+1) mod 3, which gives 0 with 1, 1 with 2 and 2 with 0.
        // Every pair misses, so all three tries are spent.
        for (int i = 0; i < 3; i++)
        {
            Pick(1, i);
            Pick(2, (i + 1) % 3);
        }
        Assert.Equal(0, model.ResidueCount);
        EngineHost.RunFor(1.5f);
        // Running out of tries settles once, with false.
        Assert.Equal(new[] { false }, settles);

        for (int level = 2; level <= 12; level++)
        {
            // Eleven more StartGame calls advance the game to level 12, which deals 14 pairs.
            model.StartGame();
        }
        Assert.Equal(12, model.CurCheckpoint);
        Assert.Equal(14, model.Actors.Count);
        int ends = 0;
        MessageDispatch.Ins.AddObserver(CSharpProject.EventType.Event_End, () => ends++);
        // Matching all 14 pairs on level 12 raises Event_End once and adds no settle, so settles
        // still holds only the loss.
        for (int i = 0; i < 14; i++)
        {
            Pick(1, i);
            Pick(2, i);
        }
        EngineHost.RunFor(1.5f);
        Assert.Equal(1, ends);
        Assert.Single(settles);

        int ups = 0;
        MessageDispatch.Ins.AddObserver(CSharpProject.EventType.Event_MAXCheckUp, () => ups++);
        // Only a value above the stored best is kept and announced. The first 5 rises, 3 is lower
        // and the second 5 is not higher, so there is one Event_MAXCheckUp.
        model.SetMaxCheckpoint(5);
        model.SetMaxCheckpoint(3);
        model.SetMaxCheckpoint(5);
        Assert.Equal(5, model.GetMaxCheckpoint());
        Assert.Equal(1, ups);
    }

    [Fact]
    public void GameConfig_SkipsTheHeaderKeepsTheFirstOfARepeatedIdAndRefusesTooManyRows()
    {
        string assets = EngineHost.AssetsPath;
        string dir = Path.Combine(Path.GetTempPath(), "minigame-config-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(dir, "Resources", "GameConfig"));
        // The header row is skipped, and ID 1 appears twice, so only two rows are kept.
        File.WriteAllText(Path.Combine(dir, "Resources", "GameConfig", "Config.txt"),
            "ID\tName\tActor\tIcon\tScript\tFilm\tPoster\n" +
            "1\t1001\tAda Marsh\ta.png\t2001\tThe Marsh Road\tf.png\n" +
            "2\t1002\tBen Orchard\tb.png\t2002\tOrchard Winter\tg.png\n" +
            "1\t1003\tZed Copy\tz.png\t2003\tCopy Film\ty.png\n");
        try
        {
            MiniGameWorld.Reset();
            EngineHost.AssetsPath = dir;
            GameConfig.Init();

            // GetConfig(2) returns both kept rows. Asking for 3 returns nothing, because only two
            // distinct rows exist.
            Assert.Equal(new[] { "Ada Marsh", "Ben Orchard" }, GameConfig.GetConfig(2).Select(c => c.ActorRealName).OrderBy(n => n));
            Assert.Empty(GameConfig.GetConfig(3));
        }
        finally
        {
            // The finally block unloads the config and restores the assets path, so a failed
            // assertion does not leave later tests reading this file.
            GameConfig.Exit();
            EngineHost.AssetsPath = assets;
            Directory.Delete(dir, true);
        }
    }

    /// <summary>
    /// Each use of the method group Count creates a delegate equal to the others, since they share
    /// the same target and method, so the dispatcher sees one handler.
    /// </summary>
    private int m_Calls;

    private void Count()
    {
        m_Calls++;
    }

    [Fact]
    public void MessageDispatch_IgnoresARepeatedHandlerAndDropsAnEmptiedEvent()
    {
        MiniGameWorld.Reset();
        MessageDispatch dispatch = MessageDispatch.Ins;

        dispatch.AddObserver(CSharpProject.EventType.Event_EndGame, Count);
        // Adding an equal handler a second time does not register it again, so one dispatch gives
        // one call.
        dispatch.AddObserver(CSharpProject.EventType.Event_EndGame, Count);
        dispatch.Dispatch(CSharpProject.EventType.Event_EndGame);
        Assert.Equal(1, m_Calls);

        // Removing the only handler leaves the event empty, and the dispatch after it calls
        // nothing. Re-adding the handler works again, which brings the total to 2.
        dispatch.RemoveObserver(CSharpProject.EventType.Event_EndGame, Count);
        dispatch.Dispatch(CSharpProject.EventType.Event_EndGame);
        dispatch.AddObserver(CSharpProject.EventType.Event_EndGame, Count);
        dispatch.Dispatch(CSharpProject.EventType.Event_EndGame);
        Assert.Equal(2, m_Calls);
    }
}
