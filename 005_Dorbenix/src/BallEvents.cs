/*
 * Two handlers that switch the game manager's hoop: EnableHoop turns its colliders on and calls
 * ExposeHoop with -3, and DisableHoop turns them off and calls it with 0.
 */
using UnityEngine;

using SwishShot;

public class BallEvents : MonoBehaviour
{
    public Ball ball;

    public void EnableHoop()
    {
        SwishShotGameManager.Instance.hoop.SetColliders(true);
        SwishShotGameManager.Instance.hoop.ExposeHoop(-3f);
    }

    public void DisableHoop()
    {
        SwishShotGameManager.Instance.hoop.SetColliders(false);
        SwishShotGameManager.Instance.hoop.ExposeHoop(0f);
    }
}
