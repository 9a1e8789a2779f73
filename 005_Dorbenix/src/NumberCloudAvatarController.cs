/*
 * Moves the number-cloud avatar and decides what each cloud contact does. A falling landing on a
 * cloud that reports the right answer scores once through upCallBack, then freezes the body,
 * squashes the parent and relaunches it upward. A wrong cloud plays a second clip and is hidden,
 * so the avatar falls through. Update makes the camera follow the avatar upward and moves it one
 * lane left or right per click.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class NumberCloudAvatarController : MonoBehaviour
{
    [SerializeField] private AudioClip[] _audioClips;
    [SerializeField] private GameObject explainPanel;
    /// <summary>
    /// Blocks a new lane move until the current 0.2 s tween finishes.
    /// </summary>
    bool moveing;
    /// <summary>
    /// Invoked on the first landing on each correct cloud.
    /// </summary>
    public Action upCallBack;

    void OnTriggerEnter2D(Collider2D other)
    {
        // Requiring y velocity <= 0 means clouds passed while rising are ignored.
        if (other.name.Contains("Cloud") && GetComponent<Rigidbody2D>().velocity.y <= 0)
        {
            if (other.gameObject.GetComponent<NumberCloudItem>().GetAnswer())
            {
                // enble is cleared right after, so bouncing again on the same cloud neither plays
                // the clip nor scores.
                if (other.gameObject.GetComponent<NumberCloudItem>().enble)
                {
                    GetComponent<AudioSource>().clip = _audioClips[0];
                    GetComponent<AudioSource>().Play();
                    upCallBack?.Invoke();
                }

                other.gameObject.GetComponent<NumberCloudItem>().enble = false;
                // The body is static while the parent squashes, then becomes dynamic again with an
                // upward velocity of 11.5.
                GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
                // The parent is moved to 0.9 below the avatar and the avatar is set back to local
                // y 1.5, so the Y-scale squash works from below the avatar.
                transform.parent.position =
                    new Vector3(transform.position.x, transform.position.y - 0.9f, transform.position.z);
                transform.localPosition = new Vector3(transform.localPosition.x, 1.5f, transform.localPosition.z);
                transform.parent.DOScaleY(0.45f, 0.15f).SetEase(Ease.OutCubic).OnComplete(() =>
                {
                    GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
                    GetComponent<Rigidbody2D>().velocity = Vector2.up * 11.5f;
                    transform.parent.DOScaleY(0.6f, 0.1f);
                });
            }
            else
            {
                GetComponent<AudioSource>().clip = _audioClips[1];
                GetComponent<AudioSource>().Play();
                other.gameObject.GetComponent<NumberCloudItem>().HideAni();
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.tag == "Cloud")
        {
            transform.parent.DOScaleY(0.45f, 0.15f).SetEase(Ease.OutCubic).OnComplete(() =>
            {
                GetComponent<Rigidbody2D>().velocity = Vector2.up * 10;
                transform.parent.DOScaleY(0.6f, 0.1f);
            });
        }
    }

    // Update is called once per frame
    void Update()
    {
        Transform _cam = BVController.ZERO.transform;
        Camera camera = BVController.CurrentCamera;
        // While rising above y 2, the camera sits at avatar y minus 1 (avatar at 5 puts the camera
        // at 4). While falling it keeps following until it is back at or below 1; otherwise it is
        // pinned at 1.
        if (GetComponent<Rigidbody2D>().velocity.y > 0 && transform.position.y > 2)
        {
            _cam.localPosition = new Vector3(0, 1 + transform.position.y - 2, -10);
        }
        else if (GetComponent<Rigidbody2D>().velocity.y <= 0 && _cam.transform.localPosition.y > 1)
        {
            _cam.localPosition = new Vector3(0, 1 + transform.position.y - 2, -10);
        }
        else
        {
            _cam.transform.localPosition = new Vector3(0, 1, -10);
        }

        if (Input.GetMouseButtonDown(0) && !moveing)
        {
            float mouseX = camera.ScreenToWorldPoint(Input.mousePosition).x;
            // mouseY is measured from the camera, so clicks more than 4 above it, or right of x 7,
            // are ignored.
            float mouseY = camera.ScreenToWorldPoint(Input.mousePosition).y - camera.transform.position.y;
            if (mouseX > 7 || mouseY > 4)
            {
                return;
            }

            if (explainPanel.activeInHierarchy)
            {
                return;
            }

            // Lanes are 3.4 apart, and the limits keep the parent between -3.4 and 3.4: three
            // lanes, starting from 0 as InitLevel sets it.
            if (mouseX < transform.position.x && transform.parent.localPosition.x > -3.4f)
            {
                moveing = true;
                transform.parent.DOLocalMoveX(transform.parent.localPosition.x - 3.4f, 0.2f).OnComplete(() =>
                {
                    moveing = false;
                });
            }
            else if (mouseX > transform.position.x && transform.parent.localPosition.x < 3.4f)
            {
                moveing = true;
                transform.parent.DOLocalMoveX(transform.parent.localPosition.x + 3.4f, 0.2f).OnComplete(() =>
                {
                    moveing = false;
                });
            }
        }
    }
}
