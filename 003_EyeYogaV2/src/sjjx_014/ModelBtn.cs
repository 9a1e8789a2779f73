using UnityEngine;
using UnityEngine.UI;
namespace sjjx_014
{
    public class ModelBtn : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
        
        }

        // Update is called once per frame
        void Update()
        {
        
        }
        public void EasyBtn()
        { 
        
        }
        public void DifficultyBtn()
        {
            // Assigning parent directly keeps the world position, so the line does not visibly
            // move when it is reparented.
            CameraScreenshot.UI_Line.transform.parent = GameContro.instance.Image_par.transform;

        }
    }
}
