using System.Collections;
using UnityEngine;

namespace QieShuiGuo
{
    public class SplatterFade : MonoBehaviour
    {
        //a child object with a quad and a splatter that fades
        public Renderer splatterQuadRenderer;

        public float timeBeforeFadeStarts;

        // Use this for initialization
        void Start()
        {


            //get our renderer
            splatterQuadRenderer = GetComponentInChildren<Renderer>();


            //destroy the splatter 2 seconds after the fade starts
            Destroy(gameObject, timeBeforeFadeStarts+2);

            // Fades alpha to zero over one second after the delay. The object is destroyed two
            // seconds after the delay, so the fade finishes first.
            StartCoroutine(Fade(timeBeforeFadeStarts, 0.0f, 1f));
        }

        /// <summary>
        /// aValue is the target alpha and aTime the fade length in seconds. Reading material gives
        /// this renderer its own material copy.
        /// </summary>
        IEnumerator Fade(float initFadeDelay, float aValue, float aTime)
        {
            //wait before fading out

            yield return new WaitForSeconds(initFadeDelay);


            //get the current color of the splatter
            Color tempColor = splatterQuadRenderer.material.color;

            //remember the start alpha of the splatter
            float alpha = tempColor.a;

            // With aTime 1, t reaches 1 after about one second of frames.
            float t = 0.0f;

            //while lerping is not finished
            while (t < 1)
            {
                //change its actual color
                tempColor.a = Mathf.Lerp(alpha, aValue, t);

                //set the color back
                splatterQuadRenderer.material.color = tempColor;

                //wait for end of loop
                yield return null;

                //increment timer
                t += Time.deltaTime / aTime;
            }
        }
    }
}
