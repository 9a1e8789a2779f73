using System.Collections.Generic;
using UnityEngine;

namespace sjcj_004
{
    /// <summary>
    /// Base of the game's states: each state has an ID and a map from transitions to the state
    /// they lead to. The FSM hands every state itself and the controller.
    /// </summary>
    public abstract class FSMState_sjcj_004 : MonoBehaviour
    {
        protected Dictionary<Transition, StateID> map = new Dictionary<Transition, StateID>();
        protected StateID stateID;
        public StateID ID { get { return stateID; } }

        protected FSMSystem_sjcj_004 fsm;
        public FSMSystem_sjcj_004 FSM { set { fsm = value; } }

        protected Ctrl_sjcj_004 ctrl;
        public Ctrl_sjcj_004 CTRL { set { ctrl = value; } }

        public void AddTransition(Transition trans, StateID id)
        {
            map[trans] = id;
        }

        /// <summary>
        /// The state the transition leads to, or NullStateID when this state has no such transition.
        /// </summary>
        public StateID GetOutputState(Transition trans)
        {
            StateID id;
            if (map.TryGetValue(trans, out id))
            {
                return id;
            }
            return StateID.NullStateID;
        }

        public virtual void DoBeforeEntering() { }

        public virtual void DoBeforeLeaving() { }
    }
}
