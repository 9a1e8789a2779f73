/*
 * Button handlers that start a round. Each cancels this component's spawn timer and round timer,
 * resets Main, spawns a fish every 1.2 seconds after a 0.5-second delay, and schedules GameOver
 * 180 seconds later. BtnNext also raises the level and updates the goal text.
 */
using EyeYogaV2.Engine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace sjjx_009
{
    public class Btn : MonoBehaviour
    {
      public FishgordTrigger fishgordTrigger;
      public void OnClickBtnStart()
        {
            // Clearing first keeps repeated presses from stacking spawn loops and pending GameOver
            // timers.
            CancelInvoke();
            StopAllCoroutines();
            Main.ins.StartGame(true);
            FishgordTrigger.ins.score = 0;
            BVController.UI.SetScoreText(FishgordTrigger.ins.score.ToString());

            // Invoked by name, so the string must match the BornFish method.
            InvokeRepeating("BornFish", 0.5f, 1.2f);

            StartCoroutine(IECancelInvoke(180));
        }

        public void BtnReset() {
            // Reloads the first scene in the build list.
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        }

        void BornFish() {
            Main.ins.bornPrefab.BornFish();
        }

        IEnumerator IECancelInvoke(float f) {
            yield return new WaitForSeconds(f);
            Main.ins.GameOver();
        }


        public void BtnNext()
        {
            CancelInvoke();
            
            StopAllCoroutines();
            Main.ins.StartGame(true);
            InvokeRepeating("BornFish", 0.5f, 1.2f);

            StartCoroutine(IECancelInvoke(180));
            Main.ins.answer.Level++;
            // Level++ runs first so sum already includes the new level's increase; with score 3
            // and sum 4 the goal reads "7".
            fishgordTrigger.GoalText.text= (fishgordTrigger.score+Main.ins.answer.sum).ToString();
        }
    }
}
