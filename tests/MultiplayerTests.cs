/*
 * Checks pass-and-play turns and winners, and online matches: sending a turn, retiring, and
 * resuming a match by replaying the opponent's hole before taking one's own.
 */
using System.Linq;
using System.Text;
using TurnBased;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MultiplayerTests
{
    /// <summary>
    /// Mode, player count and names are set before the load so the new scene starts with them.
    /// </summary>
    private static InGameView LoadPassAndPlay(params string[] names)
    {
        return Game.Load(Game.Course.Holes[0].Scene, () =>
        {
            GameScene.InPassAndPlay = true;
            GameScene.NumPlayers = names.Length;
            for (int i = 0; i < names.Length; i++)
                GameScene.Players[i].ActualPlayerName = names[i];
        });
    }

    [Fact]
    public void PassAndPlayPassesTheDeviceAndNamesTheLowestTotalTheWinner()
    {
        InGameView view = LoadPassAndPlay("Ann", "Bob", "Cy");
        Assert.Equal("Ann", view.PlayerTurnText.text);

        Game.PlayHole(5);
        Assert.Equal("Pass the device to Bob", view.PassDeviceText.text);
        Assert.False(view.WinPlayerTurnText.gameObject.activeSelf);
        // Once a player holes out, the next button hands the hole to the next player with a fresh
        // score.
        view.MPNextButton.onClick.Invoke();
        Assert.Equal("Bob", view.PlayerTurnText.text);
        Assert.Equal("0", view.ScoreText.text);

        Game.PlayHole(5);
        // Totals are 5, 5 and 3; the lowest wins, and pass and play leaves the hole's best score
        // unsaved.
        view.OnNextHole();
        Game.PlayHole(3);

        Assert.Equal("Cy wins!", view.WinPlayerTurnText.text);
        Assert.Equal(new[] { 5, 5, 3 }, GameScene.Players.Take(3).Select(p => p.TotalScore));
        Assert.Equal(0, Game.Course.Holes[0].BestScore);
        ParBoard[] boards = Object.FindObjectsOfType<ParBoard>().Where(b => b.transform.parent == view.WinMultiplayerScoresHolder).ToArray();
        Assert.Equal(Color.yellow, boards.Single(b => b.PlayerNameText.text == "Cy").PlayerNameText.color);
        Assert.Equal(Color.white, boards.Single(b => b.PlayerNameText.text == "Ann").PlayerNameText.color);
    }

    [Fact]
    public void PassAndPlayEqualLowestTotalsTie()
    {
        InGameView view = LoadPassAndPlay("Ann", "Bob");
        // Ann is given 4 already, so Bob's 4 ties the lowest total.
        GameScene.Players[0].TotalScore = 4;
        GameScene.CurrentPlayerIdx = 1;

        Game.PlayHole(4);

        Assert.Equal("It's a tie!", view.WinPlayerTurnText.text);
    }

    [Fact]
    public void OnlineTurnIsSentAndRetiringQuitsTheMatch()
    {
        InGameView view = Game.Load(Game.Course.Holes[0].Scene, () => GameScene.InOnlineGame = true);
        Match match = MatchService.CreateMatch("rival");
        Assert.Same(match, Multiplayer.CurrentMatch.Match);
        Assert.True(Multiplayer.CurrentMatch.IsLocalPlayerTurn);
        // Creating the match makes it current with the local player to move; the test plays as
        // that player.
        GameScene.CurrentPlayerIdx = Multiplayer.CurrentMatch.LocalPlayerIdx;

        Game.PlayHole(4);

        Assert.False(Multiplayer.CurrentMatch.IsLocalPlayerTurn);
        // The turn's 4 strokes are read back from the match's stored data after it is sent.
        Assert.Equal(4, new MatchData(match).PlayerData[0].Turns[0].Score);
        Assert.Equal("Turn sent to your opponent", view.PassDeviceText.text);

        view.OnQuit();
        Assert.Equal("Retire from this match? Your opponent wins.", GameUI.Instance.PopupText.text);
        // Confirming the popup quits the match, removes it and returns to the course scene.
        GameUI.Instance.PopupOkButton.onClick.Invoke();
        Game.AfterFade();

        Assert.True(match.LocalParticipant.HasQuit);
        Assert.DoesNotContain(match, MatchService.Matches);
        Assert.Equal(Game.Course.Scene, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ResumedMatchReplaysTheOpponentsHoleHandsItBackAndNamesTheWinnerOfTheWholeMatch()
    {
        Match match = MatchService.CreateMatch("rival");
        InGameView view = Game.Load(Game.Course.Holes[2].Scene, () =>
        {
            // The turn data goes in before the load so the scene opens replaying the opponent's
            // hole.
            match.EndTurn(Encoding.UTF8.GetBytes("5,6\n3,3,3"), match.LocalParticipant);
            GameScene.InOnlineGame = GameScene.WatchingReplay = true;
            GameScene.CurrentPlayerIdx = Multiplayer.CurrentMatch.OpponentPlayerIdx;
        });
        MatchData data = Multiplayer.CurrentMatch;
        PlayerCamera camera = Object.FindObjectOfType<PlayerCamera>();
        Assert.True(camera.ReplayActive);

        view.OnSkipReplay();
        Host.Frame();
        Assert.False(camera.ReplayActive);
        // The totals fit earlier holes of 3 + 3 for the opponent and 5 + 6 for the local player: 9
        // here, 13 below, so the opponent, Player 2, wins.
        Game.PlayHole(3);
        Assert.Equal(9, GameScene.Players[data.OpponentPlayerIdx].TotalScore);

        view.OnNextHole();
        Assert.False(GameScene.WatchingReplay);
        Assert.Equal(data.LocalPlayerIdx, GameScene.CurrentPlayerIdx);
        Assert.Equal("0", view.ScoreText.text);
        Game.PlayHole(2);

        Assert.Equal(13, GameScene.Players[data.LocalPlayerIdx].TotalScore);
        Assert.Equal("Player 2 wins!", view.WinPlayerTurnText.text);
        // Removed so later tests on the shared service don't see it.
        match.Remove();
    }
}
