/*
 * Lets an object be dragged: after Pick it follows the mouse in world space every frame, and Drop
 * returns it to where it was picked up.
 */
using UnityEngine;

namespace sjjx_012
{
    public class PickSweet : MonoBehaviour
    {
        private bool isPicked;
        private Vector3 StartPosition;
        // Start is called before the first frame update
        void Start()
        {
            isPicked = false;
        }

        // Update is called once per frame
        void Update()
        {
            if (isPicked)
            {
                Vector3 mousePos = BVController.CurrentCamera.ScreenToWorldPoint(Input.mousePosition,Camera.MonoOrStereoscopicEye.Mono);
                mousePos.z = -1;
                transform.position = mousePos;
            }            
        }

        //选中
        public void Pick()
        {
            isPicked = true;
            StartPosition = transform.position;
            // The collider stays off while the object is held, so raycasts and clicks reach what
            // lies beneath it.
            GetComponent<BoxCollider>().enabled = false;
        }

        //放下
        public void Drop()
        {
            isPicked = false;
            // Dropping always snaps the object back to its start position, so it never stays where
            // it was released.
            transform.position = StartPosition;
            GetComponent<BoxCollider>().enabled = true;
        }
    }
}
