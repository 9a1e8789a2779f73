/*
 * Each frame, keeps this shadow under its parent at a fixed height and rotation, shifted 0.4 back
 * along z.
 */
using DG.Tweening;
using UnityEngine;

public class Shadow : MonoBehaviour
{
    private Vector3 parentPosition;



    // Update is called once per frame
    void Update()
    {
        parentPosition = transform.parent.position;
        transform.rotation = new Quaternion(1,0,0,-1.0053097f);
        transform.position = new Vector3(parentPosition.x, 0.55f, parentPosition.z - 0.4f);
    }
}
