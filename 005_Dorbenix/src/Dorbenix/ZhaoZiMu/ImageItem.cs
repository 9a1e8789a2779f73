/*
 * Makes a letter tile that drifts across the screen until the player drags it into a slot. A press
 * stops the drift, and dragging lifts the tile to the canvas root so it follows the pointer. On
 * drop, the tile snaps into a slot whose letter matches, or swaps with a tile already sitting in
 * such a slot. Any other drop sends it back to where the drag began. Correct placements play a
 * sound through LevelManager and call mainPanel.CheckWord.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Dorbenix.ZhaoZiMu
{
    public class ImageItem : MonoBehaviour, IPointerDownHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        private Text letterText;
        private Transform originParent;
        private Transform canvasParent;
        private Tweener moveXYoyoTweener = null;//来回移动
        private Transform startTransform, endTransform;
        void Start()
        {
            originParent = this.transform.parent;
            canvasParent = transform.GetComponentInParent<Canvas>().transform;
            letterText = transform.GetComponentInChildren<Text>();
        }


        public void SetLetter(string letter)
        {
            // SetLetter can run before Start has cached the Text, so it looks the Text up itself,
            // inactive children included.
            if (letterText == null)
            {
                letterText = transform.GetComponentInChildren<Text>(true);
            }
            letterText.text = letter;
        }
        public string GetLetter()
        {
            return letterText.text;
        }

        public void SetDotween(Transform start, Transform end)
        {
            // The drift spans the full screen width at one random height between 30% and 90% of
            // the screen height. On a 1000-pixel-high screen, that height lies between the world
            // points for screen y 300 and 900.
            float minX = BVController.CurrentCamera.ScreenToWorldPoint(new Vector3(0, 0, 0)).x;
            float maxX = BVController.CurrentCamera.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;
            float minYrandom = BVController.CurrentCamera.ScreenToWorldPoint(new Vector3(0, Screen.height * 0.3f, 0)).y;
            float maxYrandom = BVController.CurrentCamera.ScreenToWorldPoint(new Vector3(0, Screen.height * 0.9f, 0)).y;
            var random = Random.Range(minYrandom, maxYrandom);
            var startPos = new Vector3(minX, random, BVController.ZERO.position.z);
            var endPos = new Vector3(maxX, random, BVController.ZERO.position.z);

            SetMoveXYoyo(startPos, endPos);
        }

        #region MoveXYoyoTweener
        private void SetMoveXYoyo(Vector3 startPos, Vector3 endPos)
        {
            if (moveXYoyoTweener != null)
            {
                // Killing without completing stops the old tween where it is, so only one tween
                // moves the tile.
                moveXYoyoTweener.Kill(false);
                moveXYoyoTweener = null;
            }
            transform.position = startPos;
            // The int overload of Random.Range excludes the maximum, so each pass takes 4 to 7
            // seconds. Loops of -1 with Yoyo repeat back and forth forever.
            int durances = Random.Range(4, 8);
            moveXYoyoTweener = transform.DOMove(endPos, durances).SetLoops(-1, LoopType.Yoyo);
        }
        #endregion

        public void ResetDoMove()
        {
            SetDotween(startTransform, endTransform);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Stops the drift so the tile stays put under the finger; a press with no drag leaves
            // it still.
            if (moveXYoyoTweener != null)
            {
                moveXYoyoTweener.Kill(false);
                moveXYoyoTweener = null;
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            Debug.Log("OnBeginDrag");
            // originParent is refreshed so a failed drop returns the tile to where this drag
            // began. Moving the tile under the canvas as the last sibling draws it above
            // everything. Turning blocksRaycasts off lets the drop raycast see the slot or tile
            // underneath.
            originParent = transform.parent;
            transform.SetParent(canvasParent);
            Vector3 pos = BVController.CurrentCamera.ScreenToWorldPoint(eventData.position);
            transform.position = new Vector3(pos.x, pos.y, transform.position.z);
            GetComponent<CanvasGroup>().blocksRaycasts = false;
            transform.SetAsLastSibling();
        }

        public void OnDrag(PointerEventData eventData)
        {
            Debug.Log("OnDrag");
            Vector3 pos = BVController.CurrentCamera.ScreenToWorldPoint(eventData.position);
            transform.position = new Vector3(pos.x, pos.y, transform.position.z);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            Debug.Log("OnEndDrag");
            if (eventData.pointerCurrentRaycast.gameObject != null)
            {
                //卡槽
                ImageSlot slot = eventData.pointerCurrentRaycast.gameObject.GetComponent<ImageSlot>();
                if (slot != null)
                {
                    // A wrong slot plays the error sound and restarts the drift from a new height,
                    // while the tile stays under the canvas root.
                    if (letterText.text.Equals(slot.GetSlotLetter()))
                    {
                        transform.SetParent(slot.transform);
                        transform.position = slot.transform.position;
                        GetComponent<CanvasGroup>().blocksRaycasts = true;
                        LevelManager.Instance.soundManager.PlayRightAudio();

                        LevelManager.Instance.mainPanel.CheckWord();
                    }
                    else
                    {
                        GetComponent<CanvasGroup>().blocksRaycasts = true;
                        LevelManager.Instance.soundManager.PlayWoringAudio();
                        ResetDoMove();
                    }

                }
                else
                {
                    // Dropped onto a tile already in a slot: the two swap when the letter
                    // matches that slot, which leaves the word unchanged.
                    ImageItem _item = eventData.pointerCurrentRaycast.gameObject.GetComponent<ImageItem>();
                    if (_item != null)
                    {
                        _item = eventData.pointerCurrentRaycast.gameObject.GetComponent<ImageItem>();
                        // The displaced tile takes this tile's originParent: if that is another
                        // slot it stays there still, otherwise it drifts again. No sound plays and
                        // no word check runs. Raycasts are restored here because the early return
                        // skips the last line.
                        if (_item.transform.parent.GetComponent<ImageSlot>() && letterText.text.Equals(_item.transform.parent.GetComponent<ImageSlot>().GetSlotLetter()))
                        {
                            slot = _item.transform.parent.GetComponent<ImageSlot>();
                            transform.SetParent(slot.transform);
                            transform.position = slot.transform.position;

                            _item.transform.SetParent(originParent);
                            _item.transform.position = originParent.position;
                            if (_item.transform.GetComponentInParent<ImageSlot>() == null)
                            {
                                _item.ResetDoMove();
                            }
                            GetComponent<CanvasGroup>().blocksRaycasts = true;
                            return;
                        }
                    }
                    // Any other target, or no target at all, sends the tile back to its origin; it
                    // drifts again only when that origin is outside every slot.
                    transform.SetParent(originParent);
                    transform.position = originParent.position;
                    if (transform.GetComponentInParent<ImageSlot>() == null)
                    {
                        SetDotween(startTransform, endTransform);
                    }
                }

            }
            else
            {
                transform.SetParent(originParent);
                transform.position = originParent.position;
                if (transform.GetComponentInParent<ImageSlot>() == null)
                {
                    SetDotween(startTransform, endTransform);
                }
            }
            GetComponent<CanvasGroup>().blocksRaycasts = true;
        }
    }
}
