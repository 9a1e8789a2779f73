using System.Collections.Generic;
using UnityEngine;

namespace yd3d_002
{
    /// <summary>
    /// Base of the game's states: each state has an ID and a map from transitions to the state
    /// they lead to. The FSM hands every state itself and the controller.
    /// </summary>
    public abstract class FSMStateyd_002 : MonoBehaviour
    {
        protected Dictionary<Transition, StateID> map = new Dictionary<Transition, StateID>();
        protected StateID stateID;
        public StateID ID { get { return stateID; } }

        protected FSMSystemyd_002 fsm;
        public FSMSystemyd_002 FSM { set { fsm = value; } }

        protected Ctrlyd_002 ctrl;
        public Ctrlyd_002 CTRL { set { ctrl = value; } }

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
