/*
 * Moves a bullet straight along its own up axis at 1000 units per second and destroys it after
 * timer seconds, 3 by default.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PinyinEggs {
    public class Bullet : MonoBehaviour
    {
        
        public float timer = 3f;
        private void Start()
        {
            StartCoroutine(wait());
        }

        void Update()
        {
            transform.Translate(Vector3.up * bulltSpeed * Time.deltaTime, Space.Self);
        }
        
        //计时器
        IEnumerator wait()
        {
            // The delay is read when Start runs, so later changes to timer have no effect.
            yield return new WaitForSeconds(timer);
            Destroy(gameObject);
        }

        private float bulltSpeed = 1000;
    }
}
