/*
 * Moves the player piece. It spins while a level runs and follows the pointer while dragged. It
 * snaps back to the start position set by the game manager when released or when it hits a wall,
 * but touching an object whose name contains ZhongDian ends the level.
 */
using UnityEngine;

public class CYXDPlayer : MonoBehaviour
{
    bool isDragging;

    Vector3 startV3;
    RectTransform rectTransform;
    string targetSpriteName;

    private void Start()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    public void ResetStartStatus(Vector3 qiShiPos)
    {
        startV3 = qiShiPos;

        // StartGame may call this before this component's Start has cached the RectTransform.
        if (rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }

        rectTransform.anchoredPosition3D = qiShiPos;
    }

    private void Update()
    {
        if (CYXDGameManager.Ins.isGameOver) return;
        // Spins at 100 degrees per second about the z axis.
        transform.Rotate(Vector3.forward * Time.deltaTime * 100);
    }
    public void OnEnterPoint()
    {
        isDragging = true;
    }

    public void OnDragging()
    {
        if (isDragging)
        {
            var pos = BVController.CurrentCamera.ScreenToWorldPoint(Input.mousePosition);

            pos.z = transform.position.z;
            transform.position = pos;
        }
    }

    public void OnExitPoint()
    {
        isDragging = false;
        Debug.Log($"OnExitPoint , 松开鼠标回到原来位置: {startV3}");

        rectTransform.anchoredPosition = startV3;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Contacts are ignored once the level is over, so the goal cannot end it twice.
        if (CYXDGameManager.Ins.isGameOver) return;
        Debug.Log("进入触发器：" + other.gameObject.name);
        isDragging = false;
        if (other.gameObject.name.Contains("ZhongDian"))
        {
            CYXDGameManager.Ins.GameOver();
        }
        else 
        {
            CYXDGameManager.Ins.UpdateScoreText(-1);
            Debug.Log($"碰到墙壁{other.gameObject.name} , 还原回初识位置: {startV3}");
            rectTransform.anchoredPosition = startV3;
        }
    }
}
