/*
 * Instantiates the assigned game prefab once at start and parents it under this object.
 */
using UnityEngine;

public class NewRePlayergame_qinwga : MonoBehaviour
{
    public GameObject game;
    void Start()
    {
        GameObject go = Instantiate(game);
        go.transform.SetParent(transform);
    }
}
