using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace sjjx_014
{
    public class Btn_Controller : MonoBehaviour
    {
        // Start is called before the first frame update
        public List<Button> buttons;
        public List<Sprite> sprites;
        /// <summary>
        /// Static access for Btn_Image. It is set in Start, so clicks before then will not find it.
        /// </summary>
        public static Btn_Controller instans;
        void Start()
        {
            instans = this; 
        }
    }
}
