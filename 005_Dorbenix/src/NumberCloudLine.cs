/*
 * Gives each cloud item the number at its index plus the row's shared answer.
 */
using UnityEngine;

public class NumberCloudLine : MonoBehaviour
{
    [SerializeField] private NumberCloudItem[] cloudItems;

    public void SetCloudNums(int[] nums, int answer)
    {
        for (int i = 0; i < cloudItems.Length; i++)
        {
            cloudItems[i].SetNum(nums[i], answer);
        }
    }
}
