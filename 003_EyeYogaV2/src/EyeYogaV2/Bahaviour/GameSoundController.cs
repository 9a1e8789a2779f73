/*
 * Keeps the volume of every AudioSource under this object in step with stored settings whenever
 * the UI's stopBgSoundAction fires. It subscribes in Awake and unsubscribes in OnDestroy.
 */
using UnityEngine;

namespace EyeYogaV2.Bahaviour
{
    public class GameSoundController : MonoBehaviour
    {
        private void Awake()
        {
            BVController.UI.stopBgSoundAction += OnSoundChange;
        }
        private void OnSoundChange(bool isOpen)
        {
            Edata._VolBGM = -1;
            AudioSource[] arrayAudioSourceChild = this.transform.GetComponentsInChildren<AudioSource>();
            foreach (AudioSource childAS in arrayAudioSourceChild)
            {
                // Looping sources take the Sound_BG setting and all others take Sound_Sound, with
                // "0" as the default passed to GetData. float.Parse throws on non-numeric text.
                if (childAS.loop)
                {
                    childAS.volume = float.Parse(Edata.GetData("Sound_BG", "0"));
                }
                else
                {
                    childAS.volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
                }
            }
        }
        private void OnDestroy()
        {
            BVController.UI.stopBgSoundAction -= OnSoundChange;
        }
    }
}
