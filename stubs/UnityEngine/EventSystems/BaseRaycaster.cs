// Stand-in for UnityEngine.EventSystems.BaseRaycaster (Unity's UI package): the base of the
// raycasters; every enabled one is registered for EventSystem.RaycastAll.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.EventSystems
{
    public abstract class BaseRaycaster : UIBehaviour
    {
        private static readonly List<BaseRaycaster> raycasters = new List<BaseRaycaster>();

        internal static BaseRaycaster[] All()
        {
            return raycasters.ToArray();
        }

        internal static void ResetAll()
        {
            raycasters.Clear();
        }

        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);

        /// <summary>The camera that turns screen points into rays (null for an overlay canvas).</summary>
        public abstract Camera eventCamera { get; }

        public virtual int sortOrderPriority
        {
            get { return int.MinValue; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!raycasters.Contains(this))
            {
                raycasters.Add(this);
            }
        }

        protected override void OnDisable()
        {
            raycasters.Remove(this);
            base.OnDisable();
        }
    }
}
