/*
 * Pickup block collected when a collider tagged "Ball" enters its trigger. Collection removes it
 * from its group, runs the all-clear check, plays effects and sound, adds it to the player's
 * addBallBlock list, reparents it and tweens it down. SetData re-arms a reused block before the
 * base setup.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace BrickBong
{
    public class BlockBall : BlockBase
    {
        public ParticleSystem fxLoop;
        public ParticleSystem fxGet;

        private void OnEnable()
        {
            this.Reset();
        }

        public override void Reset()
        {
        }

        public override void SetData(int health)
        {
            base.GetComponent<CircleCollider2D>().enabled = true;
            // The zero-duration tween snaps local Y back to 0, undoing the fall from an earlier
            // pickup.
            this.transform.DOLocalMoveY(0, 0);
            this.fxLoop.gameObject.SetActive(true);
            base.SetData(health);
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (isDestory) return;
            if (collision.CompareTag("Ball"))
            {
                // It is removed before CheckAllClear so that this block is no longer counted as
                // remaining.
                blockGroup.blockBases.Remove(this);
                CtrBlock.instance.CheckAllClear();
                this.fxGet.Play();
                // Disabling the collider stops a second ball from collecting the same block.
                base.GetComponent<CircleCollider2D>().enabled = false;
                PoolManager.Despawn(PoolManager.Spawn(CtrPool.instance.pFxBallGet, this.transform.position, Quaternion.identity), 1f);
                this.fxLoop.gameObject.SetActive(false);
                SoundManager.Instance.PlayEffect(SoundList.sound_play_sfx_addball);
                Player.instance.addBallBlock.Add(this);
                this.transform.SetParent(CtrGame.instance.transform);
                // The fall time scales with height above the player's next position, e.g. 5 units
                // above gives 0.5 s.
                float y = (this.transform.position.y - Player.instance.nextPosition.y) * 0.1f;
                this.transform.DOMoveY(-4.213f, y).SetEase(Ease.InCubic).OnComplete(delegate
                {

                });
            }
        }
    }
}
