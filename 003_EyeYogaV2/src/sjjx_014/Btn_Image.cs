using UnityEngine;
using UnityEngine.UI;

namespace sjjx_014
{
    public class Btn_Image : MonoBehaviour
    {
        // Start is called before the first frame update
        public Sprite Btn_ima;
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
        /// <summary>
        /// 按钮事件
        /// </summary>
        public void Image_Change()
        {
            // All buttons are reset to their default sprites by index, so sprites must have at
            // least as many entries as buttons. Then the clicked one shows its own sprite.
            for (int i = 0; i < Btn_Controller.instans.buttons.Count; i++)
            {
                Btn_Controller.instans.buttons[i].GetComponent<Image>().sprite = Btn_Controller.instans.sprites[i];
            }
            GetComponent<Image>().sprite = Btn_ima;
        }
    }
}
