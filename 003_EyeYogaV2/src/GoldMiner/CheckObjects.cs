/*
 * When the hook's trigger touches an object, the object is reparented under the hook and
 * GameManage, two levels up, switches to retracting and plays its sound. The colliders are then
 * disabled so nothing else is caught on the way back.
 */
using UnityEngine.UI;
using UnityEngine;

namespace GoldMiner
{
    public class CheckObjects : MonoBehaviour
    {
        public void OnTriggerEnter2D(Collider2D other)
        {
            Debug.Log("OnTriggerEnter2D .. " + other.gameObject.tag);

            other.transform.parent = transform;
            other.transform.localPosition = new Vector3(0, -0.5f, other.transform.position.z);
            transform.parent.parent.GetComponent<GameManage>().GetState = State.Shorten;
            transform.parent.parent.GetComponent<GameManage>().PlayAudioClip();
            for (int i = 0; i < transform.childCount; ++i)
                transform.GetChild(i).GetComponent<Collider2D>().enabled = false;
            transform.GetComponent<Collider2D>().enabled = false;
        }
    }
}
