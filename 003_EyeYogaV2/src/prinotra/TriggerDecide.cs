/*
 * Flags in ktdw whether a collider is overlapping this trigger.
 */
using EyeYogaV2.Engine;
using System.Security.Cryptography;
using UnityEngine;

namespace prinotra
{
    public class TriggerDecide : MonoBehaviour
    {
        private void OnTriggerStay(Collider collider)
        {
            ktdw.Instance.isTrigger = true;
            Debug.Log("OnTriggerStay ...");
        }
        private void OnTriggerExit(Collider other)
        {
            // Any exit clears the flag until the next stay call sets it again.
            ktdw.Instance.isTrigger = false;
            Debug.Log("OnTriggerExit !!!");
        }
    }
}
