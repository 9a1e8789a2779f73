/*
 * Shows a number as up to three digit images on child objects, choosing each child's sprite from
 * imageSprites by digit and resizing the GridLayoutGroup cells to match the digit count. A click
 * sends the stored number to ShuZiJieLongManager.Ins.OnClickIndex along with DoHide and Shake, so
 * the manager decides whether the tile shrinks away or shakes. ScelectInit starts a looping fade
 * highlight that DoNotClick stops and clears.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShuZiJieLongNum : MonoBehaviour
{
    public Sprite[] imageSprites;

    public int cellSize_1;
    public int cellSize_2;
    public int cellSize_3;

    int Num;    // 存储数字
    private Tweener colorTweener;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }


    public void Init()
    {
        for (int i = 0; i < this.transform.childCount; i++)
        {
            this.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 点中了
    /// </summary>
    public void ScelectInit()
    {
        // Starts fully transparent red so the DOFade below pulses the alpha between 0 and 1
        // forever, yoyoing every 0.5 seconds; the tween is kept so DoNotClick can kill it.
        GetComponent<Image>().color = new Color32(255, 0, 0, 0);

        colorTweener = GetComponent<Image>().DOFade(1f, 0.5f).SetLoops(-1, LoopType.Yoyo);
    }

    /// <summary>
    /// 没有点中了
    /// </summary>
    public void DoNotClick()
    {
        colorTweener.Kill(false);
        GetComponent<Image>().color = Color.white;
    }

    public void SetNum(int num)
    {
        Init();
        // Resets the scale because DoHide shrinks the tile to zero before deactivating it.
        transform.localScale = Vector3.one;
        this.Num = num;
        name = $"piece{num}";

        for (int i = 0; i < this.transform.childCount; i++)
        {
            this.transform.GetChild(i).gameObject.SetActive(false);
        }

        if (num >= 100)
        {
            for (int i = 0; i < this.transform.childCount; i++)
            {
                this.transform.GetChild(i).gameObject.SetActive(true);
            }

            // Digits come from division and modulo, so 237 shows sprites 2, 3 and 7; for 1000 or
            // more only the last three digits appear, e.g. 1234 shows 2, 3 and 4.
            this.transform.GetChild(0).GetComponent<Image>().sprite = imageSprites[num / 100 % 10];
            this.transform.GetChild(1).GetComponent<Image>().sprite = imageSprites[num / 10 % 10];
            this.transform.GetChild(2).GetComponent<Image>().sprite = imageSprites[num % 10];
            // cellSize_1 is used for three digits, cellSize_2 for two and cellSize_3 for one.
            GetComponent<GridLayoutGroup>().cellSize = Vector2.one * cellSize_1;
            return;
        }

        if (num >= 10)
        {
            for (int i = 0; i < 2; i++)
            {
                this.transform.GetChild(i).gameObject.SetActive(true);
            }

            this.transform.GetChild(0).GetComponent<Image>().sprite = imageSprites[num / 10 % 10];
            this.transform.GetChild(1).GetComponent<Image>().sprite = imageSprites[num % 10];
            GetComponent<GridLayoutGroup>().cellSize = Vector2.one * cellSize_2;
            return;
        }

        this.transform.GetChild(0).gameObject.SetActive(true);
        this.transform.GetChild(0).GetComponent<Image>().sprite = imageSprites[num % 10];
        GetComponent<GridLayoutGroup>().cellSize = Vector2.one * cellSize_3;
    }


    private void OnClick()
    {
        ShuZiJieLongManager.Ins.OnClickIndex(Num, DoHide , Shake);
    }

    /// <summary>
    /// 抖动
    /// </summary>
    public void Shake()
    {
        // Moves 10 units right over 0.1 s, then back left by 10 from wherever that move ended.
        transform.DOLocalMoveX(transform.localPosition.x + 10f, 0.1f).OnComplete(() =>
        {
            transform.DOLocalMoveX(transform.localPosition.x - 10f, 0.1f);
        });
    }

    public void DoHide()
    {
        transform.DOScale(Vector3.zero, 0.2f).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }

}
