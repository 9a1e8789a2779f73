using UnityEngine;

namespace sjcj_004
{
    /// <summary>
    /// Sound of a cleared row, at the saved effect volume.
    /// </summary>
    public class AudioManager_sjcj_004 : MonoBehaviour
    {
        public AudioClip lineClearClip;//消除音效

        public void PlayLineClear()
        {
            AudioSource.PlayClipAtPoint(lineClearClip, BVController.CurrentCamera.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
        }
    }
}
