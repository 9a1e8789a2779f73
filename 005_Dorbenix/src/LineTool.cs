using DG.Tweening;
using UnityEngine;

public class LineTool : MonoBehaviour
{
    private Quaternion rotation;


    // Use this for initialization
    void Start()
    {
        rotation = transform.rotation;
    }

    // Update is called once per frame
    void Update()
    {
        // The start rotation is restored first, so totalRotation acts as an absolute angle and
        // does not accumulate frame by frame.
        transform.rotation = rotation;
        // This RotateAround overload takes radians.
        transform.RotateAround(Vector3.up, GameLayer.totalRotation * Mathf.Deg2Rad);
    }
}
