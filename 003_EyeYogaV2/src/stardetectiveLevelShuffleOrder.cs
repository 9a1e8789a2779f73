/*
 * Records each child's anchoredPosition3D once in Awake and, on every enable, hands the children
 * those same positions in random order by drawing without replacement, so the slots stay fixed
 * while which child sits in each changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class stardetectiveLevelShuffleOrder : MonoBehaviour
{
    List<Vector3> positions = new List<Vector3>();

    void Awake()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            positions.Add(transform.GetChild(i).GetComponent<RectTransform>().anchoredPosition3D);
        }
    }

    void OnEnable()
    {
        ShufflePos();
    }

    void ShufflePos()
    {
        List<Vector3> freePositions = new List<Vector3>(positions);
        for (int i = 0; i < transform.childCount; i++)
        {
            int index = Random.Range(0, freePositions.Count);
            transform.GetChild(i).GetComponent<RectTransform>().anchoredPosition3D = freePositions[index];
            freePositions.RemoveAt(index);
        }
    }
}
