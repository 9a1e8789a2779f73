/*
 * Controls one stacking block: it sweeps horizontally without gravity until dropped, then falls
 * under physics. Its first collision scores it, attaches it to the platform and asks the manager
 * for the next block.
 */
using UnityEngine;

public class FKDDKCubeItem : MonoBehaviour
{
    private Rigidbody _rigidbody;
    private FKDGGMove _MoveItme;

    /// <summary>
    /// True from spawn until the first collision or fall-out, so NextItem is requested once per
    /// block.
    /// </summary>
    private bool isNext = false;
    /// <summary>
    /// Set on landing; it lets the block give back its 10 points once if it later sinks more than 1
    /// unit below the platform's origin.
    /// </summary>
    private bool isCelScore = false;

    public void OnStartMove(float speed)
    {
        //拿到rigidbody
        _rigidbody = this.GetComponent<Rigidbody>();
        _rigidbody.useGravity = false;
        _MoveItme = this.GetComponent<FKDGGMove>();
        _MoveItme.StartMove(speed);
        isNext = true;
    }

    public void OnStartDown()
    {
        _rigidbody.useGravity = true;
        // Turning the trigger off makes the collider solid, so OnCollisionEnter can fire.
        GetComponent<BoxCollider>().isTrigger = false;
        _MoveItme.StopMove();
    }

    public void OnCollisionEnter(Collision other)
    {
        if (isNext)
        {
            FDKDDGameManager.Ins.pengZhuangSource.Play();
            FDKDDGameManager.Ins.SetAddScore(true);
            FDKDDGameManager.Ins.NextItem();
            isCelScore = true;
            // Parenting makes the block ride the platform's movement and scaling; local scale 1
            // then inherits the platform's scale.
            transform.parent = FDKDDGameManager.Ins._FkdggMoveQiang.transform;
            transform.localScale = Vector3.one;
        }
        isNext = false;
    }

    public void Update()
    {
        if (isCelScore && transform.localPosition.y < -1f) {
            isCelScore = false;
            FDKDDGameManager.Ins.SetCelScore();
        }
        // A block below world y -5 is removed; if it never landed, it requests the next block
        // first.
        if (transform.position.y < -5)
        {
            if (isNext)
            {
                isNext = false;
                FDKDDGameManager.Ins.NextItem();
            }
            Destroy(gameObject);
        }
    }
}
