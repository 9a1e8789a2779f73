/*
 * Acts as the hub that FSM states use to reach the model, view, camera, game and audio managers.
 * Awake finds the Model and View objects by tag and the other managers on this same GameObject.
 * Start then registers every FSMState_sjcj_004 found in the children with one FSM and makes
 * MenuState_sjcj_004 current.
 */
using UnityEngine;

namespace sjcj_004
{
    public class Ctrl_sjcj_004 : MonoBehaviour
    {
        [HideInInspector]
        public Model_sjcj_004 model;
        [HideInInspector]
        public View_sjcj_004 view;
        [HideInInspector]
        public CameraManager_sjcj_004 cameraManager;
        [HideInInspector]
        public GameManager_sjcj_004 gameManager;
        [HideInInspector]
        public AudioManager_sjcj_004 audioManager;

        private FSMSystem_sjcj_004 fsm;

        private void Awake()
        {
            model = GameObject.FindGameObjectWithTag("Model").GetComponent<Model_sjcj_004>();
            view = GameObject.FindGameObjectWithTag("View").GetComponent<View_sjcj_004>();
            cameraManager = GetComponent<CameraManager_sjcj_004>();
            gameManager = GetComponent<GameManager_sjcj_004>();
            audioManager = GetComponent<AudioManager_sjcj_004>();
        }
        //相机，UI管理器之类的都是游戏管理器的组件，各个状态的脚本的状态类通过控制器mainCtrl来获取相应脚本的功能
        //MainCtrl的作用就是作为状态类的桥梁（状态类在物体身上访问不到游戏管理器等脚本）
        private void Start()
        {
            MakeFSM();
            // Sets the main camera's AudioSource volume from the Sound_Sound setting; float.Parse
            // throws on non-numeric text.
            Camera.main.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
        }

        private void MakeFSM()
        {
            fsm = new FSMSystem_sjcj_004();

            // AddState gives each state this controller and the FSM, and rejects with an error any
            // state whose ID is already registered.
            FSMState_sjcj_004[] array = GetComponentsInChildren<FSMState_sjcj_004>();
            foreach (var item in array)
            {
                fsm.AddState(item, this);
            }

            MenuState_sjcj_004 ms = GetComponentInChildren<MenuState_sjcj_004>();
            // SetCurrentState also runs the menu state's DoBeforeEntering.
            fsm.SetCurrentState(ms);
        }
    }
}
