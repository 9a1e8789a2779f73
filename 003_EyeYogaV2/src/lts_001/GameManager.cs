/*
 * Decides the end of a round and fits the board to the screen. Awake clears IsOver and publishes
 * the instance. Start scales and moves the parent transform by aspect ratio. Once another script
 * such as Timer_lts_001 sets the static IsOver, Update treats any fruit still under MapManager's
 * Maps container as a loss and an empty container as a win, hands the result to
 * NewController_lts_001, then clears the flag.
 */
namespace lts_001 {
    using UnityEngine;
    public class GameManager : MonoBehaviour
    {
        public static bool IsPause;
        public static bool IsOver;


        public GameObject prevSelected;

        public static GameManager _INSTANCE;
        // Use this for initialization
        void Awake()
        {
            IsOver = false;
            _INSTANCE = this;
        }

        void Start()
        {
            if (!IsTabletDevice())
            {
                transform.parent.localScale = Vector3.one;
                transform.parent.localPosition = new Vector3(-5.15f, 3.3f, 0f);
            }
            else
            {
                transform.parent.localScale = Vector3.one * 0.85f;
                transform.parent.localPosition = new Vector3(-4.17f, 2.88f, 0f);
            }

        }
        private bool IsTabletDevice()
        {
            // The float cast avoids integer division. For example, 2048x1536 gives 1.33 and counts
            // as a tablet, while 2340x1080 gives 2.17 and does not.
            float screenAspectRatio = (float)Screen.width / Screen.height;
            if (screenAspectRatio >= 1.3f && screenAspectRatio <= 1.7f)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        // Update is called once per frame
        void Update()
        {
            if (IsOver)
            {
                // The controller's isOver is set first because its LoseEvent and WinEvent do
                // nothing unless it is true. IsOver is then cleared so the result is handled only
                // once.
                if (MapManager.Instance.Maps.transform.childCount != 0)
                {
                    NewController_lts_001.Instance.isOver = true;
                    NewController_lts_001.Instance.LoseEvent();
                    IsOver = false;
                }
                else
                {
                    NewController_lts_001.Instance.isOver = true;
                    NewController_lts_001.Instance.WinEvent();
                    IsOver = false;
                }
            }

        }
    }
}
