/*
 * Moves its object one unit per frame along local up, regardless of frame time.
 */
using UnityEngine;

namespace PinyinEggs
{
    public class NewBehaviourScript : MonoBehaviour
    {
        public RectTransform canvas;
        public Camera cam;

        void Update()
        {
            transform.Translate(Vector2.up, Space.Self);
        }
    }
}
