/*
 * Holds scene references for a rotate tip, a material setter and a raw image, but its Unity
 * callbacks are all empty, so it runs no logic of its own.
 */
using UnityEngine;
using UnityEngine.UI;

using JALLERO.Stero;

public class Steropsisplayer : MonoBehaviour
{
    public GameObject rotateTip;
    public MaterialSetter setter;
    private float offset;
    public RawImage rawImage;
    void Awake()
    {

    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
     
    }
}
