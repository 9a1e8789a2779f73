/*
 * Collects objects with integer sort keys and returns them as an array ordered by key.
 */
using System.Collections.Generic;

namespace PushBox.Data
{
    public class SortTool<T>
    {
        struct SortItemVO<T1>
        {
            public readonly int sortId;
            public readonly T1 obj;

            public SortItemVO(int id, T1 obj)
            {
                sortId = id;
                this.obj = obj;
            }
        }

        /// <summary>
        /// Items accumulate across calls, and Sort never clears the list, so each call orders
        /// everything added so far.
        /// </summary>
        List<SortItemVO<T>> _itemList = new List<SortItemVO<T>>();

        public void AddItem(int sortId, T obj)
        {
            SortItemVO<T> item = new SortItemVO<T>(sortId, obj);
            _itemList.Add(item);
        }

        public T[] Sort(bool isDesc = false)
        {
            SortItemVO<T>[] items = _itemList.ToArray();
            // Bubble sort swaps only when the left key is strictly greater, so equal keys keep
            // insertion order; an empty or single-item list skips the loop.
            for (int i = 0; i < items.Length - 1; i++)
            {
                for (int j = 0; j < items.Length - 1 - i; j++)
                {
                    if (items[j].sortId > items[j + 1].sortId)
                    {
                        SortItemVO<T> temp = items[j + 1];
                        items[j + 1] = items[j];
                        items[j] = temp;
                    }
                }
            }
            T[] t = new T[items.Length];
            for (int i = 0; i < t.Length; i++)
            {
                // Descending output fills the result from the end, reversing the ascending order:
                // items (3,a),(1,b),(3,c) give b,a,c ascending and c,a,b descending.
                if (isDesc)
                {
                    t[t.Length - i - 1] = items[i].obj;
                }
                else
                {
                    t[i] = items[i].obj;
                }
            }

            return t;
        }

        int Compare(SortItemVO<T> a, SortItemVO<T> b)
        {
            if (a.sortId > b.sortId)
            {
                return 1;
            }
            return -1;
        }
    }
}
