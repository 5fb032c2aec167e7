/*
 * Checks in-hole behaviour on the first hole: the out-of-bounds banner and ball return, the pause
 * menu by gamepad, restart, mulligan and the cancel-shot prompt.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class HoleTests
{
    [Fact]
    public void OutOfBoundsShowsAndFadesTheBannerCountsItAndReturnsTheBall()
    {
        InGameView view = Game.Load(Game.Course.Holes[0].Scene);
        GolfBall ball = Game.Ball;
        ball.transform.position = new Vector3(5, 0, 5);
        // Launched from (5, 0, 5), then moved off, so the assert shows the ball returns to the
        // shot's start, not where it lies.
        ball.Launch(0.5F, false, false, false);
        ball.transform.position = new Vector3(40, -2, 9);
        int inWater = Scenes.Data.Stats.NumInWater;

        ball.OutOfBounds(true, false);

        Assert.True(view.OOBGroup.gameObject.activeSelf);
        Assert.Equal(1, view.OOBGroup.alpha);
        Assert.Equal(inWater + 1, Scenes.Data.Stats.NumInWater);
        Assert.Equal(new Vector3(5, 0, 5), ball.transform.position);
        // At 1.25 seconds the banner is mid-fade; by 1.75 it is done and hidden.
        Host.Run(1.25F);
        Assert.InRange(view.OOBGroup.alpha, 0.01F, 0.99F);
        Host.Run(0.5F);
        Assert.False(view.OOBGroup.gameObject.activeSelf);
    }

    [Fact]
    public void MenuButtonPausesSlidesTheMenuInWithBlurAndResumes()
    {
        InGameView view = Game.Load(Game.Course.Holes[0].Scene);
        // Created disabled, so enabling it can be credited to the pause.
        BlurOptimized blur = Host.Create<BlurOptimized>("Blur", b => b.enabled = false);

        // One press of this gamepad button both switches input to gamepad and pauses.
        Input.PressKey(KeyCode.JoystickButton7);
        Host.Frame();
        Assert.True(InputHelper.IsUsingGamepad);
        Assert.Equal(0, Time.timeScale);
        Assert.True(TimeHelper.Paused);
        // The slide, icon turn and blur are expected to be complete after one second, though the
        // time scale is 0.
        Host.Run(1);
        Assert.Equal(view.PauseOptionsOpenY, view.PauseOptions.anchoredPosition.y);
        Assert.Equal(315, view.PauseIcon.rectTransform.localEulerAngles.z, 3);
        Assert.True(blur.enabled);
        Assert.Equal(3, blur.blurSize);
        Assert.Same(view.PauseButton.gameObject, EventSystem.current.currentSelectedGameObject);

        // Resuming must undo each of these and clear the selection.
        view.OnTogglePause();
        Host.Run(1);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(view.PauseOptionsClosedY, view.PauseOptions.anchoredPosition.y);
        Assert.Equal(0, view.PauseIcon.rectTransform.localEulerAngles.z, 3);
        Assert.False(view.PauseOptions.gameObject.activeSelf);
        Assert.False(blur.enabled);
        Assert.Null(EventSystem.current.currentSelectedGameObject);
    }

    [Fact]
    public void RestartPutsTheBallBackAndClearsTheScore()
    {
        InGameView view = Game.Load(Game.Course.Holes[0].Scene);
        Vector3 start = Game.Ball.transform.position;
        Game.Ball.Launch(0.5F, false, false, false);
        Game.Ball.transform.position = new Vector3(30, 0, 30);
        Game.Ball.Launch(0.5F, false, false, false);
        // Two launches make the score 2; restart must return both score and ball to the start.
        Assert.Equal("2", view.ScoreText.text);

        view.RestartButton.onClick.Invoke();
        Host.Run(1);

        Assert.Equal("0", view.ScoreText.text);
        Assert.Equal(0, GameScene.CurrentScore);
        Assert.Equal(start, Game.Ball.transform.position);
    }

    [Fact]
    public void MulliganFromThePauseMenuTakesTheShotAgain()
    {
        // Mulligan is offered in pass and play, so the flag is set before the scene loads.
        InGameView view = Game.Load(Game.Course.Holes[0].Scene, () => GameScene.InPassAndPlay = true);
        Game.Ball.transform.position = new Vector3(1, 0, 1);
        Game.Ball.Launch(0.5F, false, false, false);
        Game.Ball.transform.position = new Vector3(9, 0, 9);
        Assert.True(view.MulliganButton.gameObject.activeSelf);

        view.OnTogglePause();
        // The mulligan puts the ball back where the last shot started and also unpauses.
        view.MulliganButton.onClick.Invoke();

        Assert.Equal(new Vector3(1, 0, 1), Game.Ball.transform.position);
        Assert.False(view.MulliganButton.gameObject.activeSelf);
        Assert.False(TimeHelper.Paused);
        Host.Run(1);
    }

    [Fact]
    public void CancelShotPromptFollowsTheCamera()
    {
        InGameView view = Game.Load(Game.Course.Holes[0].Scene);

        // No frame passes between setting and asserting, so the prompt must follow the flag at
        // once.
        PlayerCamera.ShowCancelShotPrompt = true;
        Assert.True(view.CancelShot.activeSelf);
        PlayerCamera.ShowCancelShotPrompt = false;
        Assert.False(view.CancelShot.activeSelf);
    }
}
