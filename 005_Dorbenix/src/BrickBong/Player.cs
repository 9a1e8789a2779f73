using System.Collections.Generic;
using UnityEngine;

namespace BrickBong
{
    /// <summary>
    /// The launcher: where the next ball starts and the ball blocks taken this round.
    /// </summary>
    public class Player : MonoBehaviour
    {
        public static Player instance;

        public Vector3 nextPosition;
        public List<BlockBall> addBallBlock = new List<BlockBall>();

        private void Awake()
        {
            instance = this;
        }
    }
}
