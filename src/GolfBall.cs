using UnityEngine;

/// <summary>
/// The player's ball. Aiming and physics are the host's: it calls Launch when the ball is struck and
/// OutOfBounds when the ball leaves the course.
/// </summary>
public class GolfBall : MonoBehaviour
{
    public delegate void OnLaunchedDelegate();
    public static OnLaunchedDelegate OnLaunched;

    public delegate void OnOutOfBoundsDelegate();
    public static OnOutOfBoundsDelegate OnOutOfBounds;

    private Vector3 _launchPos;
    private Quaternion _launchRot;

    void Awake()
    {
        Reset();
    }

    /// <summary>
    /// The next shot starts from where the ball lies now.
    /// </summary>
    public void Reset()
    {
        _launchPos = transform.position;
        _launchRot = transform.rotation;
    }

    public void Launch(float strength, bool isRisky, bool isPutt, bool isPerfect)
    {
        GameScene.Instance.GameData.DoShot(strength, isRisky, isPutt, isPerfect);
        // A mulligan or an out-of-bounds ball comes back to where this shot was struck.
        Reset();

        if (OnLaunched != null)
            OnLaunched();
    }

    public void OutOfBounds(bool water, bool terrain)
    {
        GameScene.Instance.GameData.OOB(water, terrain);

        if (OnOutOfBounds != null)
            OnOutOfBounds();

        ResetBallToLaunchPos();
    }

    public void ResetBallToLaunchPos()
    {
        transform.position = _launchPos;
        transform.rotation = _launchRot;
    }
}
