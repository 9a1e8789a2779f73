/*
 * Moves the object toward negative z each unpaused frame at 0.8 times the shared move speed,
 * registers it with UIFrame on wake, and destroys it below z -10.
 */
using UnityEngine;

public class BallRunGlobalObjectMover : MonoBehaviour
{
    private float speed = 0.8f;
    private float destroyThreshold = -10f;

    private void Awake()
    {
        UIFrame.dirtyObjects.Add(gameObject);
    }

    void Update()
    {
        if (BallRunGameController.gamePause) return;
        transform.position -= new Vector3(0, 0, Time.deltaTime * BallRunGameController.moveSpeed * speed);

        if (transform.position.z < destroyThreshold)
        {
            Destroy(gameObject);
        }
    }
}
