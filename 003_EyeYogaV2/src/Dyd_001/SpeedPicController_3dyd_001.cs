/*
 * Loads the scene's six background textures and ten front images from bundles in Awake, then lets
 * the user pick among them, open or close the two selection panels and step the movement speed.
 * Front images are shown on this object's RawImage, while backgrounds go into the shader material
 * as _BgTex. The handlers reach MoveManager and the click sound through
 * HuDieController_3dyd_001.Instance, so that controller must have awakened first. The panels qgImg
 * and bgImg are kept mutually exclusive through isQ and isB.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Dyd_001
{
    public class SpeedPicController_3dyd_001 : MonoBehaviour
    {
        /// <summary>
        /// This material receives the chosen background under the _BgTex property.
        /// </summary>
        public Material shader;

        /// <summary>
        /// Both lists are filled in Awake in constant order, so indexes 0..5 and 0..9 match
        /// bg1..bg6 and qg1..qg10.
        /// </summary>
        public List<Texture2D> bgs = new List<Texture2D>();
        public List<Sprite> fronts =new List<Sprite>();

        /// <summary>
        /// Speed step, held between 0 and 4 by SpeedAdd; it starts at 0 and affects the MoveManager
        /// speed only once SpeedAdd is called.
        /// </summary>
        int speedNums;

        string qgName;
        string bgName;

        /// <summary>
        /// Record which panel is open; at most one is true, because opening one panel clears the
        /// other's flag.
        /// </summary>
        bool isB;
        bool isQ;

        public GameObject qgImg;
        public GameObject bgImg;

        private void Awake()
        {
            // Backgrounds are loaded by their full paths as Texture2D.
            Texture2D _texBg1 = BundleUnit.LoadBundle<Texture2D>(ContantsData_3dyd_001.bg1);
            Texture2D _texBg2 = BundleUnit.LoadBundle<Texture2D>(ContantsData_3dyd_001.bg2);
            Texture2D _texBg3 = BundleUnit.LoadBundle<Texture2D>(ContantsData_3dyd_001.bg3);
            Texture2D _texBg4 = BundleUnit.LoadBundle<Texture2D>(ContantsData_3dyd_001.bg4);
            Texture2D _texBg5 = BundleUnit.LoadBundle<Texture2D>(ContantsData_3dyd_001.bg5);
            Texture2D _texBg6 = BundleUnit.LoadBundle<Texture2D>(ContantsData_3dyd_001.bg6);

            // Front-image paths are built from the bare names, so qg3 becomes
            // Assets/Res/Img/0/qg3_3dyd_001.png.
            string path1 = "Assets/Res/Img/0/" + ContantsData_3dyd_001.qg1  + ".png";
            string path2 = "Assets/Res/Img/0/" + ContantsData_3dyd_001.qg2  + ".png";
            string path3 = "Assets/Res/Img/0/" + ContantsData_3dyd_001.qg3  + ".png";
            string path4 = "Assets/Res/Img/0/" + ContantsData_3dyd_001.qg4  + ".png";
            string path5 = "Assets/Res/Img/0/" + ContantsData_3dyd_001.qg5  + ".png";
            string path6 = "Assets/Res/Img/0/" + ContantsData_3dyd_001.qg6  + ".png";
            string path7 = "Assets/Res/Img/0/" + ContantsData_3dyd_001.qg7  + ".png";
            string path8 = "Assets/Res/Img/0/" + ContantsData_3dyd_001.qg8  + ".png";
            string path9 = "Assets/Res/Img/0/" + ContantsData_3dyd_001.qg9  + ".png";
            string path10 = "Assets/Res/Img/0/" + ContantsData_3dyd_001.qg10 + ".png";
           

            // Front images are loaded as Sprite, and GetSprite later uses only their texture.
            Sprite _texQiangua1 = BundleUnit.LoadBundle<Sprite>(path1);
            Sprite _texQiangua2 = BundleUnit.LoadBundle<Sprite>(path2);
            Sprite _texQiangua3 = BundleUnit.LoadBundle<Sprite>(path3);
            Sprite _texQiangua4 = BundleUnit.LoadBundle<Sprite>(path4);
            Sprite _texQiangua5 = BundleUnit.LoadBundle<Sprite>(path5);
            Sprite _texQiangua6 = BundleUnit.LoadBundle<Sprite>(path6);
            Sprite _texQiangua7 = BundleUnit.LoadBundle<Sprite>(path7);
            Sprite _texQiangua8 = BundleUnit.LoadBundle<Sprite>(path8);
            Sprite _texQiangua9 = BundleUnit.LoadBundle<Sprite>(path9);
            Sprite _texQiangua10 = BundleUnit.LoadBundle<Sprite>(path10);
           

            // The order of insertion sets the indexes that GetBg and GetSprite take.
            bgs.Add(_texBg1);
            bgs.Add(_texBg2);
            bgs.Add(_texBg3);
            bgs.Add(_texBg4);
            bgs.Add(_texBg5);
            bgs.Add(_texBg6);

            fronts.Add(_texQiangua1);
            fronts.Add(_texQiangua2);
            fronts.Add(_texQiangua3);
            fronts.Add(_texQiangua4);
            fronts.Add(_texQiangua5);
            fronts.Add(_texQiangua6);
            fronts.Add(_texQiangua7);
            fronts.Add(_texQiangua8);
            fronts.Add(_texQiangua9);
            fronts.Add(_texQiangua10);


        }

        /// <summary>
        /// Toggles the background panel: a second press closes it, and otherwise it opens while the
        /// front-image panel closes.
        /// </summary>
        public void BgBtn()
        {
            HuDieController_3dyd_001.Instance.PlayAudio();
            if (isB)
            {
                isB = false;
                bgImg.SetActive(false);
            }
            else
            {
                qgImg.SetActive(false);
                bgImg.SetActive(true);

                isQ = false;
                isB = true;
            }
        }

        /// <summary>
        /// Works like BgBtn, but for the front-image panel.
        /// </summary>
        public void QgBtn()
        {
            HuDieController_3dyd_001.Instance.PlayAudio();
            if (isQ)
            {
                isQ = false;
                qgImg.SetActive(false);
            }
            else
            {
                bgImg.SetActive(false);
                qgImg.SetActive(true);

                isB = false;
                isQ = true;
            }      
        }

        /// <summary>
        /// b = true steps up and false steps down. The step is clamped to 0..4 and mapped to a
        /// speed of 15 + 30 per step. For example, step 2 plus an up press gives step 3 and speed
        /// 105, and pressing up again at step 4 keeps 135.
        /// </summary>
        public void SpeedAdd(bool b)
        {
            HuDieController_3dyd_001.Instance.PlayAudio();
            if (b)
            {
                if (speedNums < 4)
                {
                    speedNums ++;
                }
            }
            else
            {
                if (speedNums > 0)
                {
                    speedNums --;
                }
               

            }

            // The speed is written even when the step did not change, so a press at either limit
            // still sets the current value again.
            switch (speedNums)
            {
                case 0:
                    {
                        HuDieController_3dyd_001.Instance.move.speed = 15;

                        break;
                    }
                case 1:
                    {
                        HuDieController_3dyd_001.Instance.move.speed = 45;

                        break;
                    }
                case 2:
                    {
                        HuDieController_3dyd_001.Instance.move.speed = 75;

                        break;
                    }
                case 3:
                    {
                        HuDieController_3dyd_001.Instance.move.speed = 105;

                        break;
                    }
                case 4:
                    {
                        HuDieController_3dyd_001.Instance.move.speed = 135;

                        break;
                    }
              
              
            }
        }

        /// <summary>
        /// Shows front image value on this object's RawImage and closes the front-image panel;
        /// value must be 0..9, or the list indexer throws ArgumentOutOfRangeException.
        /// </summary>
        public void GetSprite(int value)
        {
            Debug.Log("GetSprite !!!");
            HuDieController_3dyd_001.Instance.PlayAudio();
            var sprite = fronts[value];

            GetComponent<RawImage>().texture = sprite.texture;

            qgImg.SetActive(false);
            isQ = false;
        }

        /// <summary>
        /// Sets background value (0..5) as the shader's _BgTex and closes the background panel; a
        /// value outside that range throws on the list index.
        /// </summary>
        public void GetBg(int value)
        {
            Debug.Log("GetBg !!!");
            HuDieController_3dyd_001.Instance.PlayAudio();
            var sprite = bgs[value];

            shader.SetTexture("_BgTex", sprite);

            bgImg.SetActive(false);
            isB = false;
        }

    }
}
