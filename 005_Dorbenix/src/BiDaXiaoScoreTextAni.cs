/*
 * Plays the floating "+1" or "-1" popup after an answer.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class BiDaXiaoScoreTextAni : MonoBehaviour
{
    public float startPosY;

    /// <summary>
    /// Positive values get a leading plus. The text rises to startPosY+80 over 0.4 seconds, then
    /// drops 80 back to startPosY and hides itself, so the caller must reactivate it first.
    /// </summary>
    public void ShowAni(int score) {
        GetComponent<Text>().text = (score > 0 ? "+" : "") + score.ToString();
        transform.DOLocalMoveY(startPosY + 80, 0.4f).OnComplete(delegate {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 80, 0);
            gameObject.SetActive(false);
        });


    }

}
