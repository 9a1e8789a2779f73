/*
 * Moves an animal back and forth along x between two fixed world positions at ktdw's shared speed.
 * All its children are set to the left stereo side, and one of them is shown at random.
 */
using EyeYogaV2.Engine;
using System.Collections.Generic;
using UnityEngine;

namespace prinotra
{
    public class AinmalControlelr : MonoBehaviour
    {
        private Transform t;

        private float xMin = -960f;

        private float xMax = -954f;

        private float num = 1f;

        private List<float> _min = new List<float>() { 0.652f, 0.435f, 0.628f, 0.556f, 0.646f, 0.796f };

        private List<float> _border = new List<float>() { 0.00451f, 0.00379f, 0.00379f, 0.00524f, 0.00618f, 0.0066f };

        private void Awake()
        {
            foreach (Transform item in this.transform)
            {
                item.GetComponent<JALLERO.Stero.Stero2D>().steroSide = JALLERO.Stero.SteroSide.L;
            }
        }

        private void Start()
        {
            // Integer Random.Range excludes 6, so one of children 0 to 5 is shown.
            t = this.gameObject.transform.GetChild(Random.Range(0, 6));
            t.gameObject.SetActive(true);
        }

        private void Update()
        {
            // Crossing either bound flips num, so the object turns around within one frame of
            // passing -960 or -954.
            if (transform.position.x <= xMin)
            {
                num = 1;
            }
            if (transform.position.x >= xMax)
            {
                num = -1;
            }

            transform.Translate(new Vector3(num, 0, 0) * Time.deltaTime*ktdw.Instance.speed);
        }
    }
}
