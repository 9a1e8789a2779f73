/*
 * Plays a clip once at this object's position, using the Sound_Sound setting as volume.
 */
using UnityEngine;
namespace sjjx_001
{
    public class AudioController_sjjx_001 : MonoBehaviour
    {
        public void colClip(AudioClip ad)
        {
            AudioSource.PlayClipAtPoint(ad, this.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
        }
    }
}
