using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Base of the game's views. Calls UpdateView every frame, and OnViewResolutionChanged whenever the screen
/// size changes while the view is enabled.
/// </summary>
public class View : MonoBehaviour
{
    private Vector2 _resolution;

    protected virtual void OnEnable()
    {
        _resolution = new Vector2(Screen.width, Screen.height);
    }

    void Update()
    {
        Vector2 resolution = new Vector2(Screen.width, Screen.height);
        if (resolution != _resolution)
        {
            _resolution = resolution;
            OnViewResolutionChanged(resolution);
        }

        UpdateView();
    }

    protected virtual void UpdateView()
    {
    }

    protected virtual void OnViewResolutionChanged(Vector2 resolution)
    {
    }

    /// <summary>
    /// Clicks the button that is selected in the event system, if any (the gamepad's confirm button).
    /// </summary>
    public static void PressCurrentButton()
    {
        GameObject selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
        Button button = selected != null ? selected.GetComponent<Button>() : null;
        if (button != null)
            button.onClick.Invoke();
    }
}
