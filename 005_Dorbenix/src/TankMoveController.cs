/*
 * Turns a dragged on-screen handle into tank movement. While dragging, it moves the handle up to a
 * limit from its rest point and calls that direction's press method on the TankController. On
 * release it calls the matching release method and snaps the handle back. Drags do nothing until
 * Init has been called with a tank.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TankMoveController : MonoBehaviour, IDragHandler, IEventSystemHandler, IEndDragHandler
{
    private Vector3 startPos;
    private TankController tankController;
    private RectTransform rectTransform;
    public void Init(TankController tankController)
    {

        rectTransform = GetComponent<RectTransform>();
        rectTransform.anchoredPosition3D = Vector3.zero;
        // The start position is read 0.02 s later through Invoke, which finds the method by its
        // name string, so renaming SetStartPos breaks this; a drag before then measures from the
        // earlier startPos.
        Invoke("SetStartPos", 0.02f);
        this.tankController = tankController;
    }

    void SetStartPos()
    {
        startPos = transform.position;
    }
    /// <summary>
    /// 拖动时调用
    /// </summary>
    /// <param name="data">存储了当时事件的相关信息</param>
    public void OnDrag(PointerEventData data)
    {
        if (tankController == null)
        {
            return;
        }
        //得到鼠标位置
        Vector3 pos = BVController.CurrentCamera.ScreenToWorldPoint(data.position);
        Debug.Log(pos);
        Vector3 dir = pos - startPos;
        float distance = Vector3.Distance(startPos, pos);
        // The pointer position is converted to world space with BVController's current camera, and
        // the distance is capped at 3 and then multiplied by 10. A pointer 5 units away therefore
        // places the handle 30 units out along the same direction.
        if (distance > 3)
        {
            distance = 3;
        }
        Vector3 target = startPos + dir.normalized * distance * 10;
        Debug.Log(target + "    " + startPos);
        transform.position = target;
        float xy = 100;
        // The handle's anchored position is then clamped to ±100 on x and y, but the direction
        // below is chosen from the unclamped target.
        if(rectTransform.anchoredPosition3D.x> xy)
        {
            rectTransform.anchoredPosition3D = new Vector3(xy, rectTransform.anchoredPosition3D.y, rectTransform.anchoredPosition3D.z);
        }
        else if (rectTransform.anchoredPosition3D.x < -xy)
        {
            rectTransform.anchoredPosition3D = new Vector3(-xy, rectTransform.anchoredPosition3D.y, rectTransform.anchoredPosition3D.z);
        }

        if (rectTransform.anchoredPosition3D.y > xy)
        {
            rectTransform.anchoredPosition3D = new Vector3(rectTransform.anchoredPosition3D.x, xy, rectTransform.anchoredPosition3D.z);
        }
        else if (rectTransform.anchoredPosition3D.y <- xy)
        {
            rectTransform.anchoredPosition3D = new Vector3(rectTransform.anchoredPosition3D.x, -xy, rectTransform.anchoredPosition3D.z);
        }
            Debug.Log(Mathf.Abs(target.z - startPos.z) + "    " + Mathf.Abs(target.x - startPos.x));
        // Vertical wins only when the z offset is strictly larger than the x offset, so ties go
        // horizontal. This runs on every drag event, so the press method is called again and
        // again.
        if (Mathf.Abs(target.z - startPos.z) > Mathf.Abs(target.x - startPos.x))
        {
            if (target.z > startPos.z)
            {
                Debug.Log("向上移动");
                tankController.UpDown();
            }
            else
            {
                
                Debug.Log("向下移动");
                if (tankController != null)
                {
                    tankController.DownDown();
                }
            }
        }
        else
        {
            if (target.x > startPos.x)
            {
                tankController.RightDown();
            }
            else
            {
                tankController.LeftDown();
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (tankController == null)
        {
            return;
        }
        // The release direction comes from the handle's current, clamped position, using the same
        // z-versus-x rule as OnDrag.
        if (Mathf.Abs(transform.position.z - startPos.z) > Mathf.Abs(transform.position.x - startPos.x))
        {
            if (transform.position.z > startPos.z)
            {
                tankController.UpUp();
            }
            else
            {

                tankController.DownUp();
            }
        }
        else
        {
            if (transform.position.x > startPos.x)
            {
                tankController.RightUp();
            }
            else
            {
                tankController.LeftUp();
            }
        }

        Debug.Log(startPos);
        // Snapping back to startPos sets the handle up for the next drag.
        transform.position = startPos;
    }
}
