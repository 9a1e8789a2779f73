/*
 * Runs one level of a drag-the-pieces picture puzzle. On Awake it collects the children of the
 * object named by pointName as target slots and counts them in num. Picture_sjjx_003 calls Decide
 * when a piece is released. A drop within 2.1 units of the slot at the piece's id snaps the piece
 * in, adds 10 to the shared NewLevelController_sjjx_003 score and decrements num; otherwise the
 * piece goes back to oldVec. When num reaches zero, Update plays the win clip and schedules Win
 * two seconds later, which switches to the next level object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace sjjx_003
{
    public class GameController_sjjx_003 : MonoBehaviour
    {
        public int levelNum;
        public GameObject picture;
        /// <summary>
        /// Blocks Update and Decide once the level is finished, until Win clears it.
        /// </summary>
        bool over;
        public AudioClip crooectClip;
        public GameObject OcclusionImg;
        public AudioClip winClip;
        public static GameController_sjjx_003 instance;
        public string pointName;
        public List<Transform> pointList;
        public int num;
        private void Awake()
        {
            instance = this;
            pointList = new List<Transform>();
            // Slot order follows child order, so a piece with id k is matched against the k-th
            // child.
            foreach (Transform child in GameObject.Find(pointName).transform)
            {
                pointList.Add(child);
            }
            num = pointList.Count;
        }
        // Start is called before the first frame update
        void Start()
        {
            BVController.StartTime();
            EyeYogaV2.Engine.TreatManager.LastGameScore = 0;
        }

        // Update is called once per frame
        void Update()
        {
            if (over)
            {
                return;
            }
            if (num == 0)
            {
                Destroy(picture);
                OcclusionImg.SetActive(false);
                NewLevelController_sjjx_003.instance.PlayAudio(winClip);
                // Invoke finds Win by its name string, so renaming Win breaks the level change;
                // setting over next keeps this block from scheduling it again.
                Invoke("Win", 2f);
                over = true;
            }
        }
        public void Decide(int id, Transform t)
        {
            if (over)
            {
                return;
            }
            int value = t.GetComponent<Picture_sjjx_003>().id;
            // 2.1 is a tolerance in world units between the dropped piece and its own slot.
            if (Vector3.Distance(t.position, pointList[id].position) <= 2.1f)
            {
                NewLevelController_sjjx_003.instance.PlayAudio(crooectClip);
                t.position = pointList[id].position;
                num--;
                NewLevelController_sjjx_003.instance.score += 10;
                EyeYogaV2.Engine.TreatManager.LastGameScore = NewLevelController_sjjx_003.instance.score;
                t.GetComponent<Picture_sjjx_003>().isClick = true;
                // Placed pieces sit at z = -1, and isClick makes Picture_sjjx_003 ignore further
                // drags on them.
                t.position = new Vector3(t.position.x, t.position.y, -1);
            }
            else
            {
                t.position = t.GetComponent<Picture_sjjx_003>().oldVec;
            }
        }

        private void Win()
        {
            Debug.Log("WIn");
            NewLevelController_sjjx_003.instance.isGo = true;
            over = false;
            // levelNum is used directly as the levelList index to activate, so it must hold the
            // next level's index.
            NewLevelController_sjjx_003.instance.LevelUp(levelNum);
            EyeYogaV2.Engine.TreatManager.UpgameRecordLogInGame();
            EyeYogaV2.Engine.TreatManager.LastGameScore = 0;
        }
    }
}
