/*
 * Shows one of the first six children, picked at random, when the scene starts.
 */
using EyeYogaV2.Engine;
using UnityEngine;

namespace prinotra

{
    public class AnimalChose : MonoBehaviour
    {
        private void Start()
        {
            this.gameObject.transform.GetChild(Random.Range(0, 6)).gameObject.SetActive(true);
        }
    }
}
