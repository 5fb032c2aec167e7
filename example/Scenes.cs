// The host's part, done by Unity in the game: the game data asset, and each scene's objects as its scene
// file would hold them. The tests load their scenes through this too.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    public static GameData Data;

    /// <summary>
    /// One course of three holes (pars 3, 4, 3) and a secret hole.
    /// </summary>
    public static GameData CreateGameData()
    {
        GameData data = ScriptableObject.CreateInstance<GameData>();
        CourseData course = ScriptableObject.CreateInstance<CourseData>();
        course.Name = "Greenfields";
        course.Scene = "Greenfields";
        course.ScoresLeaderboardID = "greenfields.scores";
        course.TimesLeaderboardID = "greenfields.times";
        course.Holes = new[] { Hole("Greenfields1", 3), Hole("Greenfields2", 4), Hole("Greenfields3", 3), Hole("GreenfieldsSecret", 3) };
        course.Holes[3].IsSecret = true;
        data.Courses = new[] { course };
        data.Tutorials = new TutorialData[0];
        data.Social = ScriptableObject.CreateInstance<SocialConfig>();
        data.ScoreText = new[] { Term("LOC_Score_Eagle", -2), Term("LOC_Score_Birdie", -1), Term("LOC_Score_Par", 0), Term("LOC_Score_Bogey", 1), Term("LOC_Score_DoubleBogey", 2) };
        return data;
    }

    private static HoleData Hole(string scene, int par)
    {
        HoleData hole = ScriptableObject.CreateInstance<HoleData>();
        hole.Scene = scene;
        hole.Par = par;
        return hole;
    }

    private static GameData.ScoreTerms Term(string text, int diffFromPar)
    {
        return new GameData.ScoreTerms { Text = text, DiffFromPar = diffFromPar };
    }

    /// <summary>
    /// Builds the loaded scene: on a hole the ball, cup and camera first, then in every scene the event
    /// system, GameScene and (on first boot) GameUI, and on a hole the in-game view last.
    /// </summary>
    public static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        CourseData course;
        int holeIndex, courseIndex;
        bool isHole = Data.GetHoleFromSceneName(scene.name, out course, out holeIndex, out courseIndex) != null;
        if (isHole)
        {
            Host.Create<GolfBall>("Ball", ball => ball.gameObject.AddComponent<Collider>());
            Host.Create<GolfHole>("Cup");
            Host.Create<PlayerCamera>("Camera");
        }

        Host.Create<EventSystem>("EventSystem");
        Host.Create<GameScene>("GameScene", gameScene => gameScene.GameData = Data);
        if (GameUI.Instance == null)
            Host.Create<GameUI>("GameUI");

        if (isHole)
            Host.Create<InGameView>("InGameView", WireView);
    }

    private static void WireView(InGameView view)
    {
        foreach (GameObject shownLater in new[] { view.SecretFoundUI, view.CheatUnlockedUI, view.ChampionshipUnlockedGroup, view.ChampionshipButtonsGroup, view.MultiplayerButtonsGroup, view.NewBestBlock, view.CourseUnlockedGroup, view.TotalTimeBlock })
            shownLater.SetActive(false);
        view.VertWinPanelStartY = -600;
        view.Stars = new Image[3];
        for (int i = 0; i < view.Stars.Length; i++)
        {
            view.Stars[i] = new GameObject("Star" + i).AddComponent<Image>();
            view.Stars[i].transform.SetParent(view.StarsGroup.transform);
        }

        view.RestartButton.onClick.AddListener(view.OnReset);
        view.PauseButton.onClick.AddListener(view.OnTogglePause);
        view.MulliganButton.onClick.AddListener(view.OnMulligan);
        view.FreePlayNextButton.onClick.AddListener(view.OnNextHole);
        view.ChampionshipNextButton.onClick.AddListener(view.OnNextHole);
        view.MPNextButton.onClick.AddListener(view.OnNextHole);
        view.SecretNextButton.onClick.AddListener(view.GoToSecretHole);
        view.CheatUnlockedNextButton.onClick.AddListener(view.OnBackToCourseMenu);
    }

    /// <summary>
    /// The ball drops into the cup (the physics' trigger message).
    /// </summary>
    public static void Sink(GolfBall ball, GolfHole cup)
    {
        cup.gameObject.SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
    }
}
