/*
 * Shakes the object it is on by adding a random offset to its position every frame for
 * shakeDuration seconds, then snaps it back to the position stored in Start. StartShake stops
 * every coroutine on this component before starting a new shake, so repeated calls restart the
 * effect instead of stacking it.
 */
using System.Collections;
using UnityEngine;

namespace QieShuiGuo
{
    public class SimpleCameraShake : MonoBehaviour
    {

        Transform shakeCam;

        public float shakeDuration = 0.5f;

        public float shakeMagnitude = 0.1f;

        Vector3 startPos = new Vector3(0,0,0);

        void Start()
        {                        
            shakeCam = GetComponent<Transform>();
            // Stored once, so every shake returns here, even if the object was moved after Start.
            startPos = shakeCam.position;
        }


        public void StartShake()
        {
            StopAllCoroutines();
            StartCoroutine("Shake");
        }

        IEnumerator Shake()
        {

            float elapsedTime = 0f;

            while (elapsedTime < shakeDuration)
            {
                elapsedTime += Time.deltaTime;

                float percentComplete = elapsedTime / shakeDuration;
                // damper stays 1 for the first 75% of the duration, then falls in a straight line
                // to 0; for example, at 87.5% it is 1 - (3.5 - 3) = 0.5.
                float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

              
                float x = Random.value * 2.0f - 1.0f;
                float y = Random.value * 2.0f - 1.0f;
                x *= shakeMagnitude * damper;
                y *= shakeMagnitude * damper;

                // Each offset is added to the current position rather than to startPos, so the
                // object drifts until the final reset.
                shakeCam.position = new Vector3(shakeCam.position.x + x, shakeCam.position.y + y, shakeCam.position.z);

                yield return null;
            }

            shakeCam.position = startPos;
        }

    }
}
