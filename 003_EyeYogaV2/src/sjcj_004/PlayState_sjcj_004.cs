namespace sjcj_004
{
    /// <summary>
    /// Playing: the camera zooms in and shapes fall; the pause button goes back to the menu.
    /// </summary>
    public class PlayState_sjcj_004 : FSMState_sjcj_004
    {
        private void Awake()
        {
            stateID = StateID.Play;
            AddTransition(Transition.PauseButtonClick, StateID.Menu);
        }

        public override void DoBeforeEntering()
        {
            ctrl.view.UpdateGameUI(ctrl.model.Score, ctrl.model.HighScore);
            ctrl.cameraManager.ZoomIn();
            ctrl.gameManager.StartGame();
        }

        public override void DoBeforeLeaving()
        {
            ctrl.gameManager.PauseGame();
        }

        /// <summary>
        /// 暂停按钮
        /// </summary>
        public void OnPauseButtonClick()
        {
            fsm.PerformTransition(Transition.PauseButtonClick);
        }
    }
}
