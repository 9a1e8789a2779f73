/*
 * Controls the player's ball. Each physics step it follows the mouse on the z = 0 plane and takes
 * its scale from MainAction.Instance.playerCurrentSize. On a collision with an enemy, one no
 * larger than the player is eaten and grows it through AddSize, while a larger one ends the game.
 */
namespace DaQiuChiXiaoQIu
{
    using UnityEngine;
    using UnityEngine.EventSystems;

    /// <summary>
    /// 玩家控制器，只要是控制球的旋转和位置，跟大小
    /// </summary>
    public class Player : MonoBehaviour
    {
        private Vector3 lastMousePos = new Vector3();

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            RefershSize();

            this.transform.position = Vector3.zero;
        }

        /// <summary>
        /// 刷新大小
        /// </summary>
        public void RefershSize()
        {
            // The score text is refreshed here as well, so both Init and AddSize update it through
            // this call.
            BVController.UI.SetScoreText(MainAction.Instance.score.ToString());
            gameObject.transform.localScale = Vector3.one * MainAction.Instance.playerCurrentSize;
        }

        private void OnTriggerEnter(Collider col)
        {
            // Only colliders whose object name contains "enemy" count; all others are ignored.
            if (col.gameObject.name.Contains("enemy"))
            {
                // Equal size counts as edible.
                if (col.gameObject.GetComponent<Enemy>().size <= MainAction.Instance.playerCurrentSize)
                {
                    MainAction.Instance.AddSize();
                    Destroy(col.gameObject);//吃掉
                    AudioSource.PlayClipAtPoint(GameRes.instance.eatClip, BVController.CurrentCamera.transform.position, BVController.UI.sound_sound);
                }
                else
                {
                    Debug.Log("游戏结束");
                    // Setting isOver stops enemy movement, spawning and player motion, and the
                    // cursor becomes visible.
                    MainAction.Instance.isOver = true;
                    BVController.UI.SetScoreText(MainAction.Instance.score.ToString());
                    BVController.UI.OpenGameoverPanel("游戏结束");
                }
            }
        }

        private void FixedUpdate()
        {
            // The cursor stays hidden during play except while over UI elements.
            Cursor.visible = MainAction.Instance.isOver || EventSystem.current.IsPointerOverGameObject();
            if (!MainAction.Instance.isOver)
            {
                var worldMousePos = BVController.CurrentCamera.ScreenToWorldPoint(Input.mousePosition);
                // z is flattened to 0 so the ball stays in the plane the enemies spawn in.
                worldMousePos = new Vector3(worldMousePos.x, worldMousePos.y, 0);
                gameObject.transform.position = worldMousePos;
            }
        }
    }
}
