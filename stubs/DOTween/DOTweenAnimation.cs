// Stand-in for DOTween Pro's animation component (DG.Tweening.DOTweenAnimation): in Unity it plays a
// tween set up in the editor. Prefabs are builders here and carry no such setup, so it owns only the
// tweens given it as target (SetTarget); DOKill kills those.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        /// <summary>Kills this component's tweens.</summary>
        public void DOKill()
        {
            DOTween.Kill(this);
        }
    }
}
