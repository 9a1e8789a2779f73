/*
 * Wires the three buttons of a floating window to callbacks supplied by the caller. The restart
 * and quit buttons hide the window before running their callbacks, while the rank button leaves it
 * open.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class Float_2048 : MonoBehaviour
{
    /// <summary>
    /// Holds the rank, restart and quit callbacks in that constructor order; any of them may be
    /// null and is then skipped.
    /// </summary>
    public class FloatEvent
    {
        public Action rankEvt;
        public Action restart;
        public Action quitEvt;
        public FloatEvent(Action a, Action b, Action c)
        {
            rankEvt = a;
            restart = b;
            quitEvt = c;
        }
    }

    Button rankBtn, restartBtn, quitBtn;

    private void Start()
    {
        if (rankBtn == null) FindChild();
    }
    void FindChild()
    {
        rankBtn = transform.Find("Back/BtnList/RankBtn").GetComponent<Button>();
        restartBtn = transform.Find("Back/BtnList/RestartBtn").GetComponent<Button>();
        quitBtn = transform.Find("Back/BtnList/QuitBtn").GetComponent<Button>();
    }

    public void SetClickEvent(FloatEvent actions)
    {
        // Looks the buttons up here too, because this may be called before Start runs; listeners
        // are added, not replaced.
        if (rankBtn == null) FindChild();
        rankBtn.onClick.AddListener(() =>
        {
            if (actions.rankEvt != null)
            {
                actions.rankEvt();
            }
        });
        restartBtn.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
            if (actions.restart != null)
            {
                actions.restart();
            }
        });
        quitBtn.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
            if (actions.quitEvt != null)
            {
                actions.quitEvt();
            }
        });
    }

}
