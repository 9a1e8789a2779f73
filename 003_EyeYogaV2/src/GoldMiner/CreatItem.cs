using UnityEngine;

namespace GoldMiner
{
    /// <summary>
    /// This component has no behaviour. Its methods are empty.
    /// </summary>
    public class CreatItem : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }

}
