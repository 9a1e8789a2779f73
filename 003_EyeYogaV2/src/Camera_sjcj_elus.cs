using UnityEngine;

public class Camera_sjcj_elus : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {

    }
}
