using System.Collections;
using UnityEngine;

/// <summary>
/// The hole's camera. It flies over the hole first (the intro), and in an online match it can replay the
/// opponent's turn.
/// </summary>
public class PlayerCamera : MonoBehaviour
{
    public delegate void OnShowCancelShotPromptChangedDelegate(bool show);
    public static OnShowCancelShotPromptChangedDelegate OnShowCancelShotPromptChanged;

    private static bool _showCancelShotPrompt = false;

    /// <summary>
    /// Set while a shot being aimed can still be cancelled; listeners hear each change.
    /// </summary>
    public static bool ShowCancelShotPrompt
    {
        get { return _showCancelShotPrompt; }
        set
        {
            if (_showCancelShotPrompt == value)
                return;

            _showCancelShotPrompt = value;
            if (OnShowCancelShotPromptChanged != null)
                OnShowCancelShotPromptChanged(value);
        }
    }

    /// <summary>
    /// False while the hole's intro runs, true after it.
    /// </summary>
    public static bool IntroCameraFinished = false;

    public float IntroDuration = 2;

    /// <summary>
    /// True while the opponent's turn is replayed.
    /// </summary>
    public bool ReplayActive;

    /// <summary>
    /// Set to end the replay.
    /// </summary>
    public bool SkipReplay;

    void OnEnable()
    {
        IntroCameraFinished = false;
        ReplayActive = GameScene.WatchingReplay;
        SkipReplay = false;
        StartCoroutine(PlayIntro());
    }

    IEnumerator PlayIntro()
    {
        GameTimer timer = new GameTimer(IntroDuration);
        while (!timer.Expired)
            yield return null;

        IntroCameraFinished = true;
    }

    void Update()
    {
        if (SkipReplay)
            ReplayActive = false;
    }
}
