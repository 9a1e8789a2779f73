/*
 * Scrolls a background tile downward only while the game manager reports the running state, and
 * wraps it back above the screen.
 */
using UnityEngine;

public class FJDZBgTrans : MonoBehaviour
{
    public static float moveSpeed = 2f;

    void Update()
    {
        if (FJDZGameManager._instance == null)
            return;

        if (FJDZGameManager._instance.gameState == GameState.Runing)
        {
            transform.Translate(Vector3.down * moveSpeed * Time.deltaTime);
            Vector3 pos = transform.position;
            if (pos.y <= -8.52f)
            {
                // 17.04 is twice 8.52, so a tile that reaches -8.53 jumps to 8.51.
                transform.position = new Vector3(pos.x, pos.y + 17.04f, pos.z);
            }
        }
    }
}
