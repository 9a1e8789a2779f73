/*
 * Lays out a board of UI items under uiParent. Every corrects prefab is cloned once, then
 * distractors drawn at random from enemy, never one of the corrects, fill up to spawnCount. Each
 * clone keeps its prefab's name and gets a random anchored position with x in −850..850 and y in
 * −320..320. A position is accepted only when CheckOverlap finds no active item within 100 units
 * on both axes, and each item gets up to 100 tries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace KuaiSuPiPei
{
    public class Randoms : MonoBehaviour
    {
        public GameObject uiParent;
        /// <param name="enemy">必须是长宽都为100</param>
        public void RandomInstantiateEnemy0(GameObject[] enemy, GameObject[] corrects, int spawnCount)
        {
            int maxAttempts = 100;
            List<GameObject> availableEnemies = new List<GameObject>(enemy);

            // 随机生成指定数量的 correct
            foreach (GameObject correct in corrects)
            {
                bool placed = false;
                // After 100 rejected positions the item is skipped, so a crowded board can hold
                // fewer than spawnCount items, and a target can be among those skipped.
                for (int i = 0; i < maxAttempts && !placed; i++)
                {
                    float randomItemX = UnityEngine.Random.Range(-850f, 850f);
                    float randomItemY = UnityEngine.Random.Range(-320f, 320f);

                    // 检查生成的UI元素是否接近现有UI元素
                    if (!CheckOverlap(randomItemX, randomItemY))
                    {
                        GameObject itemUIObj = Instantiate(correct, uiParent.transform);
                        itemUIObj.name = correct.name;

                        Vector2 pos = new Vector2(randomItemX, randomItemY);

                        RectTransform itemRectTransform = itemUIObj.GetComponent<RectTransform>();
                        itemRectTransform.anchoredPosition = pos;
                        placed = true;
                    }
                }

            }
            // 随机生成剩余数量的 enemy 
            int remainingSpawnCount = spawnCount - corrects.Length;
            // With spawnCount 12 and 2 corrects this places 10 distractors; a spawnCount at or
            // below corrects.Length places none.
            for (int i = 0; i < remainingSpawnCount; i++)
            {
                bool placed = false;
                for (int j = 0; !placed && j < maxAttempts; j++)
                {
                    float randomItemX = UnityEngine.Random.Range(-850f, 850f);
                    float randomItemY = UnityEngine.Random.Range(-320f, 320f);

                    // 检查生成的UI元素是否接近现有UI元素
                    if (!CheckOverlap(randomItemX, randomItemY))
                    {
                        // 随机选择 enemy，直到选中一个不是正确选项的
                        GameObject selectedEnemy;
                        // Compares object references against corrects, so enemy needs at least one
                        // entry not in corrects for this loop to finish.
                        do
                        {
                            int randomIndex = UnityEngine.Random.Range(0, availableEnemies.Count);
                            selectedEnemy = availableEnemies[randomIndex];
                        } while (Array.Exists(corrects, element => element == selectedEnemy));

                        GameObject itemUIObj = Instantiate(selectedEnemy, uiParent.transform);
                        itemUIObj.name = selectedEnemy.name;
                        Vector2 pos = new Vector2(randomItemX, randomItemY);

                        RectTransform itemRectTransform = itemUIObj.GetComponent<RectTransform>();
                        itemRectTransform.anchoredPosition = pos;
                        placed = true;
                    }
                }

            }
        }


        /// <summary>
        /// Box test sized for 100×100 items: a candidate at (90, −50) overlaps an item at (0, 0),
        /// while one at (120, 0) does not. Only active descendants are returned, so hidden items
        /// free their space.
        /// </summary>
        bool CheckOverlap(float x, float y)
        {

            RectTransform[] rectTransforms = uiParent.GetComponentsInChildren<RectTransform>();
            foreach (var item in rectTransforms)
            {
                if (item != uiParent.transform && Mathf.Abs(item.anchoredPosition.x - x) < 100 && Mathf.Abs(item.anchoredPosition.y - y) < 100)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
