/*
 * Makes the player paddle follow the mouse along x. Each frame it sets its width from
 * MainAction.playerScale. It then casts a ray from the camera through the cursor and moves to the
 * x of any hit on the object named plane, keeping its own y and z.
 */
using UnityEngine;

namespace FootBall
{
    public class Player : MonoBehaviour
    {
        Vector3 armVec;

        void Update()
        {
            //初始化它的大小
            transform.localScale = new Vector3(MainAction.Instance.playerScale, 1, 0.3f);
            //获取摄像机发射射线 -- RaycastAll 用于获取线路轨迹上一切碰撞物体的信息。 函数将返回RaycastHit结构体的一个数组
            RaycastHit[] colliders = Physics.RaycastAll(BVController.CurrentCamera.ScreenPointToRay(Input.mousePosition));
            //获取RaycastHit数组中的各项数据
            foreach (RaycastHit hit in colliders)
            {
                // If no hit is named plane, the paddle keeps its last position.
                if (hit.collider.gameObject.name == "plane")//碰撞物体的名字为plane时
                {
                    //本地坐标
                    Vector3 localVec = new Vector3(hit.point.x, transform.localPosition.y, transform.localPosition.z);
                    transform.localPosition = localVec;
                }
            }
        }
    }
}
