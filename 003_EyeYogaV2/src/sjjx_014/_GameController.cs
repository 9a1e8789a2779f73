/*
 * Drives picture selection. Start collects the children of the "BackGround" object as backgrounds
 * and applies the stored sound volume. Choosing a picture hides the chooser and swaps the visible
 * background. In Difficulty mode it moves the shared UI_Line under that background and hides the
 * pens; in any other mode it puts the line beside the background and shows the pens. Btn_model
 * reads the mode, so EasyModel or DifficultyModel should run before a picture is chosen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


namespace sjjx_014
{
    public class _GameController : MonoBehaviour
    {
        
        /// <summary>
        /// Index of the background shown last. It starts at 0, so the first choice hides background
        /// 0 whatever its state.
        /// </summary>
        private int index = 0;
        public List<GameObject> bgList;
        public GameObject chosePictureImg;
        public Texture2D Picture_Pen;
        public GameObject ModelUI;
        public List<GameObject> objects = new List<GameObject>();
        public List<GameObject> Pens = new List<GameObject>();
        private int Btn_Name;
        void Awake()
        {
            

        }
        // Start is called before the first frame update
        void Start()
        {
            foreach (var item in GameObject.Find("BackGround").transform)
            {
                bgList.Add((item as Transform).gameObject);
            }

            GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
        }
        public void ResetPictureImg()
        {
            chosePictureImg.SetActive(true);
            GameContro.instance.model = GameContro.Model.Null;
        }

        public void OnClickPicture(int name)
        {
            Btn_Name = name;
            Btn_model();
        }

        public void Btn_model()
        {
            chosePictureImg.SetActive(false);

            // An index outside bgList throws here, after the chooser has already been hidden.
            bgList[index].SetActive(false);
            bgList[Btn_Name].SetActive(true);
            if (GameContro.instance.model == GameContro.Model.Difficulty)
            {
                CameraScreenshot.UI_Line.transform.parent = bgList[Btn_Name].transform;

                foreach (var item in Pens)
                {
                    item.SetActive(false);
                }

            }
            else
            {
                CameraScreenshot.UI_Line.transform.parent = bgList[Btn_Name].transform.parent;

                foreach (var item in Pens)
                {
                    item.SetActive(true);
                }
            }
            index = Btn_Name;
            ModelUI.SetActive(false);
            // The hotspot is at the texture's left edge, 128 pixels down from its top.
            Cursor.SetCursor(Picture_Pen, new Vector2(0, 128), CursorMode.Auto);

        }
        public void EasyModel()
        {
            GameContro.instance.model = GameContro.Model.Easy;
        }
        public void DifficultyModel()
        {
            GameContro.instance.model = GameContro.Model.Difficulty;
        }
        public void ExitGame()
        {
            
        }
        /// <summary>
        /// All objects are shown first and then the given one is hidden, so passing a member of
        /// objects leaves it as the only hidden one.
        /// </summary>
        public void Easy_dic(GameObject game)
        {
            for (int i = 0; i < objects.Count; i++)
            {
                objects[i].SetActive(true);
            }

            game.SetActive(false);
        }

    }
}
