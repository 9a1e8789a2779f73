/*
 * Builds the letter board for a word and checks the player's answer. SetWordRefreshUI stores the
 * word and, after a one-second pause, lays out one slot per letter all at once. It then reveals
 * the matching letter items one at a time, each animated from start to end. Items and slots are
 * pooled: they are hidden and reused between words, and new ones are created only when a word is
 * longer than any before it. CheckWord joins what the active slots hold and passes the result to
 * LevelManager.
 */
using System.Collections;
using System.Collections.Generic;
using JALLERO.Stero;
using UnityEngine;
using UnityEngine.UI; // 必须引入

namespace Dorbenix.ZhaoZiMu
{
    public class MainPanel : MonoBehaviour
    {
        private string currentWord;
        [SerializeField] private Text wordText;
        [SerializeField] private Transform LetterItemContent;
        [SerializeField] private Transform LetterSlotContent;
        [SerializeField] private Text timeText;
        [SerializeField] private Text levelText;
        [SerializeField] private Transform start;
        [SerializeField] private Transform end;
        [SerializeField] private ImageItem letterItemTemplete;
        [SerializeField] private ImageSlot letterSlotTemplete;

        private List<ImageItem> imageItems = new List<ImageItem>();
        private List<ImageSlot> letterSlots = new List<ImageSlot>();
        private List<ImageSlot> currentSlots = new List<ImageSlot>();
        private char[] letters;

        public void SetWordRefreshUI(string word)
        {
            letters = word.ToCharArray();
            currentWord = word;
            wordText.text = word;
            RefreshItemAndSlot();
        }

        public void RefreshTime(string time)
        {
            timeText.text = time;
        }

        public void RefreshLevel(string level)
        {
            // The coroutine runs on this panel, so it stops if this GameObject is disabled.
            StartCoroutine(LevelManager.Instance.PlayZiMuAudio(true));
        }

        private int score = 0;

        /// <summary>
        /// 添加得分
        /// </summary>
        public void AddScore()
        {
            score++;
            levelText.text = score.ToString();
            BVController.UI.SetScoreText(score.ToString());
        }

        /// <summary>
        /// 检查当前单词是否正确
        /// </summary>
        public void CheckWord()
        {
            Debug.Log($"1111111111");
            string current = string.Empty;
            for (int i = 0; i < currentSlots.Count; i++)
            {
                // Slots are read in letter order, and the joined string is compared with the word
                // ordinally and case-sensitively.
                current += currentSlots[i].SlotStoreLetter();
            }

            LevelManager.Instance.SetResultState(current.Equals(currentWord));
        }

        private void RefreshItemAndSlot()
        {
            StartCoroutine(RefreshItemAndSlotRoutine());
        }

        private IEnumerator RefreshItemAndSlotRoutine()
        {
            yield return new WaitForSeconds(1f);
            for (int i = 0; i < imageItems.Count; i++)
            {
                // Every item is put back under LetterItemContent and hidden, so each word starts
                // from the same parent.
                imageItems[i].transform.SetParent(LetterItemContent);
                imageItems[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < letterSlots.Count; i++)
            {
                letterSlots[i].gameObject.SetActive(false);
            }

            // Pools only grow: going from a 5-letter word to a 3-letter word creates nothing and
            // leaves items and slots 3 and 4 hidden, while a later 7-letter word adds two of each.
            if (letters.Length > imageItems.Count)
            {
                int needNum = letters.Length - imageItems.Count;
                for (int i = 0; i < needNum; i++)
                {
                    ImageItem item = Instantiate(letterItemTemplete, LetterItemContent);
                    item.gameObject.SetActive(false);
                    imageItems.Add(item);
                }
            }

            if (letters.Length > letterSlots.Count)
            {
                int needNum = letters.Length - letterSlots.Count;
                for (int i = 0; i < needNum; i++)
                {
                    ImageSlot victim = Instantiate(letterSlotTemplete, LetterSlotContent);
                    victim.gameObject.SetActive(false);
                    letterSlots.Add(victim);
                }
            }

            currentSlots.Clear();
            // Slots are filled and shown at once, and currentSlots keeps only this word's slots,
            // in order, for CheckWord.
            for (int i = 0; i < letters.Length; i++)
            {
                letterSlots[i].SetSlotLetter(letters[i].ToString());
                letterSlots[i].gameObject.SetActive(true);
                currentSlots.Add(letterSlots[i]);
            }

            for (int i = 0; i < letters.Length; i++)
            {
                // Items appear 0.4 s apart, so a 3-letter word is fully shown 1 + 3 × 0.4 = 2.2 s
                // after the call.
                yield return new WaitForSeconds(0.4f);
                imageItems[i].SetLetter(letters[i].ToString());
                imageItems[i].gameObject.SetActive(true);
                imageItems[i].SetDotween(start, end);
            }

            yield return new WaitForSeconds(1f);
        }
    }
}
