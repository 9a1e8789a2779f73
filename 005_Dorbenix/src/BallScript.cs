using UnityEngine;

/// <summary>
/// 台球：编号（0 为白球）和是否已进袋
/// </summary>
public class BallScript : MonoBehaviour
{
    public int ballId;
    public bool isAlowRemove = false;
}
