using UnityEngine;

public class LineDrawer : MonoBehaviour
{
    [SerializeField] public Transform targetPoint;

    // Update is called once per frame
    void Update()
    {
        // Reads both ends every frame, so the line follows whichever of its two points is dragged.
        GetComponent<LineRenderer>().SetPositions(new Vector3[] { transform.position, targetPoint.transform.position });
    }
}
