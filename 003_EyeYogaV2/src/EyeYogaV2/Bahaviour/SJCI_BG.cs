/*
 * Drives a full-screen background sprite that cycles through shared stimulus materials and feeds
 * each one a pattern size. Awake builds the static material list once and gives the sprite a blank
 * screen-sized texture. Start scales the sprite to fill the orthographic camera view, derives E
 * from the stored vision check and viewing distance, and starts the 15-second material rotation.
 * Update pushes E into the current material's _E every frame and keeps the sprite centred on the
 * main camera. GetE1 and OutPutStringE1 offer a second sizing based on vision bands, and its
 * label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EyeYogaV2.Engine;
using System;

namespace EyeYogaV2.Bahaviour
{

    /// <summary>
    /// 实景背景调节
    /// </summary>
    public class SJCI_BG : MonoBehaviour
    {
        /// <summary>
        /// Static, so the loaded materials are shared by every instance and outlive any single
        /// object; Awake refills it only when it is null or empty.
        /// </summary>
        public static List<Material> materials;

        private TreatManager.AdjuectData checkData;

        SpriteRenderer render;

        /// <summary>
        /// Position in materials for the rotation; starts at 0 and wraps after the last entry.
        /// </summary>
        private int k;

        private int texture_h;

        private int texture_w;

        private Vector3 scale;

        /// <summary>
        /// Pattern size sent to the shader as _E; 50 holds until Start calls GetE0.
        /// </summary>
        float E = 50;

        bool isChange = true;

        private void Awake()
        {
            if (materials == null || materials.Count == 0)
            {
                materials = new List<Material>();

                Material material1 = Resources.Load<Material>("Material/camera/EyeYoga_CircleBand");
                Material material2 = Resources.Load<Material>("Material/camera/EyeYoga_ColBand");
                Material material3 = Resources.Load<Material>("Material/camera/EyeYoga_Diamond");
                Material material4 = Resources.Load<Material>("Material/camera/EyeYoga_FullScreenFlash");
                Material material5 = Resources.Load<Material>("Material/camera/EyeYoga_Grid");
                Material material6 = Resources.Load<Material>("Material/camera/EyeYoga_RotateBand");
                Material material7 = Resources.Load<Material>("Material/camera/EyeYoga_RowBand");
                Material material8 = Resources.Load<Material>("Material/camera/EyeYoga_Square");

                // Insertion order is the rotation order ChangeMat uses, from
                // EyeYoga_FullScreenFlash through to EyeYoga_Square.
                materials.Add(material4);
                materials.Add(material5);
                materials.Add(material2);
                materials.Add(material7);
                materials.Add(material6);
                materials.Add(material1);
                materials.Add(material3);
                materials.Add(material8);

                // These _Delta values are written to the shared assets, so they apply to every
                // renderer using them.
                material1.SetFloat("_Delta", 0.03f);

                material6.SetFloat("_Delta", 0.02f);
            }

            render = GetComponent<SpriteRenderer>();

            // The texture only supplies size: its pixel dimensions match the screen, so texture_h
            // is the screen height GetE1 divides.
            Texture2D newTexture = new Texture2D(Screen.width, Screen.height);
            texture_w = newTexture.width;
            texture_h = newTexture.height;

            Sprite sprite = Sprite.Create(newTexture, new Rect(0, 0, newTexture.width, newTexture.height), new Vector2(0.5f, 0.5f));


            render.sprite = sprite;

        }

        void Start()
        {

            checkData = TreatManager.AdjustSetting("visualchack");

            GetE0();

            isChange = true;

            StartCoroutine(ChangeMat());

            var a = Camera.main.GetComponent<AudioSource>();
            if (a != null)
            {
                a.volume = Edata.VolBGM();
            }

            BVController.StartTime();
        }

        private void Update()
        {
            // Set every frame because ChangeMat swaps in a different material every 15 seconds,
            // which would otherwise keep its own _E.
            render.material.SetFloat("_E", E);

            var camera = Camera.main.transform.position;
            transform.position = new Vector3(camera.x, camera.y, 0);
        }

        private void OnDestroy()
        {
            // Ends the rotation loop at its next check.
            isChange = false;
        }


        public IEnumerator ChangeMat()
        {
            while (isChange)
            {
                GetComponent<SpriteRenderer>().material = materials[k];

                // The integer Range excludes the max, so _Type is 0 or 1, picked afresh for each
                // material.
                int type = UnityEngine.Random.Range(0, 2);

                GetComponent<SpriteRenderer>().material.SetFloat("_Type", type);

                yield return new WaitForSeconds(15);
                // With eight materials k runs 0 to 7 and then wraps to 0, so one full cycle takes
                // 120 seconds.
                if (k == materials.Count - 1) k = 0; else k++;
            }

        }



        void GetE0()
        {
            // Sprite.Create defaults to 100 pixels per unit, so the sprite is Screen.height/100
            // units tall while the view is 2*orthographicSize tall. Example: size 5 and height
            // 1080 give 0.926, and 10.8 * 0.926 = 10 units.
            float huWorldScreenHeight = Camera.main.orthographicSize * 200 / Screen.height;
            float huWorldScreenWidth = Screen.width * 1f / Screen.height;
            // Works out to the same factor as the height, because the aspect ratio cancels
            // Screen.width.
            float wWorldScreenWidth = Camera.main.orthographicSize * 200 * huWorldScreenWidth / Screen.width;
            wWorldScreenWidth = wWorldScreenWidth / transform.lossyScale.x;
            huWorldScreenHeight = huWorldScreenHeight / transform.lossyScale.y;
            transform.localScale = new Vector3(wWorldScreenWidth, huWorldScreenHeight, 1);

            // Stored choices 0 to 3 map to distances 0.6, 0.5, 0.4 and 0.3; any other number falls
            // back to 0.4.
            string distance = Edata.GetData("CheckDistance", "2");
            int index = 2; int.TryParse(distance, out index);
            switch (index)
            {
                case 0:
                    VisualCheck.Instance.distance = 0.6f;
                    break;
                case 1:
                    VisualCheck.Instance.distance = 0.5f;
                    break;
                case 2:
                    VisualCheck.Instance.distance = 0.4f;
                    break;
                case 3:
                    VisualCheck.Instance.distance = 0.3f;
                    break;
                default:
                    VisualCheck.Instance.distance = 0.4f;
                    break;
            }

            string check_val = "";

            var data = TreatManager.GetTreatInfoByStage(TreatManager.currentStage);

            // Uses er for the right eye and for the first pass of the right-then-left plan
            // (eyeCompletedStatus 0); every other case uses el.
            if (data.trainEyeType == "双眼")
            {
                check_val = this.checkData.el;
            }
            else if (data.trainEyeType == "右眼")
            {
                check_val = this.checkData.er;
            }
            else if (data.trainEyeType == "左眼")
            {
                check_val = this.checkData.el;
            }
            else if (data.trainEyeType == "右眼+左眼")
            {
                if (data.eyeCompletedStatus == 0)
                {
                    check_val = this.checkData.er;
                }
                else if (data.eyeCompletedStatus == 1)
                {
                    check_val = this.checkData.el;
                }
                else
                {
                    check_val = this.checkData.el;
                }

            }
            else
            {
                check_val = this.checkData.el;
            }

            VisualCheck.Instance.RefreshList();
            VisualCheck.EyeValue findeye = null;
            // Each entry is matched first by exact text, then numerically, so "0.50" matches
            // "0.5". A parse failure ends the whole search instead of skipping that entry.
            foreach (var item in VisualCheck.Instance.eyeValues)
            {
                if (item.value2 == check_val)
                {
                    findeye = item;
                    break;
                }

                try
                {
                    if (float.Parse(item.value2) == float.Parse(check_val))
                    {
                        findeye = item;
                        break;
                    }
                }
                catch (Exception)
                {
                    // 跳出
                    break;
                }
            }

            if (findeye == null)
            {
                // Falls back to the first table entry when nothing matched; eyeValues must not be
                // empty here.
                findeye = VisualCheck.Instance.eyeValues[0];
            }

            E = findeye.w_pixel / 5 * GameParam.visionValue;

        }


        /// <summary>
        /// Higher vision selects a larger divisor of the screen height, so a smaller E. The
        /// division is integer: height 1080 with val 0.5 gives 27, and with val below 0.1 gives 67,
        /// not 67.5.
        /// </summary>
        public void GetE1()
        {
            //构建背景初始化
            var val = VisualCheck.Instance.eyeValue.val;
            if (val < 0.1f)
            {
                E = texture_h / 16;
            }
            else if (val >= 0.1f && val < 0.3f)
            {
                E = texture_h / 20;
            }
            else if (val >= 0.3f && val < 0.5f)
            {
                E = texture_h / 26;
            }
            else if (val >= 0.5f && val < 0.7f)
            {
                E = texture_h / 40;
            }
            else if (val >= 0.7f && val < 0.9f)
            {
                E = texture_h / 74;
            }
            else if (val >= 0.9f)
            {
                E = texture_h / 120;
            }
            else
            {
                // Reached only when val is NaN, since the bands above cover every other number.
                E = 50;
            }

        }

        /// <summary>
        /// Uses the same bands as GetE1, and the second number in each label equals GetE1's
        /// divisor, so the two methods must change together.
        /// </summary>
        public string OutPutStringE1()
        {
            var val = VisualCheck.Instance.eyeValue.val;
            if (val < 0.1f)
            {
                return "空间频率：26 * 16";
            }
            else if (val >= 0.1f && val < 0.3f)
            {
                return "空间频率：32 * 20";
            }
            else if (val >= 0.3f && val < 0.5f)
            {
                return "空间频率：42 * 26";
            }
            else if (val >= 0.5f && val < 0.7f)
            {
                return "空间频率：64 * 40";
            }
            else if (val >= 0.7f && val < 0.9f)
            {
                return "空间频率：118 * 74";
            }
            else if (val >= 0.9f)
            {
                return "空间频率：192 * 120";
            }
            else
            {
                return "空间频率：26 * 16";
            }
        }

    }

}
