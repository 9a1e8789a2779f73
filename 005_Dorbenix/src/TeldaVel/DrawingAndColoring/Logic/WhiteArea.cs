/*
 * Lets any code show or hide a white backdrop through static methods that share one animator,
 * taken from the first WhiteArea to wake.
 */
using UnityEngine;
namespace TeldaVel.DrawingAndColoring.Logic
{
    [DisallowMultipleComponent]
    public class WhiteArea : MonoBehaviour
    {
        static Animator WhiteAreaAnimator;
        void Awake()
        {
            if (WhiteAreaAnimator == null)
            {
                WhiteAreaAnimator = this.GetComponent<Animator>();
            }

        }

        private void OnEnable()
        {
            // Resets to hidden whenever enabled; Show and Hide do nothing until some instance has
            // awakened.
            Hide();
        }

        public static void Show()
        {
            if (WhiteAreaAnimator == null)
            {
                return;
            }
            WhiteAreaAnimator.SetTrigger("Running");
        }

        public static void Hide()
        {
            if (WhiteAreaAnimator != null)
            {
                WhiteAreaAnimator.SetBool("Running", false);
            }
        }

    }
}
