using UnityEngine;
namespace TeldaVel.DrawingAndColoring.Logic
{
    /// <summary>
    /// Shows the shape of the chosen level, keeps the current level (one-based) and colours the
    /// shape's parts with the selected tool's colour.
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

        /// <summary>
        /// The colour tools and the one selected, whose colour a touched part takes.
        /// </summary>
        public ToolContent[] tools;
        private ToolContent currentTool;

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

        /// <summary>
        /// Selects the tool at the index: its selection shows and the last one's ends.
        /// </summary>
        public void SelectTool(int index)
        {
            if (currentTool != null)
            {
                currentTool.DisableSelection();
            }
            currentTool = tools[index];
            currentTool.EnableSelection();
        }

        /// <summary>
        /// Colours the part at the index of the current level's shape with the selected tool's
        /// colour (nothing without a tool), so DeawingControl finds it no longer white.
        /// </summary>
        public void ColourPart(int index)
        {
            if (currentTool != null)
            {
                shapesParent.GetChild(currentLevel - 1).Find("Parts").GetChild(index).GetComponent<SpriteRenderer>().color = currentTool.gradientColor.Evaluate(0f);
            }
        }
    }
}
