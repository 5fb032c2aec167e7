// The start: boots the game on the first hole, plays it, and goes on to the next hole, printing what a
// player would read. A second run shows the best score kept from the first.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Scenes.Data = Scenes.CreateGameData();
        SceneManager.sceneLoaded += Scenes.OnSceneLoaded;
        SceneManager.LoadScene(Scenes.Data.Courses[0].Holes[0].Scene);

        InGameView view = UnityEngine.Object.FindObjectOfType<InGameView>();
        Console.WriteLine("Best score kept from earlier runs: " + GameScene.CurrentHole.BestScore);
        Console.WriteLine(view.TitleText.text + " | " + view.ParText.text + " | score " + view.ScoreText.text);

        GolfBall ball = UnityEngine.Object.FindObjectOfType<GolfBall>();
        for (int shot = 0; shot < 3; shot++)
        {
            ball.Launch(0.6F, false, shot == 2, false);
            Host.Run(1);
            Console.WriteLine("Shot " + (shot + 1) + ": score " + view.ScoreText.text);
        }

        Scenes.Sink(ball, UnityEngine.Object.FindObjectOfType<GolfHole>());
        Host.Run(6);
        Console.WriteLine(view.WinUIHeaderText.text + ": " + view.ScoreHeaderText.text + " " + view.ScoreDiffText.text);
        Console.WriteLine("Stars earned: " + view.Stars.Count(star => star.sprite == view.CompleteStarSource) + ", total stars: " + view.TotalStars.text);
        Console.WriteLine(view.NewBestBlock.activeSelf ? "New best!" : "No new best.");

        view.FreePlayNextButton.onClick.Invoke();
        Host.Run(1);
        view = UnityEngine.Object.FindObjectOfType<InGameView>();
        Console.WriteLine("Next: " + view.TitleText.text + " | " + view.ParText.text);
    }
}
