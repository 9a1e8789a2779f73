namespace yd3d_002
{
    /// <summary>
    /// The start menu: the camera zooms out and the menu shows until its start button is clicked.
    /// </summary>
    public class MenuStateyd_002 : FSMStateyd_002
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
