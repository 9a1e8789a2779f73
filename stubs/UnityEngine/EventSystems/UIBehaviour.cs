// Stand-in for UnityEngine.EventSystems.UIBehaviour (Unity's UI package): the base of the UI
// components, with the life-cycle methods as protected virtuals that the derived components override.
using UnityEngine;
using UnityEngine.StandIn;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
            // The UI's frame work (canvas and layout) and reset run once any UI component is enabled.
            Host.EnsureUIHooks();
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>Whether the component is active and enabled.</summary>
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }

        public bool IsDestroyed()
        {
            return this == null;
        }
    }
}
