/*
 * Each frame, casts a 3D ray from the current camera through the mouse and, if the ray hits a
 * collider named "BackGround", moves this object to the hit point's x while keeping its own y and
 * z.
 */
using UnityEngine;
namespace sjjx_005
{
    public class RingMoveWithMouse_sjjx_005 : MonoBehaviour
    {
        // Update is called once per frame
        void Update()
        {
            RaycastHit hit;
            Ray ray = BVController.CurrentCamera.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {

                if (hit.collider.name == "BackGround")
                {
                    gameObject.transform.position = new Vector3(hit.point.x, transform.position.y, transform.position.z);
                }
            }
        }
    }
}
