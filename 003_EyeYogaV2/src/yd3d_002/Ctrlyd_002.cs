/*
 * Acts as the hub for the block game. Awake collects the model and view from tagged objects and
 * the camera, game and audio managers from its own GameObject. Start then builds a finite-state
 * machine from the state components in its children and enters the menu state. Each state is given
 * this controller, so the public references must already be set, which the Awake-before-Start
 * order ensures.
 */
using UnityEngine;

namespace yd3d_002
{
    /// <summary>
    /// This class will control evrey thing in the game.
    /// </summary>
    public class Ctrlyd_002 : MonoBehaviour
    {
        [HideInInspector]
        public Modelyd_002 model;

        [HideInInspector]
        public Viewyd_002 view;

        [HideInInspector]
        public CameraManageryd_002 cameraManager;

        [HideInInspector]
        public GameManageryd_002 gameManager;

        [HideInInspector]
        public AudioManageryd_002 audioManager;

        FSMSystemyd_002 fsm;

        void Awake()
        {
            // FindGameObjectWithTag returns null when no object has the tag, so a scene without a
            // Model or View tag fails here with a NullReferenceException.
            model = GameObject.FindGameObjectWithTag("Model").GetComponent<Modelyd_002>();
            view = GameObject.FindGameObjectWithTag("View").GetComponent<Viewyd_002>();
            cameraManager = GetComponent<CameraManageryd_002>();
            gameManager = GetComponent<GameManageryd_002>();
            audioManager = GetComponent<AudioManageryd_002>();
        }

        // Use this for initialization
        void Start()
        {
            MakeFSM();
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Creates the FSM.
        /// </summary>
        void MakeFSM()
        {
            fsm = new FSMSystemyd_002();
            // Each state is registered together with this controller, and the menu state found
            // next has to be among these same children.
            FSMStateyd_002[] states = GetComponentsInChildren<FSMStateyd_002>();
            foreach (FSMStateyd_002 state in states)
            {
                fsm.AddState(state, this);
            }

            MenuStateyd_002 initState = GetComponentInChildren<MenuStateyd_002>();
            fsm.SetCurrentState(initState);
        }
    }
}
