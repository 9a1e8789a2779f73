using System.Collections.Generic;


namespace PushBox.FSM
{
    /// <summary>
    /// 状态控制器
    /// </summary>
    /// <typeparam name="T"></typeparam>
    class StateController<T>
    {

        #region 构造函数

        /// <summary>
        /// Holds the callbacks and allowed next states for one state value. roleSwitch is not
        /// created here and stays null until assigned.
        /// </summary>
        public StateController(T state)
        {
            this.state = state;
        }

        #endregion


        #region 变量


        /// <summary>
        /// 进入状态回调
        /// </summary>
        public FiniteStateMachine<T>.OnEnter onEnter;




        /// <summary>
        /// 退出状态回调
        /// </summary>
        public FiniteStateMachine<T>.OnExit onExit;


        /// <summary>
        /// 每一帧状态回调
        /// </summary>
        public FiniteStateMachine<T>.OnUpdate onUpdate;




        /// <summary>
        /// 是否能够过渡到自己的检测方法
        /// </summary>
        public FiniteStateMachine<T>.CheckSwitchEnable checkSwitchEnable;




        /// <summary>
        /// 状态值
        /// </summary>
        public T state;



        /// <summary>
        /// 可以切换到的下一个状态的集合
        /// </summary>
        public HashSet<T> roleSwitch;

        #endregion





    }
}
