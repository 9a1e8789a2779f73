/*
 * Sends this button's click to the quiz controller, passing the index the controller assigned
 * through SetIndex.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Kanshijian_TimeBtnClick : MonoBehaviour {
    
    public int curIndex;

    public void SetIndex(int index)
    {
        curIndex = index;
    }

    public int GetIndex()
    {
        return curIndex;
    }

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            Kanshijian_Control.ins.ChooseAnswer(curIndex);
        });
    }
}
