/*
 * Keeps one row's numbers in the order given and builds a cube for each from a randomly chosen,
 * non-repeating one of five templates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NumberCubeLine : MonoBehaviour
{
    [SerializeField] private NumberCubeItem[] numberCubeItems;
    int[] _numbers;
    public void InitNumber(int[] numbers)
    {
        _numbers = numbers;
        // Template indices are drawn without repetition, so a row fits at most five numbers.
        // GetNumber and GetRandomNumber read the stored array, not the template order.
        List<int> indexs = new List<int>() { 0, 1, 2, 3,4 };
        for (int i = 0; i < numbers.Length; i++)
        {
            int index = UnityEngine.Random.Range(0,indexs.Count);
            GameObject item = Instantiate(numberCubeItems[indexs[index]].gameObject, transform);
            indexs.RemoveAt(index);
            item.transform.localScale = Vector3.one;
            item.GetComponent<NumberCubeItem>().SetNumber(numbers[i]);
            item.SetActive(true);
        }
    }

    public int GetNumber(int index)
    {
        return _numbers[index];
    }
    public int GetRandomNumber()
    {
        int index = UnityEngine.Random.Range(0, _numbers.Length);
        return _numbers[index];
    }
}
