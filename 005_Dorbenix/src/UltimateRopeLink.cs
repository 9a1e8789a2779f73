/*
 * Holds one public flag, ExtensibleKinematic, for a rope link.
 */
using UnityEngine;

public class UltimateRopeLink : MonoBehaviour {
    public bool ExtensibleKinematic = default;
}
