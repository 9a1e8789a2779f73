using UnityEngine;

namespace BrickBong
{
    /// <summary>
    /// The game's link to the host overlay.
    /// </summary>
    public class CtrUI : MonoBehaviour
    {
        public static CtrUI instance;

        public UIAction uiAction;

        private void Awake()
        {
            instance = this;
        }
    }
}
