namespace PushBox.FSM
{
    /// <summary>
    /// 有限状态机：状态的回调类型
    /// </summary>
    /// <typeparam name="T"></typeparam>
    class FiniteStateMachine<T>
    {
        /// <summary>
        /// The class only declares callback delegate types; it keeps no states and no transitions.
        /// </summary>
        public delegate void OnEnter();

        public delegate void OnExit();

        public delegate void OnUpdate();

        public delegate bool CheckSwitchEnable();
    }
}
