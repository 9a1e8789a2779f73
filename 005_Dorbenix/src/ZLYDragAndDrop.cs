/*
 * Makes one grid cell a selectable, draggable tile: a Toggle in the parent's ToggleGroup whose
 * first child shows the unselected look and whose second child shows the sprite image. While it is
 * selected, the game is running and it is not yet placed, a press on its own collider starts a
 * drag that follows the pointer. A release over an object named Droppable places it only if its
 * sprite matches the target name; otherwise it returns to the position stored by ResetStartStatus.
 */
using JALLERO.Stero;
using UnityEngine;
using UnityEngine.UI;

public class ZLYDragAndDrop : MonoBehaviour
{
    private bool isDragging;
    private Vector3 startV3;
    private RectTransform rectTransform;
    private Vector2 mousePosition;
    private string targetSpriteName;
    private bool isMoved = false;

    void Start()
    {
        GetComponent<Toggle>().group = transform.parent.GetComponent<ToggleGroup>();
        SetChild1Active(false);
        rectTransform = GetComponent<RectTransform>();
        GetComponent<Toggle>().onValueChanged.AddListener(OnValueChanged);
    }

    /// <summary>
    /// Returns the cell to the unselected look without moving it; StartGame positions the children
    /// afterwards.
    /// </summary>
    public void SetInitStatus()
    {
        SetChild1Active(false);
        transform.GetComponent<Toggle>().isOn = false;
        transform.GetChild(0).gameObject.SetActive(true);
        transform.GetChild(1).gameObject.SetActive(false);
    }

    public void ResetStartStatus(string targetName)
    {
        SetRect();
        SetChild1Active(false);
        targetSpriteName = targetName;
        isMoved = false;
        // Read here, after the grid layout has placed the cell, this is the spot failed drops
        // return to.
        startV3 = GetComponent<RectTransform>().anchoredPosition;
        transform.GetComponent<BoxCollider2D>().enabled = true;
        GetComponent<Toggle>().isOn = false;
        GetComponent<Toggle>().group = GetComponentInParent<ToggleGroup>();
    }

    void Update()
    {
        if (ZhaoLvYuan.Ins.isGameOver)
            return;
        if (isMoved)
            return;
        if (!GetComponent<Toggle>().isOn)
            return;
        if (Input.GetMouseButtonDown(0))
        {
            var campos = Input.mousePosition;
            // A raycast with a zero direction reports only the collider under the point, so a drag
            // begins only when the press lands on this cell.
            var hitInfo2D =
                Physics2D.Raycast(BVController.CurrentCamera.ScreenToWorldPoint(campos), Vector2.zero);
            if (hitInfo2D.collider != null && hitInfo2D.transform.gameObject == gameObject)
            {
                isDragging = true;
                mousePosition = Input.mousePosition;
            }
        }

        if (isDragging)
        {
            Vector2 pos = BVController.CurrentCamera.ScreenToWorldPoint(Input.mousePosition);
            transform.position = pos;
        }

        if (Input.GetMouseButtonUp(0))
        {
            isDragging = false;
            // Turning off this cell's own collider before the release raycast lets the ray hit
            // whatever lies beneath it, such as the drop target.
            transform.GetComponent<BoxCollider2D>().enabled = false;
            Vector3 mousePose = Input.mousePosition;
            var hitInfo2D =
                Physics2D.Raycast(BVController.CurrentCamera.ScreenToWorldPoint(mousePose), Vector2.zero);
            if (hitInfo2D.collider != null)
            {
                GameObject hitGameObject = hitInfo2D.transform.gameObject;
                if (transform.GetChild(1).GetComponent<Image>().sprite.name == targetSpriteName && hitGameObject.name == "Droppable")
                {
                    // A placed cell keeps its image shown, leaves the toggle group and ignores
                    // input, since isMoved stays true until ResetStartStatus.
                    isMoved = true;
                    SetChild1Active(true);
                    GetComponent<Toggle>().group = null;
                    ZhaoLvYuan.Ins.ChangeGameOver(gameObject);
                }
                else
                {
                    Debug.Log($"还原回初识位置: {startV3}");
                    rectTransform.anchoredPosition = startV3;
                    transform.GetComponent<BoxCollider2D>().enabled = true;
                }
            }
            else
            {
                Debug.Log($"还原回初识位置: {startV3}");
                rectTransform.anchoredPosition = startV3;
                transform.GetComponent<BoxCollider2D>().enabled = true;
            }
        }
    }

    private void SetChild1Active(bool isActive)
    {
        
        transform.GetChild(1).gameObject.SetActive(isActive);
    }

    private void SetRect()
    {
        SteroUI raw = transform.GetChild(0).GetComponent<SteroUI>();
        SteroUI rectImg = transform.GetChild(1).GetComponent<SteroUI>();
        raw.UpdateRect();
        rectImg.UpdateRect();
    }

    private void OnValueChanged(bool isOn)
    {
        // Selection swaps which child is shown and sets the stereo layer of one child; both rects
        // are refreshed at the end.
        transform.GetChild(0).gameObject.SetActive(!isOn);
        transform.GetChild(1).gameObject.SetActive(isOn);
        SteroUI raw = transform.GetChild(0).GetComponent<SteroUI>();
        SteroUI rectImg = transform.GetChild(1).GetComponent<SteroUI>();
        if (GetComponent<Toggle>().isOn)
        {
            raw.steroLayer = SteroLayer.Front;
            raw.UpdateLayer();
        }
        else
        {
            if (transform.GetChild(1).gameObject.activeInHierarchy)
            {
                rectImg.steroLayer = SteroLayer.Front;
                rectImg.UpdateLayer();
            }
            else
            {
                raw.steroLayer = SteroLayer.Back;
                raw.UpdateLayer();
            }
        }
        raw.UpdateRect();
        rectImg.UpdateRect();
    }
}
