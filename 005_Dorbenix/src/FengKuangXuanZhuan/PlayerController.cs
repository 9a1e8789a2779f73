namespace FengKuangXuanZhuan
{
    using UnityEngine;

    /// <summary>
    /// The colour wheel: a click on a segment turns the wheel to that segment's angle.
    /// </summary>
    public class PlayerController : MonoBehaviour
    {
        public void CliCkRotate(float z)
        {
            transform.localEulerAngles = new Vector3(0, 0, z);
        }
    }
}
