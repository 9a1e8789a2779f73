/*
 * Drives the rules panel: Start applies the stored background volume to the main camera's
 * AudioSource and starts the session timer, and the two buttons show or hide the panel while
 * pausing or resuming game time.
 */
using EyeYogaV2.Engine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PinyinEggs
{
    public class BtnGuize_sjcj_002 : MonoBehaviour
    {
        public GameObject gobg;
        public void Start()
        {
            Camera.main.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));
            BVController.StartTime();
        }

        public static IEnumerator Timer333()
        {
            // This wait uses scaled time, so it does not finish while timeScale is 0.
            yield return new WaitForSeconds(0.2f);
            RotateBattery.UI_PRESSING = false;
            Debug.Log("RotateBattery.UI_PRESSING FALSE");

        }
        public void BtnCloseGuize()
        {
            gobg.SetActive(false);
            Time.timeScale = 1;
        }
        public void BtnGuize1()
        {

            gobg.SetActive(true);
            Time.timeScale = 0;
        }
    }
}
