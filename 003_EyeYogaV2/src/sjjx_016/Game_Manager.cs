using UnityEngine;

namespace sjjx_016
{
    /// <summary>
    /// Shows one random child out of four and renames the object to that index; the renamed object
    /// is what Input_manager compares answers against.
    /// </summary>
    public class Game_Manager : MonoBehaviour
    {
        // Start is called before the first frame update
        public int Random_name;
        private string Input_name;
        void Start()
        {
            // The range is 0..3 because the upper bound is exclusive. This assumes at least four
            // children, in the order up, left, down, right.
            Random_name = Random.Range(0, 4);
            ChangImage();
        }

        // Update is called once per frame
        void Update()
        {

        }
        //更改图片 
        void ChangImage()
        {
            name = Random_name.ToString();
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
            transform.GetChild(Random_name).gameObject.SetActive(true);
        }
    }
}
