namespace FengKuangXuanZhuan
{
    using UnityEngine;

    /// <summary>
    /// A wheel segment that rotates the parent wheel to its z angle when clicked.
    /// </summary>
    public class ClickColor : MonoBehaviour
    {
        public float z = 0;

        // Start is called before the first frame update
        private void Start()
        {
        }

        // Update is called once per frame
        private void Update()
        {
        }

        private void OnMouseDown()
        {
            // The parent must carry PlayerController.
            transform.parent.GetComponent<PlayerController>().CliCkRotate(z);
        }
    }
}
