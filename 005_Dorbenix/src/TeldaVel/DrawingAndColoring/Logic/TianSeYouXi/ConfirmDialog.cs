/*
 * Shows and hides a dialog by driving its own animator together with a white backdrop animator,
 * tracking the current state in visible.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TeldaVel.DrawingAndColoring.Logic.TianSeYouXi
{
    [DisallowMultipleComponent]
    public class ConfirmDialog : MonoBehaviour
    {

        [HideInInspector]
        public bool visible = false;

        public Animator animator;

        public Animator whiteAreaAnimator;



        void Start()
        {
            // An unassigned animator falls back to the one on this object; whiteAreaAnimator has
            // no fallback and must be set in the inspector.
            if (animator == null) { animator = this.GetComponent<Animator>(); }
            if (whiteAreaAnimator == null) { return; }
        }

        public void Show()
        {
            visible = true;
            whiteAreaAnimator.SetTrigger("Running");
            animator.SetBool("Off", false);
            animator.SetTrigger("On");
        }

        public void Hide()
        {
            visible = false;
            whiteAreaAnimator.SetBool("Running", false);
            animator.SetBool("On", false);
            animator.SetTrigger("Off");
        }
    }
}
