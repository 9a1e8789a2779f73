/*
 * Sets a falling cube's gravity scale and reports its collisions through a callback: false when it
 * hits the object named Character, true when it reaches BottomWall, while other hits are only
 * logged.
 */
using UnityEngine;

public class CubeItem : MonoBehaviour
{
    private System.Action<bool, CubeItem> _callBackAction;

    public void Init(float gravity, System.Action<bool,CubeItem> callBackAction)
    {
        GetComponent<Rigidbody2D>().gravityScale = gravity;
        _callBackAction = callBackAction;
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        Debug.Log(other.gameObject.name);
        if (other.gameObject.name == "Character")
        {
            _callBackAction?.Invoke(false, this);
        }
        else if(other.gameObject.name == "BottomWall")
        {
            _callBackAction?.Invoke(true, this);
        }
    }
}
