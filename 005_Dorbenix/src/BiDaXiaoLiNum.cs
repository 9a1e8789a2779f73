/*
 * Shows a number as one or two digit images under a GridLayoutGroup, using imageSprites indexed by
 * digit value.
 */
using UnityEngine;
using UnityEngine.UI;

public class BiDaXiaoLiNum : MonoBehaviour
{
    public Sprite[] imageSprites;

    private int Num;


    /// <summary>
    /// Only the tens and units are drawn. At 10 or more, child 0 gets the tens digit and child 1
    /// the units (47 gives sprites 4 and 7 in 86-pixel cells). Below 10, only child 0 shows, in
    /// 100-pixel cells.
    /// </summary>
    public void SetNum(int num)
    {

        Num = num;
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

}
