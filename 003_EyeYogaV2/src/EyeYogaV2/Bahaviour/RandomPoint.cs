/*
 * Builds a stack of UI images from the randomImages list by cloning this object's first child once
 * per entry. Callers can then change an entry's offset, rotation, visibility or sprite, and the
 * change is mirrored onto its clone once Init has run. Entries added before Init are only stored
 * until Init creates their clones, while later Add or Insert calls create clones at once. Each
 * left mouse press is hit-tested against the entries, and the first match is reported through
 * onLayerClick and onLayerClickOne.
 */
using System;
using System.Collections.Generic;
using JALLERO.Stero;
using UnityEngine;
using UnityEngine.UI;

namespace EyeYogaV2.Bahaviour
{
    /// <summary>
    /// Per-layer settings; the click test reads position and size as 1920x1080 units. imageL and
    /// rectTransformL are filled when the clone is created.
    /// </summary>
    [Serializable]
    public class RandomImage
    {
        public Sprite texture;
        public Vector2 position;
        public Vector2 size;
        public float offset;
        public float eulerAngles;
        public bool activeSelf = true;

        public bool is_Screen = false;

        [HideInInspector]
        public Image imageL;
        [HideInInspector]
        public Image imageR;
        [HideInInspector]
        public RectTransform rectTransformL;
        [HideInInspector]
        public RectTransform rectTransformR;
    }
    /// <summary>
    /// 随机选图
    /// </summary>
    public class RandomPoint : MonoBehaviour
    {
        public Color ColorLeft;
        public Color ColorRight;
        const int RANDOMPOINTSIZE = 2;
        public List<RandomImage> randomImages = new List<RandomImage>();
        public bool onlyTex;
        public AnchorType anchorType;
        public Action<int> onLayerClick;
        public Action onLayerClickOne;
        GameObject prefab;
        CanvasScaler canvasScaler;
        bool Inited;

        public void Init(int type)
        {
            // Child 0 is the template and stays at sibling index 0, so clones are placed from
            // index 1 onward.
            if (prefab == null)
                prefab = transform.GetChild(0).gameObject;
            RectTransform rectTransform = GetComponent<RectTransform>();
            rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height);
            canvasScaler = GetComponentInParent<CanvasScaler>();
            // Walking from the last entry down gives siblings 1, 2, 3 in creation order, so layer
            // 0 ends up last and is drawn on top.
            for (int i = randomImages.Count - 1; i >= 0; i--)
            {
                var rtI = randomImages[i];
                CreatePrimitive(type, i, rtI);
            }
            Inited = true;
        }
        int GetIndex(int layer)
        {
            // Reverses list order: with 3 entries, layer 0 maps to 2 and layer 2 maps to 0.
            return randomImages.Count - 1 - layer;
        }
        void CreatePrimitive(int type, int layer, RandomImage randomImage)
        {
            var index = GetIndex(layer);
            GameObject prefabL = GameObject.Instantiate(prefab, transform);
            prefabL.transform.SetSiblingIndex(index + 1);
            prefabL.SetActive(randomImage.activeSelf);
            Debug.Log($"index : {index} ,randomImage.activeSelf{randomImage.activeSelf}");
            RectTransform rt = prefabL.GetComponent<RectTransform>();
            // The clone is shifted left by offset, so position (100,0) with offset 20 sits at
            // (80,0).
            rt.anchoredPosition = randomImage.position + new Vector2(-randomImage.offset, 0);
            rt.sizeDelta = randomImage.size;
            rt.localEulerAngles = Vector3.forward * randomImage.eulerAngles;
            Image image = prefabL.GetComponent<Image>();
            if (randomImage.texture != null)
            {
                prefabL.name = randomImage.texture.name + "_l";
                image.sprite = randomImage.texture;
                image.GetComponent<SteroUI>().UpdateSprite();
                // Only layer 0 created by Init with type 0 becomes UIAlways; clones made through
                // Insert pass type 1.
                if (type == 0 && layer == 0)
                {
                    image.GetComponent<SteroUI>().steroObjectType = SteroObjectType.UIAlways;
                }

            }
            else
            {
                prefabL.name = "bg_l";
            }
            randomImage.imageL = image;
            randomImage.rectTransformL = rt;
        }
        public void Add(RandomImage randomImage)
        {
            Insert(randomImages.Count, randomImage);
        }
        public void Insert(int layer, RandomImage randomImage)
        {
            // The list index is the layer, so inserting shifts later layers up by one. The new
            // clone's sibling index comes from the already enlarged Count.
            randomImages.Insert(layer, randomImage);
            if (Inited)
                CreatePrimitive(1, layer, randomImage);
        }
        public float GetOffset(int layer)
        {
            return randomImages[layer].offset;
        }
        public void SetOffset(int layer, float offset)
        {
            var item = randomImages[layer];
            item.offset = offset;
            // Before Init only the stored value changes, and Init later uses it to place the
            // clone.
            if (Inited)
            {
                item.rectTransformL.GetComponent<SteroUI>().offset = offset;
            }
        }
        public void SetLocalEuler(int layer, float localEuler)
        {
            var item = randomImages[layer];
            item.eulerAngles = localEuler;
            if (Inited)
            {
                item.rectTransformL.localEulerAngles = Vector3.forward * localEuler;
            }
        }
        public void SetActive(int layer, bool activeSelf)
        {
            var item = randomImages[layer];
            item.activeSelf = activeSelf;
            Debug.Log($"SetActive layer:{layer} , Inited:{Inited} , randomImage.activeSelf:{item.activeSelf}");
            if (Inited)
            {
                item.rectTransformL.gameObject.SetActive(activeSelf);
            }
        }
        public void SetTexture(int layer, Sprite sprite)
        {
            var item = randomImages[layer];
            item.texture = sprite;
            if (Inited)
            {
                item.imageL.sprite = sprite;
            }
        }


     

        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                MouseClickDown();
            }
        }
        public void MouseClickDown()
        {
            Vector2 deviationPos = Input.mousePosition;
            // Mouse position relative to the screen centre, in pixels, using integer halves of the
            // screen size.
            Vector2 deviationPoint = deviationPos - new Vector2(Screen.width / 2, Screen.height / 2);
            for (int i = randomImages.Count - 1; i >= 0; i--)
            {
                var xiaob = randomImages[i];
                if (xiaob.activeSelf)
                {
                    // Rescales to a 1920x1080 frame. On a 1280x720 screen, a click at (960,360)
                    // gives (320,0), and x = 320/1280*1920 = 480.
                    float Scaler = deviationPoint.x / Screen.width * 1920;
                    float ScalerY = deviationPoint.y / Screen.height * 1080;

                    Vector2 pos = new Vector2(Scaler, ScalerY) - xiaob.position;

                    // The box is centred on the stored position, half the size wide and high, and
                    // widened on both sides by the absolute offset. Searching from the last entry,
                    // the first active hit is reported and the search stops.
                    if (Mathf.Abs(pos.x) < xiaob.size.x / 2 + Mathf.Abs(xiaob.offset) && Mathf.Abs(pos.y) < xiaob.size.y / 2)
                    {
                        if (this.onLayerClick != null)
                        {
                            this.onLayerClick(i);
                        }
                        if (this.onLayerClickOne != null)
                        {
                            this.onLayerClickOne();
                        }
                        return;
                    }
                }

            }

        }
    }
}
