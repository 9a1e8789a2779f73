/*
 * Lazily created plain-class singleton that plays a one-shot clip at the world origin, at the
 * volume stored under the Sound_Sound setting. The sjjx_004 game uses it for effect sounds.
 */
using UnityEngine;

namespace sjjx_004
{
    public class AudiManager
    {
        private static AudiManager instance;
        public static AudiManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AudiManager();
                }
                return instance;
            }
        }

        public void PlayAudio(AudioClip ac)
        {
            AudioSource.PlayClipAtPoint(ac, Vector3.zero, float.Parse(Edata.GetData("Sound_Sound", "0")));
        }
    }

}
