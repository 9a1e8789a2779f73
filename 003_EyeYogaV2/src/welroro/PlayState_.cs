namespace welroro
{
    /// <summary>
    /// Playing: the camera zooms in and shapes fall; the pause button goes back to the menu.
    /// </summary>
    public class PlayState_ : FSMState_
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
