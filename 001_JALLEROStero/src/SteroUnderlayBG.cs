/*
 * Cycles the material on this GameObject's Image through SteroController.materialsBG. Start
 * assigns BandSprite. OnEnable restarts at material 0 with a random _Type and the current
 * bandWidth. Update moves to the next material every bandTime seconds, wrapping at the end of the
 * list, and sets the same properties before assigning it.
 */
using StereoSDK;
using UnityEngine;
using UnityEngine.UI;

namespace JALLERO.Stero
{
    internal class SteroUnderlayBG : MonoBehaviour
    {
        private int mat_index;

        private float time_curr;

        private void Awake()
        {
        }

        void Start()
        {
            GetComponent<Image>().sprite = SteroController.BandSprite;
        }

        private void OnEnable()
        {
            time_curr = 0;
            mat_index = 0;
            var type = Random.Range(0, 2);
            var color = Random.Range(0, 2);
            SteroController.materialsBG[mat_index].SetFloat("_Type", type);
            SteroController.materialsBG[mat_index].SetFloat("_E", SteroController.bandWidth);
            GetComponent<Image>().material = SteroController.materialsBG[mat_index];
        }

        void Update()
        {
            time_curr += Time.deltaTime;
            if (time_curr >= SteroController.bandTime)
            {
                time_curr = 0;
                // With three materials the index runs 0, 1, 2, 0; the reset to zero above drops
                // any time beyond bandTime.
                if (mat_index == SteroController.materialsBG.Count - 1)
                {
                    mat_index = 0;
                }
                else
                {
                    mat_index++;
                }

                var type = Random.Range(0, 2);
                SteroController.materialsBG[mat_index].SetFloat("_Type", type);
                SteroController.materialsBG[mat_index].SetFloat("_E", SteroController.bandWidth);
                GetComponent<Image>().material = SteroController.materialsBG[mat_index];
            }
        }
    }
}
