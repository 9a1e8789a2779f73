using System.Collections.Generic;
using UnityEngine;

namespace yd3d_002
{
    /// <summary>
    /// Holds states with unique IDs and switches between them through transitions.
    /// </summary>
    public class FSMSystemyd_002
    {
        private List<FSMStateyd_002> states; //所有的状态统一放在list中

        // The only way one can change the state of the FSM is by performing a transition
        // Don't change the CurrentState directly

        // 当前状态ID
        private StateID currentStateID;

        // 当前状态
        private FSMStateyd_002 currentState;

        // 构造函数
        public FSMSystemyd_002()
        {
            states = new List<FSMStateyd_002>();
        }

        /// <summary>
        /// 设置初始状态
        /// </summary>
        /// <param name="s"></param>
        public void SetCurrentState(FSMStateyd_002 s)
        {
            currentState = s;
            currentStateID = s.ID;

            // Perform the entry action of the current state
            s.DoBeforeEntering();
        }

        //Add a state to the FSM
        public void AddState(FSMStateyd_002 s, Ctrlyd_002 ctrl)
        {
            if (s == null)
            {
                Debug.LogError("FSM ERROR: Null reference is not allowed");
            }

            // 赋值
            s.FSM = this;
            s.CTRL = ctrl;

            //集合里存放的状态集合有两种情况，空集合(第一次添加)，已经有状态进来了
            // 注意state有两个东西，一个是state的ID，一个是state的类型
            // Check if the state is the first one to be added
            if (states.Count == 0)
            {
                states.Add(s);
                return;
            }

            // Add the state to the list of states if its ID isn’t being used by another state
            foreach (FSMStateyd_002 state in states)
            {
                if (state.ID == s.ID)
                {
                    Debug.LogError("FSM ERROR: Impossible to add state " + s.ID.ToString() + " because state has already been added");
                    return;
                }
            }
            states.Add(s);
        }

        /// <summary>
        /// This method places the FSM into a new state.
        /// First if performs the actions associated with leaving its current state.
        /// Next it changes the current state to reflect the specified transition.
        /// Finally performs the actions associated with entering the new state.
        /// </summary>
        public void PerformTransition(Transition trans)
        {
            // Check for NullTransition before performing the transition
            if (trans == Transition.NullTransition)
            {
                Debug.LogError("FSM ERROR: NullTransition is not allowed for a real transition");
                return;
            }

            // 获取到绑定过转换条件的状态的ID，存放在当前的fsm身上
            // Check if the current state has the transition passed as parameter
            StateID id = currentState.GetOutputState(trans);

            if (id == StateID.NullStateID)
            {
                //state不可能没有transition，除非没有设置上
                Debug.LogError("FSM ERROR: State " + currentStateID.ToString() + " does not have a target state " +
                   " for transition " + trans.ToString());
                return;
            }


            // Update the currentStateID and currentState        
            currentStateID = id;
            foreach (FSMStateyd_002 state in states)
            {
                if (state.ID == currentStateID)
                {
                    // Do the post processing state before switching to the new state
                    currentState.DoBeforeLeaving();

                    currentState = state;

                    // Reset the state to its desired condition before it can reason or act
                    currentState.DoBeforeEntering();
                    break;
                }
            }
        }
    }
}
