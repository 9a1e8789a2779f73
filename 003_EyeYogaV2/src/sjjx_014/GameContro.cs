/*
 * Exposes the scene's GameContro through a static instance set in Awake, holds the selected Model,
 * and sets its AudioSource volume from the saved Sound_Sound setting.
 */
using UnityEngine;

namespace sjjx_014
{
    public class GameContro : MonoBehaviour
    {
        public enum Model
        {
            Null,
            Easy,
            Difficulty
        }
        public static GameContro instance;
        public GameObject Image_par;
        public Model model;
        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
        }
    }
}
