/*
 * Makes the net follow the mouse every frame by converting the cursor to world space with z set to
 * 0, and plays the "Wd" animation state on a left click.
 */
using UnityEngine;

namespace Dorbenix.BuHuDie
{
    /// <summary>
    /// 地鼠晃动网兜
    /// </summary>
    public class BuHuDieWangDou : MonoBehaviour
    {
        public Animator player;

        void Update()
        {
            Vector3 mPosition = BVController.CurrentCamera.ScreenToWorldPoint(Input.mousePosition);
            transform.position = new Vector3(mPosition.x, mPosition.y, 0);
            if (Input.GetMouseButtonDown(0))
            {
                player.Play("Wd");
            }
        }
    }
}
