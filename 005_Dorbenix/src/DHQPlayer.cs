/*
 * Makes the player follow the mouse while the manager's GameStatus is Playing, holding its
 * anchored position within a margin of the screen edges. It ends the game on touching an enemy
 * that has finished fading in. isCanMove starts true, is cleared on mouse release or PointUp, and
 * is set again by PointEnter.
 */
using UnityEngine;
using UnityEngine.UI;

public class DHQPlayer : MonoBehaviour
{
    //游戏伤害画布
    private Canvas mainCanvas;
    
    //边界
    private Vector2 wallV2;
    private bool isCanMove;
    // Start is called before the first frame update
    void Start()
    {
        mainCanvas = DHQGameManager.Ins.mainCanvas;
        isCanMove = true;
        // Bounds are half the screen size less 60 on each axis; a 1920x1080 screen gives ±900 by
        // ±480 in anchored units.
        wallV2 = new Vector2(Screen.width / 2f, (Screen.height / 2f)) - Vector2.one * 60;
        Debug.Log($"wallV2 : {wallV2}");
    }

    //开始游戏时
    public void StartGame()
    {
        GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
    }

    // Update is called once per frame
    void Update()
    {
        if (DHQGameManager.Ins.GameStatus != DHQGameStatus.Playing)
        {
            return;
        }
        if (isCanMove)
        {
            Vector3 mpos = BVController.CurrentCamera.ScreenToWorldPoint(Input.mousePosition);
            mpos.z = transform.position.z;
            //在Unity中进行平滑移动的常用方法之一是使用Mathf.SmoothDamp函数
            float velocity = 0f;
            Mathf.SmoothDamp(transform.position.y, mpos.y, ref velocity, 0);
            // The world point under the cursor is applied first, and the resulting anchored
            // position is then checked against the bounds.
            transform.position = mpos;
            
            //设置边界
            var position = GetComponent<RectTransform>().anchoredPosition;
            // IsInsideScreen is true when the position lies beyond any bound, so clamping runs
            // only then; a position within the bounds is left as is.
            if (IsInsideScreen(position))
            {
                if (position.x < -wallV2.x)
                    position.x = -wallV2.x;
                if (position.x > wallV2.x)
                    position.x = wallV2.x;
                if (position.y < -wallV2.y)
                    position.y = -wallV2.y;
                if (position.y > wallV2.y)
                    position.y = wallV2.y;
                GetComponent<RectTransform>().anchoredPosition = new Vector2(position.x, position.y);
             
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            isCanMove = false;
        }
    }

    bool IsInsideScreen(Vector2 position)
    {
        return position.x < -wallV2.x || position.x > wallV2.x || position.y < -wallV2.y || position.y > wallV2.y;
    }

    //指针碰触时 开始移动
    public void PointEnter()
    {
        isCanMove = true;
    }

    //指针离开时 结束移动
    public void PointUp()
    {
        isCanMove = false;
    }

    //与怪物碰撞时 判定游戏结束
    private void OnCollisionEnter2D(Collision2D col)
    {
        // Enemies still fading in have isCanCollider false, so touching them does not end the
        // game.
        if (col.gameObject.GetComponent<DHQEnemy>() && col.gameObject.GetComponent<DHQEnemy>().isCanCollider)
        {
            DHQGameManager.Ins.GameOver();
        }
    }
    
}
