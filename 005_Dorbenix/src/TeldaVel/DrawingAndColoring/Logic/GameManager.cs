using UnityEngine;
namespace TeldaVel.DrawingAndColoring.Logic
{
    /// <summary>
    /// Shows the shape of the chosen level and keeps the current level (one-based).
    /// </summary>
    [DisallowMultipleComponent]
    public class GameManager : MonoBehaviour
    {
        public static GameManager instance;

        /// <summary>
        /// The level being coloured, from 1.
        /// </summary>
        public int currentLevel = 1;

        /// <summary>
        /// The parent of the shapes, one child a level.
        /// </summary>
        public Transform shapesParent;

        void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// Shows the shape at the zero-based index and hides the others.
        /// </summary>
        public void LoadShapoe(int index)
        {
            for (int i = 0; i < shapesParent.childCount; i++)
            {
                shapesParent.GetChild(i).gameObject.SetActive(i == index);
            }
        }
    }
}
