// Stand-in for DOTween Pro's animation component (DG.Tweening.DOTweenAnimation): in Unity it plays a
// tween set up in the editor. Here the builders set it up: a scale tween to endValueV3 with its
// duration and loops, played from Start with this component as target, raising onStepComplete at
// the end of each loop; DOKill kills its tweens.
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public Vector3 endValueV3;
        public float duration;
        public int loops = 1;
        public LoopType loopType;
        public UnityEvent onStepComplete = new UnityEvent();

        private void Start()
        {
            transform.DOScale(endValueV3, duration).SetLoops(loops, loopType).SetTarget(this).OnStepComplete(onStepComplete.Invoke);
        }

        /// <summary>Kills this component's tweens.</summary>
        public void DOKill()
        {
            DOTween.Kill(this);
        }
    }
}
