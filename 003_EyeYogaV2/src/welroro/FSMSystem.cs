using System.Collections.Generic;
using UnityEngine;
namespace welroro
{
    /// <summary>
    /// Finite State Machine
    /// </summary>
    public class FSMSystem
    {
        private List<FSMState_> states;

        // The only way one can change the state of the FSM is by performing a transition
        // Don't change the CurrentState directly
        // 状态机中的任何改变都需要使用过渡状态来改变，本脚本为此提供电话条用。
        // 禁止直接改变
        private StateID currentStateID;
        public StateID CurrentStateID { get { return currentStateID; } }
        private FSMState_ currentState;
        public FSMState_ CurrentState { get { return currentState; } }

        public FSMSystem()
        {
            states = new List<FSMState_>();
        }

        /// <summary>
        /// 设置状态机的状态，同时让状态机进入到状态s的函数（如果需要）
        /// </summary>
        /// <param name="s"></param>
        public void SetCurrentState(FSMState_ s)
        {
            // This sets the state directly: the previous state's DoBeforeLeaving is not called,
            // and s is not checked against the list.
            this.currentState = s;
            this.currentStateID = s.ID;

            //Since this state is the one the machine is entering, check if it has any instructions
            //to perform before really entering
            s.DoBeforeEntering();
        }

        /// <summary>
        /// Adds the state to the list of State the FSM is aware of
        /// </summary>
        /// <param name="s">FSM state</param>
        public void AddState(FSMState_ s, Ctrl_ ctrl)
        {
            //s is rull            
            if (s == null)
            {
                Debug.LogError("FSM ERROR: Null reference is not allowed");
            }

            // These are assigned before the duplicate check, so a rejected duplicate still points
            // at this machine.
            s.FSM = this;
            s.CTRL = ctrl;//为每个状态设置状态机。
            // First State inserted is also the Initial state,
            // the state the machine is in when the simulation begins

            
            if (states.Count == 0)
            {
                states.Add(s);
                return;
            }

            // Add the state to the current list of state
            foreach (FSMState_ state in states)//判断是否需要重复添加状态
            {
                // State IDs must be unique; a second state with the same ID is not added.
                if (state.ID == s.ID)
                {
                    Debug.LogError("FSM ERROR: Impossible to add state " + s.ID.ToString() + " because state has already been added");
                    return;
                }
            }

            states.Add(s);

        }


        /// <summary>
        /// Deletes the state with the given id from the list of states
        /// </summary>
        /// <param name="id"></param>
        public void DeleteState(StateID id)
        {
            if (id == StateID.NullStateID)
            {
                Debug.LogError("FSM ERROR: NullStateID is not allowed for a real state");
                return;
            }

            //Search the List for the state derered, and destory it
            foreach (FSMState_ state in states)
            {
                if (state.ID == id)
                {
                    // Returning right after Remove avoids continuing to enumerate a modified list.
                    states.Remove(state);
                    return;
                }
            }
            Debug.LogError("FSM ERROR: Impossible to delete state " + id.ToString() + ". It was not on the list of states");
        }

       /// <summary>
       /// This method places the FSM in a specific state depending of the incoming transition,
       /// don't set the state directly set by trans
       /// </summary>
       /// <param name="trans"></param>
        public void PerformTransition(Transition trans)
        {
            // The transition must be defined on the current state; otherwise an error is logged
            // and the state is unchanged.
            if (trans == Transition.NullTransition)
            {
                //预计状态转换为空,
                Debug.LogError("FSM ERROR: NullTransition is not allowed for a real transition");
                return;
            }

            // Check if the currentState has the transition pseeded as argument
            StateID id = currentState.GetOutputState(trans);//在currentState中查找状态转换为trans的状态，是返回状态id，不是返回状态机
            if (id == StateID.NullStateID)
            {
                Debug.LogError("FSM ERROR: State " + currentStateID.ToString() + " does not have a target state " + " for transition " + trans.ToString());
                return; 
            }

            //Update the currentStateID and currentSSt      
            //在余下的状态中查找转换后的状态
            
            currentStateID = id;

            // If no registered state has the target ID, currentStateID changes while currentState
            // does not.
            foreach (FSMState_ state in states)
            {
                if (state.ID == currentStateID )
                {
                    // Do the post processing of the state before setting the new one

                    currentState.DoBeforeLeaving();// 状态机脱离当前状态s的函数（如果需要）
                    currentState = state;
                    // Reset the state to its desired condition before it can reason or act
                    currentState.DoBeforeEntering();
                    break;
                }
            }
        }//PerformTransition

    }//FSMSystem
}
