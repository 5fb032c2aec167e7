/*
 * Checks the hidden features reached by play: a secret cup, a cheat cup, and cheat sequences of
 * triggers the ball rolls through. Cups and triggers are added to a loaded hole with Host.Create,
 * and Roll fakes the ball entering a trigger. Flags set by a test on shared data are reset at its
 * end.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SecretTests
{
    [Fact]
    public void SecretCupSavesTheFindAndLeadsToTheSecretHole()
    {
        HoleData secret = Game.Course.Holes[3];
        InGameView view = Game.Load(Game.Course.Holes[0].Scene);
        GolfHole entrance = Host.Create<GolfHole>("SecretCup", cup => cup.SecretHole = secret);

        // Sinking the ball in the secret cup shows the secret-found UI, hides the stars, and
        // records no best score for the first hole.
        Game.PlayHole(2, entrance);

        Assert.True(view.SecretFoundUI.activeSelf);
        Assert.False(view.StarsGroup.activeSelf);
        Assert.Equal(0, Game.Course.Holes[0].BestScore);
        secret.SecretFound = false;
        // The flag is cleared in memory and read back from saved data, which shows the find was
        // saved.
        PlayerData.Load();
        Assert.True(secret.SecretFound);

        view.SecretNextButton.onClick.Invoke();
        Game.AfterFade();
        Assert.Equal(secret.Scene, SceneManager.GetActiveScene().name);
        Assert.Same(secret, GameScene.CurrentHole);
    }

    [Fact]
    public void CheatCupUnlocksEverything()
    {
        InGameView view = Game.Load(Game.Course.Holes[0].Scene);
        GolfHole cheat = Host.Create<GolfHole>("CheatCup", cup => cup.UnlocksAllHolesCheat = true);

        Game.PlayHole(1, cheat);

        Assert.True(Scenes.Data.HasUnlockedAllByCheat);
        Assert.True(view.CheatUnlockedUI.activeSelf);
        Assert.Equal(0, Game.Course.Holes[0].BestScore);
        Scenes.Data.HasUnlockedAllByCheat = false;
    }

    /// <summary>
    /// Builds an enabler of the given type with the Secret sound and its secret hidden, plus two
    /// triggers linked back to it and listed in order.
    /// </summary>
    private static CheatEnabler Sequence(CheatEnabler.ECheatType type, out CheatTrigger first, out CheatTrigger second)
    {
        CheatEnabler enabler = Host.Create<CheatEnabler>("Cheat", e =>
        {
            e.CheatType = type;
            e.ActivateSound = "Secret";
            e.SecretToActivate.SetActive(false);
        });
        first = Host.Create<CheatTrigger>("First", t => t.Cheater = enabler);
        second = Host.Create<CheatTrigger>("Second", t => t.Cheater = enabler);
        enabler.Sequence.AddRange(new[] { first, second });
        return enabler;
    }

    private static void Roll(CheatTrigger trigger)
    {
        // Sends the ball's collider to the trigger's OnTriggerEnter, as if the ball had rolled in.
        trigger.gameObject.SendMessage("OnTriggerEnter", Game.Ball.GetComponent<Collider>());
    }

    [Fact]
    public void UIModeSequenceInOrderAsksBeforeItActivates()
    {
        Game.Load(Game.Course.Holes[0].Scene);
        CheatTrigger first, second;
        Sequence(CheatEnabler.ECheatType.UIMode, out first, out second);

        Roll(second);
        // A collider other than the ball's must not count as the first step.
        first.gameObject.SendMessage("OnTriggerEnter", Host.Create<Collider>("Stone"));
        Roll(second);
        // Out-of-order steps and other colliders do not complete the sequence.
        Assert.False(GameUI.Instance.Popup.activeSelf);

        // Rolling the first trigger twice still lets the second complete it.
        Roll(first);
        Roll(first);
        Roll(second);
        Assert.True(GameUI.Instance.Popup.activeSelf);
        Assert.Equal("Activate the UI toggle mode?", GameUI.Instance.PopupText.text);
        Assert.Equal("Activate", GameUI.Instance.PopupOkText.text);
        // The popup only asks; the setting changes when OK is pressed.
        Assert.False(GameData.ToggleUIModeActivated);

        GameUI.Instance.PopupOkButton.onClick.Invoke();
        Assert.True(GameData.ToggleUIModeActivated);
        Assert.False(GameUI.Instance.Popup.activeSelf);
        GameData.ToggleUIModeActivated = false;
    }

    [Fact]
    public void RevealSecretSequenceFlashesEachStepAndShowsTheSecret()
    {
        Game.Load(Game.Course.Holes[0].Scene);
        CheatTrigger first, second;
        CheatEnabler enabler = Sequence(CheatEnabler.ECheatType.RevealSecret, out first, out second);
        GameObject shown = new GameObject("Shown"), hidden = new GameObject("Hidden");
        shown.SetActive(false);
        first.ObjectsToActivateUponCompletion.Add(shown);
        first.ObjectsToDeactivateUponCompletion.Add(hidden);

        Roll(first);
        Assert.True(GameUI.Instance.Flash.gameObject.activeSelf);
        // Each step flashes the screen, plays the Secret sound and applies that trigger's own
        // activate and deactivate lists, but the enabler's secret stays hidden until the last
        // step.
        Assert.Contains(MasterAudio.Playing, voice => voice.GroupName == "Secret");
        Assert.True(shown.activeSelf);
        Assert.False(hidden.activeSelf);
        Assert.False(enabler.SecretToActivate.activeSelf);
        // After one second the flash is gone.
        Host.Run(1);
        Assert.False(GameUI.Instance.Flash.gameObject.activeSelf);

        Roll(second);
        Assert.True(enabler.SecretToActivate.activeSelf);
    }
}
