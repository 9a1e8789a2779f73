/*
 * A fish that drifts horizontally in world space at its own speed each frame; Init sets its size
 * and uniform scale, and a negative speed moves it left.
 */
namespace DaYuChiXiaoYu
{
    using UnityEngine;

    public class Enemy : MonoBehaviour
    {
        //public
        public float speed;

        public float size;

        public void Init(float size)
        {
            this.size = size;
            transform.localScale = Vector3.one * size;
        }

        // Update is called once per frame
        private void Update()
        {
            transform.Translate(speed * Time.deltaTime, 0, 0, Space.World);
        }
    }
}
