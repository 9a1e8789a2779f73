/*
 * A clickable item: it shows a sprite tagged with an index, can hide it and take one click, then
 * compares its index with the target from SetClickContent, plays a right or wrong badge animation
 * and reports the match to the callback given in SetImage.
 */
using DG.Tweening;
using JALLERO.Stero;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CharacterItem : MonoBehaviour
{
    [SerializeField] public Image contentImage;
    [SerializeField] private Image resultImage;
    [SerializeField] private Sprite[] resultSprites;
    /// <summary>
    /// Cleared on the first accepted click, so later clicks do nothing until SetClickStatus(true)
    /// is called again.
    /// </summary>
    public bool canClick = false;

    private Action<bool> _clickCallBack;
    private int _clickIndex;
    public int _imageIndex;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnBtnClick);
    }

    public void SetClickContent(int clickIndex)
    {
        _clickIndex = clickIndex;
    }

    public void OnBtnClick()
    {
        if (canClick)
        {
            canClick = false;
            Debug.Log(_imageIndex + "    " + _clickIndex);
            SetResult(_imageIndex == _clickIndex);
            _clickCallBack?.Invoke(_imageIndex == _clickIndex);
        }
    }

    public void SetImage(Sprite sprite, int index, Action<bool> clickCallBack)
    {
        _clickCallBack = clickCallBack;
        // A null sprite hides the content image, but the index and callback are still stored.
        contentImage.gameObject.SetActive(sprite != null);
        _imageIndex = index;
        if (sprite != null)
        {
            contentImage.sprite = sprite;
            contentImage.SetNativeSize();
        }
    }

    public void SetClickStatus(bool canClick)
    {
        this.canClick = canClick;
        contentImage.gameObject.SetActive(false);
    }

    public void SetResult(bool result)
    {
        // Index 0 is the match sprite and 1 the mismatch sprite, so resultSprites needs at least
        // two entries.
        resultImage.sprite = resultSprites[result ? 0 : 1];
        resultImage.SetNativeSize();
        resultImage.gameObject.SetActive(true);
        resultImage.transform.localScale = Vector3.one * 0.6f;
        // Join starts the 0.3 s fade at time 0 and Append starts the scale to 1 after it. The 0.5
        // s interval then hides the badge, about 1.3 s in all.
        Sequence sequence = DOTween.Sequence();
        sequence.Join(contentImage.DOFade(1, 0.3f));
        sequence.Append(resultImage.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack));
        sequence.AppendInterval(0.5f);
        sequence.AppendCallback(() =>
        {
            resultImage.gameObject.SetActive(false);
        });
        contentImage.gameObject.SetActive(true);
        resultImage.GetComponent<SteroUI>().UpdateSprite();
    }
}
