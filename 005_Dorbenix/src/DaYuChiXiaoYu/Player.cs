/*
 * Steers the player fish. Each physics step it snaps to the mouse in the z = 0 plane, faces the
 * way it moved horizontally and rescales to MainAction.Instance.currentSize. On contact with an
 * object named "enemy", a fish no larger than the player is eaten for one point, and every third
 * eat grows the player by 0.05. A larger fish ends the game.
 */
namespace DaYuChiXiaoYu
{
    using UnityEngine;

    public class Player : MonoBehaviour
    {
        private Vector3 lastMousePos = new Vector3();
        /// <summary>
        /// Eats since the last growth; it runs 0 to 2 and resets on the third.
        /// </summary>
        private int eatsTimers = 0;//记录吃的数量，如果吃了3个就变大

        public void Init()
        {
            gameObject.transform.localPosition = Vector3.zero;
        }

        private void OnTriggerEnter(Collider col)
        {
            // After game over, contacts are ignored entirely.
            if (MainAction.Instance.isOver) return;
            if (col.gameObject.name.Contains("enemy"))
            {
                var size = col.gameObject.GetComponent<Enemy>().size;
                // Ties go to the player.
                if (MainAction.Instance.currentSize >= size)
                {
                    Destroy(col.gameObject);//吃掉

                    eatsTimers++;//看看变大
                    // E.g. eats 1 and 2 play eatClip; the third resets the count, raises
                    // currentSize from 1 to 1.05 and plays upClip instead.
                    if (eatsTimers == 3)
                    {
                        eatsTimers = 0;
                        MainAction.Instance.currentSize += 0.05f;
                        AudioSource.PlayClipAtPoint(GameRes.instance.upClip, BVController.CurrentCamera.transform.position, BVController.UI.sound_sound);
                    }
                    else
                        AudioSource.PlayClipAtPoint(GameRes.instance.eatClip, BVController.CurrentCamera.transform.position, BVController.UI.sound_sound);

                    // Every eat scores, growth or not, so enemySpeed rises on each one.
                    MainAction.Instance.AddScore();
                }
                else
                {
                    MainAction.Instance.isOver = true;
                    AudioSource.PlayClipAtPoint(GameRes.instance.overClip, BVController.CurrentCamera.transform.position, BVController.UI.sound_sound);
                    BVController.UI.SetScoreText(MainAction.Instance.score.ToString());
                    BVController.UI.OpenGameoverPanel("游戏结束");
                }
            }
        }

        private void FixedUpdate()
        {
            // Scale is reapplied each step, so growth shows on the next physics step.
            transform.localScale = Vector3.one * MainAction.Instance.currentSize;
            if (!MainAction.Instance.isOver)
            {
                var worldMousePos = BVController.CurrentCamera.ScreenToWorldPoint(Input.mousePosition);

                worldMousePos = new Vector3(worldMousePos.x, worldMousePos.y, 0);
                gameObject.transform.localPosition = worldMousePos;

                var offset = worldMousePos - lastMousePos;
                // Movement within 0.02 units on x keeps the current facing, so small or vertical
                // mouse moves don't flip the fish.
                if (offset.x > 0.02f)
                {
                    var rot2 = Quaternion.Euler(0, 90, 0);
                    gameObject.transform.rotation = rot2;
                }
                else if (offset.x < -0.02f)
                {
                    var rot2 = Quaternion.Euler(0, -90, 0);
                    gameObject.transform.rotation = rot2;
                }

                // Stored only during play, so the next offset is measured from the last position
                // actually used.
                lastMousePos = worldMousePos;
            }
        }
    }
}
