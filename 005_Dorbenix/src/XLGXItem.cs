/*
 * One tile of a layered tile-picking board. It stores its grid cell and layer, shows the sprite
 * for its type, and stays grey while any diagonal neighbour on the layer above is nonzero in
 * XLGXMap's map arrays. Clicking an open tile zeroes its cell, asks the map to refresh tile
 * states, and tweens the tile to the next slot of the target area, handing it to
 * XLGXMap.UpdateTarget when it arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class XLGXItem : MonoBehaviour
{
    public XlgxType itemType;//物品类型
    public Sprite[] itemSprites;
    public Transform targetTrans;//待消除区域

    private Color32 grayColor = new Color32(175, 175, 175, 255);//灰色

    private int x;
    private int y;
    private int layer;

    private int[,] mapArray;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClickItem);
    }

    private bool isCanClick;
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(int x, int y, int layer, XlgxType type)
    {
        this.x = x;
        this.y = y;
        this.layer = layer;
        itemType = type;
        // The type's integer value indexes itemSprites, so the array needs one sprite per type, in
        // enum order.
        GetComponent<Image>().sprite = itemSprites[(int)type];

        UpdateBtnInteract();
    }

    /// <summary>
    /// 更新按钮交互能力
    /// </summary>
    public void UpdateBtnInteract()
    {
        // IsElementCovered returns true when the tile is open, so true here means clickable.
        isCanClick = IsElementCovered();
        if (isCanClick)
        {
            GetComponent<Image>().color = Color.white;
        }
        else
        {
            GetComponent<Image>().color = grayColor;
        }
    }

    /// <summary>
    /// 判断是否被遮盖
    /// </summary>
    private bool IsElementCovered()
    {
        // The top layer has nothing above it, so its tiles are always open.
        if (layer == XLGXMap.Ins.mapArray.Count - 1)
        {
            return true;
        }
        bool anNotOverlapped = true;
        // Only the four diagonal cells of the next layer up are checked, not the cell directly
        // above. The bounds tests use that layer's size, so a tile at x 0 skips its left
        // neighbours. Example: at (2,3), a nonzero value at [3,2] one layer up makes this return
        // false.
        int tempLayer = layer + 1;
        int maxX = XLGXMap.Ins.mapArray[tempLayer].GetLength(0);//三维数组要求第二重长度一样
        int maxY = XLGXMap.Ins.mapArray[tempLayer].GetLength(1);//三维数组要求第三重长度一样
        //判断自己的左上角
        if (x > 0 && y > 0 && XLGXMap.Ins.mapArray[tempLayer][x - 1, y - 1] != 0)
        {
            anNotOverlapped = false;
        }
        //判断自己的右上角
        else if (x < maxX - 1 && y > 0 && XLGXMap.Ins.mapArray[tempLayer][x + 1, y - 1] != 0)
        {
            anNotOverlapped = false;
        }
        //判断自己的左下角
        else if (x > 0 && y < maxY - 1 && XLGXMap.Ins.mapArray[tempLayer][x - 1, y + 1] != 0)
        {
            anNotOverlapped = false;
        }
        //判断自己的右下角
        else if (x < maxX - 1 && y < maxY - 1 && XLGXMap.Ins.mapArray[tempLayer][x + 1, y + 1] != 0)
        {
            anNotOverlapped = false;
        }
        return anNotOverlapped;
    }

    /// <summary>
    /// 点击物品
    /// </summary>
    private void OnClickItem()
    {
        if (isCanClick)
        {
            // The click sound plays even when the map lock below then drops the click.
            XLGXUIManager.Ins.clickAudio.Play();
        }
        else
        {
            XLGXUIManager.Ins.clickCuoWuAudio.Play();
            return;
        }
        //判断是否在播放动画
        if (!XLGXMap.Ins.isCanClick)
        {
            // When the lock is false the click ends here. Otherwise the steps below take the lock,
            // so clicks on every tile stop at this check until it is released. The cell is zeroed
            // before the refresh so that tiles this one covered can open.
            return;
        }
        //上锁
        XLGXMap.Ins.isCanClick = false;

        //地图数组中置0
        XLGXMap.Ins.mapArray[layer][x, y] = 0;

        //按钮交互赋值
        XLGXMap.Ins.UpdateItemInteract();

        //判断物体是否移动完成，如果移动完成则移动下一个
        //动画完成
        transform.DOMove(targetTrans.GetChild(XLGXMap.Ins.targetList.Count).position, 0.3f).OnComplete(() =>
        {
            // Runs when the 0.3 s tween ends; the slot it flew to was indexed by the number of
            // items in targetList at click time.
            XLGXMap.Ins.UpdateTarget(this.gameObject);
        });
    }

    /// <summary>
    /// 移动到目标区域
    /// </summary>
    /// <param name="index"></param>
    public void MoveToTarget(int index)
    {
        // A tile moved by the map can no longer be clicked; this tween is shorter, at 0.1 s.
        isCanClick = false;
        transform.DOMove(targetTrans.GetChild(index).position, 0.1f);
    }
}
