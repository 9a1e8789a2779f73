/*
 * A moving pinyin label. Setting PinyinType to anything but EmptyPinyin calls Init, which picks a
 * balloon sprite and parents the object under GameRoot's bornParent. Init then places it at one of
 * three left or right spawn points and writes the enum name into its text. Update slides it
 * sideways. The object is destroyed after 27 seconds, or as soon as the turret is no longer
 * started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PinyinEggs
{

    public class PinYin : MonoBehaviour
    {
        public int moveType = 0;//0左 1 右
        float moveSpeed = 70;
        pinyinType pinyintype;
        Image image;
        public pinyinType PinyinType
        {
            get { return pinyintype; }
            set 
            { 
                // EmptyPinyin is ignored entirely, so the object is never initialised or placed.
                if (value != pinyinType.EmptyPinyin)
                {
                    pinyintype = value;
                    Init();
                }
            }
        }

        public Sprite[] Array_sp=new Sprite[0];
        int indexQiQiu;
        void InitImage()
        {
            image = transform.Find("Image").GetComponent<Image>();
            // Range(0, 3) returns 0, 1 or 2, so Array_sp needs at least three sprites.
            indexQiQiu = Random.Range(0, 3);
            if (indexQiQiu == 3)
            {
                indexQiQiu = 2;
            }
            image.sprite = Array_sp[indexQiQiu];
        }

        public virtual void Init()
        {
            InitImage();
            transform.SetParent(GameRoot.ins.bornParent);
            transform.localScale = new Vector2(1f, 1f);
            Debug.Log("moveSpeed="+ moveSpeed);
            if (moveType==0)
            {
                // Each spawn array needs at least three entries, since the index is 0 to 2.
                transform.position = GameRoot.ins.bornPrefabs.pyBornLeftArr[Random.Range(0,3)].transform.position;
            }
            else
            {
                transform.position = GameRoot.ins.bornPrefabs.pyBornRightArr[Random.Range(0,3)].transform.position;
            }
            transform.Find("txt").GetComponent<Text>().text = PinyinType.ToString();

            StartCoroutine(wait());
        }
        void Update()
        {
            if (moveType==0)
            {
                // Translate works in local space at 70 units per second, so over its 27-second
                // life a label travels up to about 1890 units.
                transform.Translate(Vector3.right * moveSpeed * Time.deltaTime);
            }
            else
            {
                transform.Translate(Vector3.left * moveSpeed * Time.deltaTime);
            }

            // Labels clear themselves when a round ends, because GameOver sets isStart to false.
            if (GameRoot.ins.rotateBattery!=null && !GameRoot.ins.rotateBattery.isStart)
            {
                Destroy(gameObject);
            }
        }

        IEnumerator wait()
        {
            yield return new WaitForSeconds(27f);
            // Unity's overloaded null check, since Update may already have destroyed the object.
            if (gameObject)
            {
                Destroy(gameObject);
            }
        }
    }
}
