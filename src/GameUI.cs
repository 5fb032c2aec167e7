using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DarkTonic.MasterAudio;

/// <summary>
/// The UI that persists over every scene: the popup, the screen fade and the secret flash. Only the first
/// instance is kept.
/// </summary>
public class GameUI : MonoBehaviour
{
    public static GameUI Instance { get; private set; }

    public GameObject Popup;
    public Text PopupText;
    public Button PopupOkButton;
    public Text PopupOkText;
    public Button PopupCancelButton;
    public Text PopupCancelText;

    /// <summary>
    /// Black cover over the whole screen; its alpha is the fade.
    /// </summary>
    public CanvasGroup Fader;

    /// <summary>
    /// White cover for the secret flash.
    /// </summary>
    public CanvasGroup Flash;

    public float FlashDuration = 0.5F;
    public float SceneFadeDuration = 0.3F;

    [SoundGroup]
    public string ButtonSound = "UI_Button";

    private Action _onPopupOk;

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(this);

        // Both buttons close the popup; only OK runs its action.
        PopupOkButton.onClick.AddListener(OnPopupOk);
        PopupCancelButton.onClick.AddListener(ClosePopup);
        Popup.SetActive(false);
        Fader.gameObject.SetActive(false);
        Flash.gameObject.SetActive(false);
    }

    public static void PlayButtonSound()
    {
        MasterAudio.PlaySoundAndForget(Instance.ButtonSound);
    }

    /// <summary>
    /// Shows the message with the localized labels of the two buttons.
    /// </summary>
    public void ShowPopupUI(string message, string okKey, string cancelKey, Action onOk)
    {
        PopupText.text = message;
        PopupOkText.text = Localization.Get(okKey);
        PopupCancelText.text = Localization.Get(cancelKey);
        _onPopupOk = onOk;
        Popup.SetActive(true);
    }

    private void OnPopupOk()
    {
        Action onOk = _onPopupOk;
        ClosePopup();
        if (onOk != null)
            onOk();
    }

    private void ClosePopup()
    {
        _onPopupOk = null;
        Popup.SetActive(false);
    }

    public void DoSecretFlash()
    {
        StartCoroutine(SecretFlash());
    }

    private IEnumerator SecretFlash()
    {
        Flash.gameObject.SetActive(true);
        GameRealTimer timer = new GameRealTimer(FlashDuration);
        while (!timer.Expired)
        {
            Flash.alpha = 1 - timer.ElapsedFraction;
            yield return null;
        }
        Flash.gameObject.SetActive(false);
    }

    /// <summary>
    /// After the delay (real time) the scene fades out, is loaded and fades in.
    /// </summary>
    public void LoadSceneWithFade(string scene, float delay)
    {
        StartCoroutine(FadeAround(() => SceneManager.LoadScene(scene), delay, SceneFadeDuration, true));
    }

    /// <summary>
    /// After the delay (real time) the screen fades out, the action runs, and the screen fades in.
    /// </summary>
    public void FadeUpAndDown(Action action, float delay, float duration)
    {
        StartCoroutine(FadeAround(action, delay, duration, false));
    }

    private IEnumerator FadeAround(Action action, float delay, float duration, bool leavingScene)
    {
        GameRealTimer timer = new GameRealTimer(delay);
        while (!timer.Expired)
            yield return null;

        // The new scene's GameScene.Init clears the flag again.
        if (leavingScene)
            GameScene.IsFadingOutScene = true;

        Fader.alpha = 0;
        Fader.gameObject.SetActive(true);
        timer.Start(duration);
        while (!timer.Expired)
        {
            yield return null;
            Fader.alpha = timer.ElapsedFraction;
        }

        action();

        timer.Start(duration);
        while (!timer.Expired)
        {
            yield return null;
            Fader.alpha = 1 - timer.ElapsedFraction;
        }
        Fader.gameObject.SetActive(false);
    }
}
