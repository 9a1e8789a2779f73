/*
 * Wires up the welroro game. Awake finds Model_ and View_ by the "Model" and "View" tags and takes
 * CameraManager_, GameManager_ and AudioManager_ from this object. Start builds an FSMSystem from
 * every FSMState_ in its children and enters MenuState_. RegualtionCan toggles the tips panel.
 */
using UnityEngine;

namespace welroro
{
    public class Ctrl_ : MonoBehaviour
    {
        [HideInInspector]
        public Model_ model;
        [HideInInspector]
        public View_ view;
        [HideInInspector]
        public CameraManager_ cameraManager;
        [HideInInspector]
        public GameManager_ gameManager;
        [HideInInspector]
        public AudioManager_ audioManager;
        bool isRegulation;
        public GameObject TipsPanel;
        FSMSystem fsm;
        void Awake()
        {
            // If no object carries the tag, the search returns null and GetComponent throws.
            model = GameObject.FindGameObjectWithTag("Model").GetComponent<Model_>();
            view = GameObject.FindGameObjectWithTag("View").GetComponent<View_>();
            cameraManager = GetComponent<CameraManager_>();
            gameManager = GetComponent<GameManager_>();
            audioManager = GetComponent<AudioManager_>();
        }

        // Start is called before the first frame update
        void Start()
        {
            MakeFSM();
        }

        // Update is called once per frame
        void Update()
        {
            
        }

        public void RegualtionCan()
        {
            if (isRegulation)
            {
                isRegulation = false;
            }
            else
            {
                isRegulation = true;
            }
            // The panel is shown exactly when isRegulation is true after the flip, which starts
            // false.
            TipsPanel.SetActive(isRegulation);
        }

        //====================================
        /// <summary>
        /// 状态机
        /// </summary>
        private void MakeFSM()
        {
            fsm = new FSMSystem(); //引入游戏状态机  
            FSMState_[] fsmStates = GetComponentsInChildren<FSMState_>();

            // 遍历场景中的全部状态  
            foreach (FSMState_ fs in fsmStates)
            {
                // Each state gets this machine and this Ctrl_. A duplicate ID is logged and not
                // added.
                fsm.AddState(fs, this);

            }
            MenuState_ menuState = GetComponentInChildren<MenuState_>();
            // Runs after all states are added, so later transitions can find their targets.
            // Entering the menu calls its DoBeforeEntering.
            fsm.SetCurrentState(menuState);
        }
        //====================================
    }

}
