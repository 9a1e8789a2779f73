/*
 * Fills this object with 30 × 20 copies of the gridPrefab held by Saolei_GameManager, one per unit
 * step in x and y from this position, each parented here.
 */
using UnityEngine;
using FENLETRA.YHB_Mono;

public class Saolei_GridManager : MonoBehaviour {

    void Start()
    {
        //生成背景的小格子
        for (int i = 0; i < Saolei_GameManager.columnCount; i++)
        {
            for (int j = 0; j < Saolei_GameManager.rowCount; j++)
            {
                // gridPrefab is loaded in Saolei_GameManager.Start, so that load must have
                // happened before this loop runs.
                GameObject curObj = GameObject.Instantiate(SingletonBase<Saolei_GameManager>.Instance.gridPrefab,
                    transform.position + new Vector3(i, j, 0),
                    Quaternion.identity);
                curObj.transform.parent = transform;
            }
        }
    }
}
