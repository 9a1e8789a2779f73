/*
 * Shows one cloud's number as a row of digit sprites and records whether that number is the row's
 * answer, which the avatar reads through GetAnswer. SetNum picks a random cloud sprite and one
 * random colour shared by all digits, then lays out the digit children 0.4 apart, centred on the
 * cloud. HideAni disables the edge collider, then shrinks and destroys the cloud.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class NumberCloudItem : MonoBehaviour
{
    [SerializeField] private Sprite[] numSprites;
    [SerializeField] private Sprite[] cloudSprites;

    public bool right;
    /// <summary>
    /// Set false by the avatar after its first correct landing, so the cloud scores only once.
    /// </summary>
    public bool enble = true;
    List<Color> colorList = new List<Color>() {Color.black, Color.green, Color.blue, Color.red, Color.magenta,Color.cyan};

    public void SetNum(int num, int answer)
    {
        GetComponent<SpriteRenderer>().sprite = cloudSprites[UnityEngine.Random.Range(0, cloudSprites.Length)];
        Color _color = colorList[UnityEngine.Random.Range(0,colorList.Count)];
        right = num == answer;
        // Each decimal digit indexes numSprites by value, so num must be non-negative and
        // numSprites must be ordered 0 to 9.
        char[] chars = num.ToString().ToCharArray();
        for (int i = 0; i < chars.Length; i++)
        {
            GameObject go = new GameObject();
            go.transform.SetParent(transform);
            var _num = int.Parse(chars[i].ToString());
            go.AddComponent<SpriteRenderer>().sprite = numSprites[_num];
            go.GetComponent<SpriteRenderer>().sortingOrder = 2;
            go.GetComponent<SpriteRenderer>().color = _color;
        }

        // Layout is chosen by childCount, so the cloud must have no other children. For 12, the
        // two digits sit at -0.2 and 0.2; five or more digits are not repositioned.
        switch (transform.childCount)
        {
            case 1:
                transform.GetChild(0).localPosition = Vector3.zero;
                break;
            case 2:
                transform.GetChild(0).localPosition = new Vector3(-0.2f, 0, 0);
                transform.GetChild(1).localPosition = new Vector3(0.2f, 0, 0);
                break;
            case 3:
                transform.GetChild(0).localPosition = new Vector3(-0.4f, 0, 0);
                transform.GetChild(1).localPosition = new Vector3(0, 0, 0);
                transform.GetChild(2).localPosition = new Vector3(0.4f, 0, 0);
                break;
            case 4:
                transform.GetChild(0).localPosition = new Vector3(-0.6f, 0, 0);
                transform.GetChild(1).localPosition = new Vector3(-0.2f, 0, 0);
                transform.GetChild(2).localPosition = new Vector3(0.2f, 0, 0);
                transform.GetChild(3).localPosition = new Vector3(0.6f, 0, 0);
                break;
        }
    }

    public void HideAni()
    {
        // Disabling the collider first lets the avatar fall through during the 1 s shrink.
        transform.GetComponent<EdgeCollider2D>().enabled = false;
        transform.DOScale(0, 1).SetEase(Ease.OutExpo).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }

    public bool GetAnswer()
    {
        return right;
    }
}
