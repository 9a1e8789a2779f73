using UnityEngine;

namespace sjjx_012
{
    /// <summary>
    /// One sweet on the board: its cell (X, Y), its type and the parts it has for moving, colour and
    /// clearing. Mouse press, enter and release go to the game manager, which swaps two neighbours.
    /// </summary>
    public class GameSweet : MonoBehaviour
    {
        public int X { get; set; }
        public int Y { get; set; }
        public GameManager.SweetsType Type { get; private set; }
        [HideInInspector]
        public GameManager gameManager;

        public MovedSweet MovedComponent { get; private set; }
        public ColorSweet ColoredComponent { get; private set; }
        public ClearedSweet ClearedComponent { get; private set; }

        public bool CanColor()
        {
            return ColoredComponent != null;
        }

        public bool CanClear()
        {
            return ClearedComponent != null && !ClearedComponent.IsClearing;
        }

        public void Init(int x, int y, GameManager gameManager, GameManager.SweetsType type)
        {
            X = x;
            Y = y;
            this.gameManager = gameManager;
            Type = type;
            MovedComponent = GetComponent<MovedSweet>();
            ColoredComponent = GetComponent<ColorSweet>();
            ClearedComponent = GetComponent<ClearedSweet>();
        }

        private void OnMouseDown()
        {
            gameManager.PressSweet(this);
        }

        private void OnMouseEnter()
        {
            gameManager.EnterSweet(this);
        }

        private void OnMouseUp()
        {
            gameManager.ReleaseSweet();
        }
    }
}
