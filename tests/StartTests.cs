/*
 * Checks the setup done by the first GameScene and that it persists across later hole loads
 * without duplicates. The first load is expected to create the players, apply language and frame
 * rate, add MasterAudio, sign in and hook turn-based matches; the second load updates the hole
 * tracking and the attempts count.
 */
using System.Linq;
using DarkTonic.MasterAudio;
using TurnBased;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstGameSceneSetsUpTheGameAndSurvivesSceneLoads()
    {
        Game.Load(Game.Course.Holes[0].Scene);
        GameScene first = GameScene.Instance;

        Assert.Equal(GameScene.MAX_PLAYERS, GameScene.Players.Count);
        Assert.Equal(PlayerPrefs.GetString("Language", Localization.GetDeviceLocale()), Localization.language);
        Assert.Equal(SystemInfo.processorCount >= 2 ? 60 : 30, Application.targetFrameRate);
        Assert.NotNull(Object.FindObjectOfType<MasterAudio>());
        Assert.True(Social.localUser.authenticated);
        Assert.NotNull(MatchService.TurnReceived);
        Host.Frame();
        // After a frame the shader global holds the current game time.
        Assert.Equal(Time.time, Shader.GetGlobalFloat("_GAME_TIME"));

        int attempts = Scenes.Data.Stats.HoleAttempts;
        Game.Load(Game.Course.Holes[1].Scene);

        Assert.Same(first, GameScene.Instance);
        Assert.Single(Object.FindObjectsOfType<GameScene>());
        // The second load keeps the first GameScene and a single MasterAudio.
        Assert.Single(Object.FindObjectsOfType<MasterAudio>());
        Assert.Same(Game.Course.Holes[1], GameScene.CurrentHole);
        Assert.Equal(1, GameScene.HoleIndex);
        Assert.Same(Game.Course.Holes[0], GameScene.LastHole);
        // Loading a hole records the new hole, its index and the previous hole, and adds one
        // attempt.
        Assert.Equal(attempts + 1, Scenes.Data.Stats.HoleAttempts);
    }
}
