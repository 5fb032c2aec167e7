/*
 * Drives the in-game view through its navigation paths and checks which scene is active afterward:
 * gamepad confirm on the win screen, next-hole past an absent hole and past the last hole, and the
 * two menu buttons. Each test loads a hole with Game.Load, triggers a button or key, and calls
 * Game.AfterFade before checking the scene, because the scene is expected to change only once the
 * fade finishes. Game.Course is shared, so the test that edits it restores it in a finally block.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class NavigationTests
{
    [Fact]
    public void GamepadConfirmOnTheWinScreenFadesToTheNextHole()
    {
        InGameView view = Game.Load(Game.Course.Holes[0].Scene);
        // Set before the hole is played, so the win screen is expected to give gamepad focus to
        // the free-play next button.
        InputHelper.IsUsingGamepad = true;
        Game.PlayHole(3);
        Assert.Same(view.FreePlayNextButton.gameObject, EventSystem.current.currentSelectedGameObject);

        Input.PressKey(KeyCode.JoystickButton0);
        // One frame after the confirm key the fade has started and the fader is shown, but the
        // first hole's scene is still active.
        Host.Frame();
        Assert.True(GameScene.IsFadingOutScene);
        Assert.True(GameUI.Instance.Fader.gameObject.activeSelf);
        Assert.Equal(Game.Course.Holes[0].Scene, SceneManager.GetActiveScene().name);

        view = Game.AfterFade();
        Assert.Equal(Game.Course.Holes[1].Scene, SceneManager.GetActiveScene().name);
        Assert.False(GameScene.IsFadingOutScene);
        Assert.False(GameUI.Instance.Fader.gameObject.activeSelf);
        // The view returned after the fade belongs to the second hole and shows that hole's par.
        Assert.Equal("Par 4", view.ParText.text);
    }

    [Fact]
    public void NextHoleSkipsHolesThatDoNotExistAndEndsTheCourseAtTheSelector()
    {
        // With the second hole marked absent, next-hole must jump from the first hole straight to
        // the third.
        Game.Course.Holes[1].Exists = false;
        try
        {
            InGameView view = Game.Load(Game.Course.Holes[0].Scene);
            view.OnNextHole();
            view = Game.AfterFade();
            Assert.Equal(Game.Course.Holes[2].Scene, SceneManager.GetActiveScene().name);

            // The secret hole after the last one is not played next.
            view.OnNextHole();
            Game.AfterFade();
            Assert.Equal(Scenes.Data.CourseSelectorScene, SceneManager.GetActiveScene().name);
            Assert.Null(GameScene.CurrentHole);
        }
        finally
        {
            Game.Course.Holes[1].Exists = true;
        }
    }

    [Fact]
    public void MenuButtonsLoadTheCourseOrTheCourseSelector()
    {
        InGameView view = Game.Load(Game.Course.Holes[1].Scene);
        view.OnBackToMenu();
        Game.AfterFade();
        // Outside championship mode, back-to-menu returns to the course's own scene, keeps the
        // course selected and clears the current hole.
        Assert.Equal(Game.Course.Scene, SceneManager.GetActiveScene().name);
        Assert.Same(Game.Course, GameScene.CurrentCourse);
        Assert.Null(GameScene.CurrentHole);

        // The callback turns championship mode on for this load; back-to-menu then goes to the
        // selector and is expected to switch the mode off.
        view = Game.Load(Game.Course.Holes[1].Scene, () => GameScene.Instance.InChampionshipMode = true);
        view.OnBackToMenu();
        Game.AfterFade();
        Assert.Equal(Scenes.Data.CourseSelectorScene, SceneManager.GetActiveScene().name);
        Assert.False(GameScene.Instance.InChampionshipMode);

        view = Game.Load(Game.Course.Holes[1].Scene);
        // Unlike back-to-menu outside championship mode, the course-menu button goes to the
        // selector.
        view.OnBackToCourseMenu();
        Game.AfterFade();
        Assert.Equal(Scenes.Data.CourseSelectorScene, SceneManager.GetActiveScene().name);
    }
}
