/*
 * Places an object at a depth taken from its mm field and sets its yaw relative to the pose it
 * woke with. Each instance registers in SteroController.Container3D in Awake and leaves it in
 * OnDestroy. Update watches SteroController.updateID, and on a change SteroChange caches the
 * SpriteRenderer and, in steroType 3, gives it its own copy of Mat3DRandom. In that mode every
 * frame also sends the sprite's on-screen pixel size to the shader as _SZ.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JALLERO.Stero
{
    public class Stero3D : MonoBehaviour
    {
        //UpdateParams!
        public float mm;
        public SteroObjectType steroObjectType;

        /// <summary>
        /// Starts at 0, so SteroChange first runs only once SteroController.updateID holds another
        /// value; until then spriteRenderer stays null and the shader branch in Update is skipped.
        /// </summary>
        private int updateID;

        private Vector3 originEulerAngles;
        private Material materialRandom;
        private Texture textureOrigin;
        private SpriteRenderer spriteRenderer;

        private void Awake()
        {
            SteroController.Container3D.Add(this);
            // Captured once so SetRotate sets an absolute angle from this pose instead of adding
            // to the current rotation.
            originEulerAngles = this.transform.eulerAngles;
        }
        private void Start()
        {

        }

        private void Update()
        {
            // 切换模式重新刷新
            if(updateID != SteroController.updateID)
            {
                updateID = SteroController.updateID;
                SteroChange();
            }
            // 更新设置数据
            SetLocalZ(this.mm);

            // 更新随机点模式下shader参数
            if (spriteRenderer != null && SteroController.steroType == 3)
            {
                float sceneSizeY = SteroController._instance.camera3D.GetComponent<Camera>().orthographicSize * 2f;
                float sceneSizeX = sceneSizeY / Screen.height * Screen.width;

                // Sprite size in world units as a share of the visible area, times screen pixels:
                // a 512 px texture at 100 ppu is 5.12 units, orthographicSize 5 shows 10 units, so
                // on a 1080 px screen it covers 552.96 px, or 276.48 with a lossyScale.y of 0.5.
                float shaderGetSizeY = spriteRenderer.sprite.texture.height / spriteRenderer.sprite.pixelsPerUnit / sceneSizeY * Screen.height;
                float shaderGetSizeX = spriteRenderer.sprite.texture.width / spriteRenderer.sprite.pixelsPerUnit / sceneSizeX * Screen.width;
                shaderGetSizeY *= this.transform.lossyScale.y;
                shaderGetSizeX *= this.transform.lossyScale.x;
                spriteRenderer.material.SetVector("_SZ", new Vector4(shaderGetSizeX, shaderGetSizeY));

            }
        }

        private void OnDestroy()
        {
            SteroController.Container3D.Remove(this);
        }


        // 根据毫米数设置物体的位置
        public void SetLocalZ(float mm)
        {
            float localz = mm / SteroController.mpw;
            Vector3 pos = base.gameObject.transform.localPosition;
            base.gameObject.transform.localPosition = new Vector3(pos.x,pos.y,localz);
        }

        // 设置物体角度
        public void SetRotate(float val)
        {
            // A starting yaw of 30 and val 45 gives 75 degrees, whatever the current rotation.
            this.transform.rotation = Quaternion.Euler(originEulerAngles.x, val + originEulerAngles.y, originEulerAngles.z);
        }

        public float OffsetPix()
        {
            float pixLeft = SteroController._instance.camera3DLeft.GetComponent<Camera>().WorldToScreenPoint(this.transform.position).x;
            float pixRight = SteroController._instance.camera3DRight.GetComponent<Camera>().WorldToScreenPoint(this.transform.position).x;
            // Positive when the left camera sees the object further right, e.g. 960 - 940 = 20.
            float pix = pixLeft - pixRight;
            return pix;

        }

        private void SteroChange()
        {
            spriteRenderer = this.GetComponent<SpriteRenderer>();
            if (spriteRenderer != null)
            {
                textureOrigin = spriteRenderer.sprite.texture;
                if (SteroController.steroType == 3)
                {
                    if (materialRandom == null)
                    {
                        // Made once and reused, so the values set below go to this object's copy
                        // and not to Mat3DRandom.
                        materialRandom = new Material(SteroController.Mat3DRandom);
                    }
                    spriteRenderer.material = materialRandom;
                    spriteRenderer.material.SetTexture("_MainTex", textureOrigin);
                    spriteRenderer.material.SetInt("_PointSize", SteroController.pointSize);
                }

            }

        }
    }
}
