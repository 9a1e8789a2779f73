using UnityEngine;

/// <summary>
/// Records its local start position. MoveUp and Update do nothing.
/// </summary>
public class JYZXMXaoMove : MonoBehaviour
{
    private Vector3 startV3;

    // Start is called before the first frame update
    void Start()
    {
        startV3 = transform.localPosition;
    }

    public void MoveUp()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
