/*
 * Runs a pairing game. InitGame tags each red and blue prefab with an Id parsed from its sprite
 * name and a side marker (1 red, 2 blue), collects spawn points from the children of redpoint and
 * bluepoint, then places one shuffled copy of each prefab at those points. Clicks forwarded by
 * FruitController_tss_006 reach ClickMessage, which compares the last two clicked objects. A pair
 * with the same Id and different sides scores, gets a line drawn between its two objects, and is
 * removed 0.3 s later by DestoryLine, while isClick holds off further clicks. Every 24th match
 * calls the level's win callback and builds a new board two seconds later.
 */
using DG.Tweening;
using EyeYogaV2.Engine;
using JALLERO.Stero;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace tss_006
{
    public class Controller_tss_006 : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake. FruitController_tss_006 reaches ClickMessage, ShowAndHideBox, isClick and
        /// kuang through it, so the last controller to wake is the one used.
        /// </summary>
        public static Controller_tss_006 Instance;

        /// <summary>
        /// Index i pairs with bluePrefabsList[i] in InitGame, so both lists need the same count,
        /// and redpoint and bluepoint need at least that many children each.
        /// </summary>
        public List<GameObject> redPrefabsList;


        public List<GameObject> bluePrefabsList;


        /// <summary>
        /// Counts clicks since the last match. ClickMessage resets it only on a match.
        /// </summary>
        public int mouseIndex = 0;

        /// <summary>
        /// Grows with every click and nothing here clears it. The comparison and DestoryLine always
        /// read its last two entries.
        /// </summary>
        public List<GameObject> clickList;

        public Material lineMaterial;


        /// <summary>
        /// True from a match until DestoryLine finishes. FruitController checks it and skips
        /// ClickMessage in that window.
        /// </summary>
        public bool isClick = false;
        public TreatManager.AdjuectData checkData;

        public GameObject kuang;
        public GameObject redpoint;
        public GameObject bluepoint;


        public Canvas canvas;
        public SpriteRenderer line;
        public GameObject lineObj;
        /// <summary>
        /// Counts matches across rounds and is not reset by InitGame, so the win check fires at 24,
        /// 48 and so on.
        /// </summary>
        private int num = 0;
        private List<Transform> redListPos;
        private List<Transform> blueListPos;
        public FruitController_tss_006 curr;
        private void Awake()
        {
            Instance = this;
            mouseIndex = 0;
            isClick = false;
        }

        // Start is called before the first frame update
        void Start()
        {
            SteroController.gameType = 1;

            BVController.StartTime();
            //获取治疗数据
            BVController.ChangeTreatToCurrent();
            BVController.CurrentCamera.GetComponent<AudioSource>().volume = Edata.VolBGM();
            canvas.worldCamera = SteroController.CurrentCamera;
            BVController.UI.CloseTTSParamRect();
            TreatManager.LastGameScore = 0;

            AlphaManager.StartDownTime();
            AlphaManager.Init();
            // Replaces the SteroController camera set a few steps earlier, so the canvas ends up
            // on BVController.CurrentCamera.
            canvas.worldCamera = BVController.CurrentCamera;
            InitGame();
        }

        // Update is called once per frame
        void Update()
        {
            BVController.SetOffsetString0();
        }
        List<Transform> go_listR = new List<Transform>();
        List<Transform> go_listB = new List<Transform>();
        public void InitGame()
        {
            for (int i = 0; i < redPrefabsList.Count; i++)
            {
                // Sprite names must be integer text or int.Parse throws. Red and blue sprites with
                // the same name become a matching pair.
                redPrefabsList[i].GetComponent<FruitController_tss_006>().Id = int.Parse(redPrefabsList[i].GetComponent<SpriteRenderer>().sprite.name);
                bluePrefabsList[i].GetComponent<FruitController_tss_006>().Id = int.Parse(bluePrefabsList[i].GetComponent<SpriteRenderer>().sprite.name);
                // Side marker: ClickMessage rejects two objects with equal a, and ShowBox uses a
                // == 1 to pick the left eye.
                redPrefabsList[i].GetComponent<FruitController_tss_006>().a = 1;
                bluePrefabsList[i].GetComponent<FruitController_tss_006>().a = 2;
            }
            // Rebuilt on every InitGame from the direct children, in hierarchy order.
            redListPos = new List<Transform>();
            blueListPos = new List<Transform>();
            foreach (Transform go1 in redpoint.transform)
            {
                redListPos.Add(go1);
            }
            foreach (Transform go2 in bluepoint.transform)
            {

                blueListPos.Add(go2);
            }
            CreatRendomLsit();
            mouseIndex = 0;
        }
        /// <summary>
        /// Shuffles by drawing without replacement. With 3 prefabs the draws pick from 0..2, then
        /// 0..1, then 0, so each prefab is placed exactly once.
        /// </summary>
        private void CreatRendomLsit()
        {

            go_listR.Clear();
            go_listB.Clear();
            List<GameObject> tempListR = new List<GameObject>(redPrefabsList);
            List<GameObject> tempListB = new List<GameObject>(bluePrefabsList);
            Vector3 v = new Vector3(0, 0.5f, 0);
            for (int i = 0; i < redPrefabsList.Count; i++)
            {
                int r = UnityEngine.Random.Range(0, tempListR.Count);
                int b = UnityEngine.Random.Range(0, tempListB.Count);

                GameObject gameObject = Instantiate(tempListR[r], redListPos[i].position, Quaternion.identity);
                // The second SetParent replaces the first, so the copy ends up under "object".
                gameObject.transform.SetParent(GameObject.Find("main").transform);
                gameObject.transform.SetParent(GameObject.Find("object").transform);
                // Red copies render for the left eye and blue copies for the right.
                gameObject.GetComponent<SteroUI>().steroSide = SteroSide.Left;
                gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 1);
                // Each copy is shifted 0.5 units below its spawn point.
                gameObject.transform.position = redListPos[i].position - v;
                go_listR.Add(gameObject.transform);

                GameObject gameObject2 = Instantiate(tempListB[b], blueListPos[i].position, Quaternion.identity);
                gameObject2.transform.SetParent(GameObject.Find("main").transform);
                gameObject2.transform.SetParent(GameObject.Find("object").transform);
                gameObject2.GetComponent<SteroUI>().steroSide = SteroSide.Right;
                gameObject2.transform.localScale = new Vector3(0.9f, 0.9f, 1);
                gameObject2.transform.position = blueListPos[i].position - v;
                go_listB.Add(gameObject2.transform);

                // Removal happens after both copies are made, so r and b stay valid for this
                // iteration.
                tempListB.RemoveAt(b);
                tempListR.RemoveAt(r);
            }
        }

        //内外关注点点击后发送消息，加入集合，通过比较ID确定是否符合条件
        public void ClickMessage(GameObject g)
        {
            LevelController_tss_006.instance.PlayAudio(LevelController_tss_006.instance.btnClip);
            clickList.Add(g);
            mouseIndex++;
            if (mouseIndex >= 2)
            {
                // Needs the same Id from opposite sides. Clicking one object twice adds it twice
                // with an equal a, so it counts as a miss.
                if (clickList[clickList.Count - 1].GetComponent<FruitController_tss_006>().Id ==
                    clickList[clickList.Count - 2].GetComponent<FruitController_tss_006>().Id
                    &&
                        clickList[clickList.Count - 1].GetComponent<FruitController_tss_006>().a !=
                    clickList[clickList.Count - 2].GetComponent<FruitController_tss_006>().a
                    )
                {
                    num++;
                    LevelController_tss_006.instance.AddScore();
                    AlphaManager.Up();
                    // The line is drawn before DestoryLine starts, because that coroutine destroys
                    // whatever lineObj holds.
                    SetLine(clickList[clickList.Count - 1], clickList[clickList.Count - 2], line);
                    isClick = true;
                    StartCoroutine(DestoryLine());
                    mouseIndex = 0;

                    if (num % 24 == 0 && num != 0)
                    {
                        LevelController_tss_006.instance.PlayAudio(LevelController_tss_006.instance.winClip);
                        LevelController_tss_006.instance.WinCallBack();
                        StartCoroutine(Init());
                    }
                }
                else
                {
                    // mouseIndex stays at 2 or more after a miss. Example: after a miss on A then
                    // B, a click on C compares C with B rather than starting a fresh pair.
                    AlphaManager.Down();
                }
            }
        }

        public void ShowAndHideBox(FruitController_tss_006 go)
        {
            // A destroyed piece compares equal to null under Unity's overloaded operator, so a
            // removed highlight is skipped.
            if (curr != null)
            {
                curr.HideBox();
            }
            go.ShowBox();
            curr = go;
        }
        /// <summary>
        /// Clones the line sprite under its parent, centres it between the two objects, stretches
        /// its width to their distance and turns its X axis toward g1. Example: g1 at (2,0) and g2
        /// at (0,0) give length 2, centre (1,0) and no rotation.
        /// </summary>
        public void SetLine(GameObject g1, GameObject g2, SpriteRenderer line2)
        {
            Vector3 GetCenterPoint(Vector3 a, Vector3 b)
            {
                return (a + b) / 2;
            }
           
            Vector3 direction = g1.transform.position - g2.transform.position;
            float distance = direction.magnitude;
            Vector3 centerPoint = GetCenterPoint(g1.transform.position, g2.transform.position);

           // Only the latest clone is kept in lineObj.
           lineObj= Instantiate(line2.gameObject, line2.transform.parent);
            lineObj.transform.position = centerPoint;


            lineObj.GetComponent<SpriteRenderer>().size = new Vector2(distance,0.02f);

            lineObj.transform.rotation = Quaternion.FromToRotation(Vector3.right, direction);

            lineObj.GetComponent<Stero2D>().UpdateRect();
            lineObj.GetComponent<Stero2D>().UpdateSprite();
            lineObj.gameObject.SetActive(true);
        }
        /// <summary>
        /// After 0.3 s it removes the line and both matched objects. It relies on isClick having
        /// blocked new clicks, so the last two entries are still that pair.
        /// </summary>
        IEnumerator DestoryLine()
        {
            yield return new UnityEngine.WaitForSeconds(0.3f);
            if (lineObj != null)
            {
                Destroy(lineObj);
                lineObj = null;
            }

            clickList[clickList.Count - 1].SetActive(false);
            clickList[clickList.Count - 1].GetComponent<FruitController_tss_006>().DestroyThis();
            clickList[clickList.Count - 2].SetActive(false);
            clickList[clickList.Count - 2].GetComponent<FruitController_tss_006>().DestroyThis();
            mouseIndex = 0;
            isClick = false;

        }
        /// <summary>
        /// Two seconds matches the delay before the level hides its win image.
        /// </summary>
        IEnumerator Init()
        {
            yield return new WaitForSeconds(2f);
            InitGame();
        }
    }
}
