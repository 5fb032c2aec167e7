using UnityEngine;

/// <summary>
/// A cup. The ball entering it wins the hole, unless SecretHole is set: then it is the entrance to that
/// secret hole.
/// </summary>
public class GolfHole : MonoBehaviour
{
    public HoleData SecretHole;
    public bool UnlocksAllHolesCheat = false;
    public GameObject FlagPole;

    public void SetFlagActive(bool active)
    {
        FlagPole.SetActive(active);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<GolfBall>() != null)
        {
            if (GameScene.OnHoleWon != null)
                GameScene.OnHoleWon(this);

            if (GameScene.OnHolePostWon != null)
                GameScene.OnHolePostWon(this);
        }
    }
}
