using UnityEngine;
using UnityEngine.UI;

namespace sjjx_004
{
    /// <summary>
    /// Holds one number set on the component in the scene.
    /// </summary>
    public class UIImageText : MonoBehaviour
    {
        public int num;
        // Start is called before the first frame update
        void Start()
        {
        }
    }
}
