/*
 * Number button for the ordering game. It shows its value as digit images on a background chosen
 * by sort direction. On click, it hands its value to BianBieLiManager along with two callbacks:
 * DoDestroy for a correct tap and Shake for a wrong one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class BianBieLiNum : MonoBehaviour
{
    public Sprite[] btnBgSprites;

    public Sprite[] imageSprites;

    private int Num;

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }


    /// <summary>
    /// i is the order key from the manager (0 ascending, 1 descending) and indexes btnBgSprites.
    /// Values of 10 or more use both child digits in 86-pixel cells; smaller values use only child
    /// 0 in 100-pixel cells.
    /// </summary>
    public void SetNum(int i,int num)
    {

        Num = num;
        name = "piece" + num.ToString();

        GetComponent<Image>().sprite = btnBgSprites[i];
        if (num >= 10)
        {
            transform.GetChild(0).GetComponent<Image>().sprite = imageSprites[num / 10 % 10];
            transform.GetChild(1).GetComponent<Image>().sprite = imageSprites[num % 10];

            GetComponent<GridLayoutGroup>().cellSize = new Vector2(86f, 86f);
        }
        else
        {
            transform.GetChild(0).GetComponent<Image>().sprite = imageSprites[num % 10];

            GetComponent<GridLayoutGroup>().cellSize = new Vector2(100f, 100f);
        }

        transform.GetChild(1).gameObject.SetActive(num >= 10);
    }

    void OnClick() {

        BianBieLiManager.Ins.OnClickIndex(Num, DoDestroy, Shake);
    }

    /// <summary>
    /// Moves 10 units right over 0.1 seconds, then 10 units back from wherever it ended.
    /// </summary>
    public void Shake()
    {
        transform.DOLocalMoveX(transform.localPosition.x + 10, 0.1f).OnComplete(delegate {

        transform.DOLocalMoveX(transform.localPosition.x - 10, 0.1f);

        });
    }

    /// <summary>
    /// Shrinks to zero over 0.2 seconds before destroying the object, so the removal is visible.
    /// </summary>
    public void DoDestroy()
    {
        transform.DOScale(Vector3.zero, 0.2f).OnComplete(delegate {

            Destroy(gameObject);

        });
    }


}
