/*
 * Lets the player drag one level piece with the mouse before play and keeps it from being left on
 * top of another piece. During setup its colliders are triggers and gravity is off.
 * JMGLManager.PlayGame calls UseRigidbody to make the piece solid and let it fall, and StartGame
 * calls ResetStartStatus to return it to its Awake position.
 */
using UnityEngine;

public class JMGLMove : MonoBehaviour
{
    public Camera camera;

    public GameObject xObj;

    private Vector3 startPos;
    private bool isCanMove;
    private bool isMoving;
    private BoxCollider[] _boxColliders;

    private void Awake()
    {
        startPos = transform.position;
        ResetStartStatus();
    }

    private void Update()
    {
        // Once the manager's isCanMove is true the round is playing, so dragging is turned off.
        if (JMGLManager.Ins.isCanMove)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);

            // 进行射线检测
            RaycastHit hit;
            // A click that hits nothing leaves the drag state as it was, and a click on another
            // object deselects this one.
            if (Physics.Raycast(ray, out hit))
            {
                // 检查射线是否命中了场景中的特定对象
                if (hit.transform == transform)
                {
                    //命中对象 可以移动
                    isCanMove = true;
                }
                else
                {
                    //没命中对象
                    isCanMove = false;
                }
            }
        }
        // While the piece is selected, it follows the mouse's world x and y through its Rigidbody,
        // with z pinned to 0.
        if (isCanMove)
        {
            // 获取鼠标当前位置
            Vector3 mousePosition = Input.mousePosition;

            //将鼠标的 SCREEN 转成世界
            Vector3 convertmousePosition = camera.ScreenToWorldPoint(mousePosition);

            //移动棒子
            transform.GetComponent<Rigidbody>().MovePosition(new Vector3(convertmousePosition.x, convertmousePosition.y, 0));
        }

        if (Input.GetMouseButtonUp(0))
        {
            isCanMove = false;
        }
    }

    /// <summary>
    /// 可以操作
    /// </summary>
    public void UseRigidbody()
    {
        _boxColliders = transform.GetComponents<BoxCollider>();
        for (int i = 0; i < _boxColliders.Length; i++)
        {
            _boxColliders[i].isTrigger = false;
        }
        transform.GetComponent<Rigidbody>().useGravity = true;
    }

    private void OnTriggerStay(Collider other)
    {
        // Overlap checks run only during setup and ignore colliders whose name contains Wall. A
        // piece left overlapping while not being dragged snaps back to its start, and a piece
        // being dragged shows its X marker instead.
        if (JMGLManager.Ins.isCanMove || other.transform.name.Contains("Wall"))
            return;
        Debug.Log("other 显示X " + other.transform.name);
        if(!isCanMove)
        {
            ResetStartStatus();
        }
        xObj.SetActive(isCanMove);

    }
    private void OnTriggerExit(Collider other)
    {
        xObj.SetActive(false);
    }

    public void ResetStartStatus()
    {
        xObj.SetActive(false);
        transform.position = startPos;

        _boxColliders = transform.GetComponents<BoxCollider>();
        for (int i = 0; i < _boxColliders.Length; i++)
        {
            _boxColliders[i].isTrigger = true;
        }
        transform.GetComponent<Rigidbody>().useGravity = false;
    }
}
