/*
 * Moves the paddle to the mouse each frame until LevelManager reports game over. It turns the
 * screen point into a world point through BVController.CurrentCamera and sets z to 0, and shows
 * the system cursor only while the pointer is over a UI element.
 */
using UnityEngine.EventSystems;
using UnityEngine;

namespace Dorbenix.DanRenPingPangQiu
{
    public class PingPongController : MonoBehaviour
    {
        public PingPong PingPongBall;
        private RectTransform m_PingpongCtrl;

        void Start()
        {
            m_PingpongCtrl = transform.GetComponent<RectTransform>();
        }

        void Update()
        {
            if (!LevelManager.Instance.IsGameOver)
            {
                var temp = BVController.CurrentCamera.ScreenToWorldPoint(Input.mousePosition);
                m_PingpongCtrl.position = new Vector3(temp.x, temp.y, 0f);
                Cursor.visible = EventSystem.current.IsPointerOverGameObject();
            }

        }
    }
}
