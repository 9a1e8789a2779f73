/*
 * Awake instantiates each listed prefab at the origin unless an object with the same name already
 * exists, so a manager already present by name is not duplicated.
 */
using UnityEngine;
namespace TeldaVel.DrawingAndColoring.Logic
{
    public class SingletonManager : MonoBehaviour
    {
        public GameObject[] values;

        void Awake()
        {
            InitManagers();
        }

        void InitManagers()
        {
            if (values == null) { return; }
            for (int t = 0; t < values.Length; t++)
            {
                if (GameObject.Find(values[t].name) == null)
                {
                    GameObject go = Instantiate(values[t], Vector3.zero, Quaternion.identity);
                    // Dropping the "(Clone)" suffix lets the name check above find this copy next
                    // time.
                    go.name = values[t].name;
                }
            }
        }
    }
}
