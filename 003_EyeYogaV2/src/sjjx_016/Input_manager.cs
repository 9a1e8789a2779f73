/*
 * Marks the image currently being answered and checks one direction answer for it. Each frame
 * while GameController.is_kai is true, it reads the arrow keys or the button flags and compares
 * the direction with the image's name set by Game_Manager. It then overlays a right or wrong mark,
 * adjusts the score, plays a clip and destroys itself. Its OnDisable passes the marker to the next
 * sibling image or, after the last one, starts the next level.
 */
using UnityEngine;
using UnityEngine.UI;
using EyeYogaV2.Engine;

namespace sjjx_016
{
    public class Input_manager : MonoBehaviour
    {
        // Start is called before the first frame update
        

        void Start()
        {



        
        }


        void Update()
        {
            if (GameController.instans.is_kai == true)
            {
                InputName();
            }
        }
        //判断输入名字
        void InputName()
        {
            // Cleared every frame so that this component's own destruction after an answer lets
            // OnDisable move on; the page buttons set it back to true.
            GameController.instans.YesAdd = false;
            // Checked in the order up, left, down, right, and only the first match in a frame is
            // handled. Up is "0", left "1", down "2" and right "3", matching the child index
            // Game_Manager shows and writes into the name.
            if (GameController.instans.IsButtonUpClick==true ||Input.GetKeyDown(KeyCode.UpArrow))
            {
                GameController.instans.IsButtonUpClick = false;
                JudgeImage("0");
                GameController.instans.FanYe.SetActive(true);
            }
            else if (GameController.instans.IsButtonLeftClick == true ||Input.GetKeyDown(KeyCode.LeftArrow))
            {
                GameController.instans.IsButtonLeftClick = false;
                JudgeImage("1");
                GameController.instans.FanYe.SetActive(true);
            }
            else if (GameController.instans.IsButtonDownClick == true ||Input.GetKeyDown(KeyCode.DownArrow))
            {
                GameController.instans.IsButtonDownClick = false;
                JudgeImage("2");
                GameController.instans.FanYe.SetActive(true);
            }
            else if (GameController.instans.IsButtonRightClick == true ||Input.GetKeyDown(KeyCode.RightArrow))
            {
                GameController.instans.IsButtonRightClick = false;
                JudgeImage("3");
                GameController.instans.FanYe.SetActive(true);
            }
        }
        //判断图片是否正确，并且计分
        void JudgeImage(string name)
        {
            // Both outcomes add a new child with the mark sprite at 1.5 scale; when Image_Int
            // later adds a new Game_Manager, its ChangImage deactivates every child, which hides
            // these marks.
            if (transform.name == name)
            {
                GameObject image = new GameObject();
                image.transform.parent = transform;
                image.transform.localPosition = new Vector3(0, 0, 0);
                image.AddComponent<Image>().sprite = GameController.instans.image1;
                image.transform.localScale = new Vector3(1.5f, 1.5f, 1);
                // Right answer: two points and one more step, with clip audio[0].
                GameController.instans.score += 2; 
                GameController.instans.steps++;
                TreatManager.LastGameScore = GameController.instans.score;
                GameController.instans.AudioPlayer.clip = GameController.instans.audio[0];
            }
            else
            {
                GameObject image = new GameObject();
                image.transform.parent = transform;
                image.transform.localPosition = new Vector3(0, 0, 0);
                image.AddComponent<Image>().sprite = GameController.instans.image2;
                image.transform.localScale = new Vector3(1.5f, 1.5f, 1);
                GameController.instans.AudioPlayer.clip = GameController.instans.audio[1];
                // Wrong answer: minus one point, with clip audio[1]. LastGameScore takes the total
                // as it stands, before GameController's Update clamps it.
                GameController.instans.score -= 1;
                TreatManager.LastGameScore = GameController.instans.score;
            }

            if (GameController.instans.AudioPlayer != null)
                GameController.instans.AudioPlayer.Play();
            // Removing this component ends input for this image and triggers OnDisable below.
            Destroy(GetComponent<Input_manager>());
           }
        //有子物体销毁时添加脚本
        private void OnDisable()
        {
            // Skipped when YesAdd is true, that is, when the marker is removed by a page change.
            if (GameController.instans.YesAdd==false)
            {
                // Uses sibling order under the shared parent. With five images, a marker on
                // sibling 2 moves to sibling 3, while from sibling 4 the level is complete and
                // Image_Int deals the next one.
                if (transform.GetSiblingIndex() < transform.parent.childCount - 1)
                {
                    transform.parent.GetChild(transform.GetSiblingIndex() + 1).gameObject.AddComponent<Input_manager>();
                }
                else
                {
                    GameController.instans.is_ins = true;
                    GameController.instans.Image_Int();
                } 
            }
            
        }
    }
}
