/*
 * Gives a table shape its ID; when none is set in the inspector, Start reads it from the object
 * name.
 */
using UnityEngine;
namespace TeldaVel.DrawingAndColoring.Logic
{
    [DisallowMultipleComponent]
    public class TableShape : MonoBehaviour
    {
        public enum StarsNumber { ZERO = 0, ONE = 1, TWO = 2, THREE = 3 };

        public static TableShape selectedShape;

        public int ID = -1;

        void Start()
        {
            if (ID == -1)
            {
                string[] gameObjectNameVec = this.gameObject.name.Split('-');
                if(gameObjectNameVec!=null && gameObjectNameVec.Length > 1)
                {
                    // Takes the text after the first hyphen, so "Shape-12" yields 12; names
                    // without a hyphen keep -1.
                    ID = int.Parse(gameObjectNameVec[1]);
                }
                
            }
        }
    }
}
