using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The one started game that every test shares, on PlayerPrefs of its own, and the host's moves on it.
/// </summary>
public static class Game
{
    static Game()
    {
        PlayerPrefs.Path = Path.Combine(Path.GetTempPath(), "golf-tests-" + Guid.NewGuid().ToString("N") + ".json");
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => File.Delete(PlayerPrefs.Path);
        Scenes.Data = Scenes.CreateGameData();
        SceneManager.sceneLoaded += Scenes.OnSceneLoaded;
        SceneManager.LoadScene(Course.Holes[0].Scene);
    }

    /// <summary>The game's data, read through Game so that the game has started first.</summary>
    public static GameData Data { get { return Scenes.Data; } }
    public static CourseData Course { get { return Data.Courses[0]; } }
    public static GolfBall Ball { get { return UnityEngine.Object.FindObjectOfType<GolfBall>(); } }
    public static GolfHole Cup { get { return UnityEngine.Object.FindObjectsOfType<GolfHole>().First(cup => cup.name == "Cup"); } }

    /// <summary>
    /// Loads a scene on a clean game (free play, one player, no names, no progress); before runs just before the load.
    /// </summary>
    public static InGameView Load(string scene, Action before = null)
    {
        GameScene.InPassAndPlay = GameScene.InOnlineGame = GameScene.WatchingReplay = InputHelper.IsUsingGamepad = false;
        GameScene.NumPlayers = 2;
        GameScene.CurrentPlayerIdx = 0;
        if (GameScene.Instance != null)
            GameScene.Instance.InChampionshipMode = GameScene.Instance.InTimedMode = false;
        foreach (PlayerInfo player in GameScene.Players)
        {
            player.Reset();
            player.ActualPlayerName = null;
        }
        Scenes.Data.ResetData();
        if (before != null)
            before();
        SceneManager.LoadScene(scene);
        Host.Frame();
        return UnityEngine.Object.FindObjectOfType<InGameView>();
    }

    /// <summary>
    /// Strikes the ball the given number of times, then drops it in the cup and lets the win screen play out.
    /// </summary>
    public static void PlayHole(int strokes, GolfHole cup = null)
    {
        for (int i = 0; i < strokes; i++)
            Ball.Launch(0.5F, false, false, false);
        Scenes.Sink(Ball, cup ?? Cup);
        Host.Run(6);
    }

    /// <summary>
    /// Lets a scene load through GameUI's fade finish.
    /// </summary>
    public static InGameView AfterFade()
    {
        Host.Run(1);
        return UnityEngine.Object.FindObjectOfType<InGameView>();
    }

    public static int StarsShown(InGameView view)
    {
        return view.Stars.Count(star => star.sprite == view.CompleteStarSource);
    }
}
