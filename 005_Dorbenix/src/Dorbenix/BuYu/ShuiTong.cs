/*
 * Animates a caught fish flying into the bucket. AddFish scores a point through LevelManager and
 * swaps in the fish's sprite. It then puts the target back at the local position saved in Start
 * and tweens it to the bucket's origin over one second, hiding it when the tween ends.
 */
using UnityEngine;
using DG.Tweening;

namespace Dorbenix.BuYu
{
    /// <summary>
    /// 小水桶
    /// </summary>
    public class ShuiTong : MonoBehaviour
    {
        public Transform target;
        public SpriteRenderer sp;
        private Tweener fullFish;
        private Vector3 targetOring;
        private void Start()
        {
            targetOring = target.localPosition;
        }
        public void AddFish(Sprite sprite)
        {
            target.localPosition = targetOring;
            //增加一个积分
            LevelManager.Instance.AddScore();
            // Killing any running tween first makes a rapid second catch restart the flight from
            // the start point.
            if (fullFish != null)
            {
                fullFish.Kill();
                fullFish = null;
            }
            sp.sprite = sprite;
            target.gameObject.SetActive(true);
            fullFish = target.DOLocalMove(Vector3.zero, 1).OnComplete(() =>
            {
                target.gameObject.SetActive(false);
            });
        }
    }
}
