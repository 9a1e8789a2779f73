using UnityEngine;
using UnityEngine.UI;

public class AlpahThreshold : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // A threshold of 0 makes transparent pixels receive clicks too.
        GetComponent<Image>().alphaHitTestMinimumThreshold = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
