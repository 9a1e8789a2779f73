using UnityEngine;
using FENLETRA.YHB_Mono;

/// <summary>
/// 扫雷的一个格子：随机埋雷，左键翻开（已翻开的数字格按旗子数翻开周边），右键插旗或拔旗
/// </summary>
public class Saolei_Element : MonoBehaviour
{
    //埋雷的概率
    public float bombRate = 0.15f;

    public bool isBomb;
    public SpriteRenderer ThisSpriteRenderer;

    //未翻开的图片（名字为 def）
    private Sprite defSprite;
    private int x;
    private int y;

    void Awake()
    {
        ThisSpriteRenderer = GetComponent<SpriteRenderer>();
        defSprite = ThisSpriteRenderer.sprite;
    }

    void Start()
    {
        // The grid manager places cell (i, j) at local position (i, j).
        x = Mathf.RoundToInt(transform.localPosition.x);
        y = Mathf.RoundToInt(transform.localPosition.y);
        // Each cell rolls on its own, so the bomb count varies per game. With 0.15, about 15 of
        // 100 cells are bombs on average.
        isBomb = Random.value < bombRate;
        // The local position must lie inside columnCount × rowCount, or this store goes out of
        // range.
        SingletonBase<Saolei_GameManager>.Instance.elementArray[x, y] = this;
    }

    void OnMouseOver()
    {
        if (Input.GetMouseButtonDown(0))
        {
            OnLeftClick();
        }
        else if (Input.GetMouseButtonDown(1))
        {
            OnRightClick();
        }
    }

    /// <summary>
    /// 左键：翻开格子
    /// </summary>
    public void OnLeftClick()
    {
        Saolei_GameManager manager = SingletonBase<Saolei_GameManager>.Instance;
        // Cell state is read from sprite names, so the unopened sprite must be named "def" and the
        // flag "红旗".
        if (manager.isGameOver || ThisSpriteRenderer.sprite.name.Equals("红旗"))
        {
            return;
        }
        manager.gameControl.audio.PlayOneShot(manager.gameControl.click);

        // Any sprite other than "def" counts as an opened cell.
        if (!ThisSpriteRenderer.sprite.name.Equals("def"))
        {
            //已翻开的数字格
            manager.IsOpenElement(x, y);
            return;
        }

        if (isBomb)
        {
            manager.ShowAllBomb();
            manager.GameOver(false);
            return;
        }

        // A fresh visited array is used for each flood, sized to the whole grid.
        manager.FloodCover(x, y, new bool[Saolei_GameManager.columnCount, Saolei_GameManager.rowCount]);
        if (manager.IsGameWin())
        {
            manager.GameOver(true);
        }
    }

    /// <summary>
    /// 右键：未翻开的格子插上红旗，红旗拔掉
    /// </summary>
    public void OnRightClick()
    {
        Saolei_GameManager manager = SingletonBase<Saolei_GameManager>.Instance;
        if (manager.isGameOver)
        {
            return;
        }
        if (ThisSpriteRenderer.sprite.name.Equals("def"))
        {
            // This sprite must be named "红旗"; otherwise the flag can never be removed and left
            // clicks are not blocked.
            ThisSpriteRenderer.sprite = manager.gridSprites[9];
        }
        else if (ThisSpriteRenderer.sprite.name.Equals("红旗"))
        {
            // defSprite is taken in Awake, before any sprite change.
            ThisSpriteRenderer.sprite = defSprite;
        }
    }
}
