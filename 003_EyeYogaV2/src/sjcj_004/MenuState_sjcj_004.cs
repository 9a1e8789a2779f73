namespace sjcj_004
{
    /// <summary>
    /// The start menu: the camera zooms out and the menu shows until its start button is clicked.
    /// </summary>
    public class MenuState_sjcj_004 : FSMState_sjcj_004
    {
        private void Awake()
        {
            stateID = StateID.Menu;
            AddTransition(Transition.StartButtonClick, StateID.Play);
        }

        public override void DoBeforeEntering()
        {
            ctrl.view.ShowMenu();
            ctrl.cameraManager.ZoomOut();
        }

        public override void DoBeforeLeaving()
        {
            ctrl.view.HideMenu();
        }

        /// <summary>
        /// 开始按钮
        /// </summary>
        public void OnStartButtonClick()
        {
            fsm.PerformTransition(Transition.StartButtonClick);
        }
    }
}
