/*
 * Makes a bottom-row letter draggable toward one target end marker. SetDragAction must run first,
 * because it stores the target, the result callback and the resting position. OnDrag moves the
 * item under the pointer. OnEndDrag raycasts the named canvas and reports success only when the
 * second hit is the stored target. On any other drop it reports failure, plays the target's sound
 * and returns the item to its resting position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ConnectionCharacterDragItem : MonoBehaviour, IDragHandler, IEndDragHandler
{
    System.Action<bool, GameObject, GameObject> _dragEndAction;

    GameObject _character;

    Vector3 _initPos;

    public void OnDrag(PointerEventData data)
    {
        Camera c = BVController.CurrentCamera;
        transform.position = c.ScreenToWorldPoint(Input.mousePosition);

        // ScreenToWorldPoint gives the camera's depth, so the local z is set back to 0 to keep the
        // item in the canvas plane.
        Vector3 v = transform.GetComponent<RectTransform>().anchoredPosition3D;
        transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(v.x, v.y, 0);
    }

    public void SetDragAction(GameObject character,System.Action<bool, GameObject, GameObject> dragEndAction)
    {
        this._dragEndAction = dragEndAction;
        this._character = character;
        // The item's current position becomes its resting spot, so this must run after layout has
        // placed it.
        _initPos = transform.position;
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        // The raycast reuses only the drop's screen position, on a fresh event data object for the
        // current EventSystem.
        PointerEventData pEventData = new PointerEventData(EventSystem.current);

        pEventData.position = eventData.position;
        var uiRaycaster = GameObject.Find("007ConnectionCharaterGamePrefab/main").GetComponent<GraphicRaycaster>();

        List<RaycastResult> uiRaycastResultCache = new List<RaycastResult>();
        uiRaycaster.Raycast(pEventData, uiRaycastResultCache);

        Debug.Log(uiRaycastResultCache.Count);
        // The first hit is skipped because the dragged item itself lies under the pointer and
        // stays a raycast target. So a match needs at least two hits, and the second must be the
        // target.
        if (uiRaycastResultCache.Count > 1)
        {
            if (uiRaycastResultCache[1].gameObject == this._character)
            {
                Debug.Log(uiRaycastResultCache[1].gameObject.name + "    " + _character.gameObject.name);
                // The parent of the end marker is passed back, which is the line object the game
                // manager compares against.
                _dragEndAction?.Invoke(true, _character.transform.parent.gameObject, transform.gameObject);
                return;
            }
        }
        _dragEndAction?.Invoke(false, _character.transform.parent.gameObject, transform.gameObject);
        _character.GetComponent<AudioSource>().Play();
        transform.position = _initPos;
    }
}
