/*
 * Mirrors one sprite, UI Image, RawImage or Text onto two generated copies, Left0 and Right0, and
 * keeps them matched to the original and to the global mode in SteroController.steroType. The
 * component registers in SteroController.Container2D on Awake and unregisters on destroy. Each
 * frame Update compares its cached updateID with SteroController.updateID; when they differ,
 * SteroChange creates or refreshes the copies and their per-eye materials for the new mode. Every
 * frame it then sets which copies are visible, copies position, rotation and accumulated scale,
 * and pushes a horizontal offset that is negated for the left copy. Init must run before
 * CalculateScale and before any copy is built, because both branch on the SteroProto it detects.
 * The public Update* methods let other code push sprite, colour, stencil, rect or scale changes to
 * the copies.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace JALLERO.Stero
{
    public class Stero2D : MonoBehaviour
    {
        /// <summary>
        /// Decides how the copies are treated. Background gets stencil 1/2, is hidden in mode 2,
        /// gets sorting order 100 and is made transparent in mode 5. UnderLay only moves this
        /// object to the "underlay" layer and never gets copies. Only Character gets per-side
        /// colour masking in SetEyeState123.
        /// </summary>
        public SteroObjectType steroObjectType = SteroObjectType.Character;
        /// <summary>
        /// Picks the stencil pair in UpdateLayer when the object is not a Background: Far 3/4,
        /// Middle 5/6, Near 7/8.
        /// </summary>
        public SteroLayer steroLayer;
        public SteroSide steroSideSimul = SteroSide.Both;
        public float steroOffset = 0.0f;

        /// <summary>
        /// Sent to both copies as _Concentration when the mode is 2.
        /// </summary>
        public float concentration = 0.5f;
        /// <summary>
        /// Init overwrites this from whichever renderer component it finds, so a value set in the
        /// inspector has no effect after Start.
        /// </summary>
        public SteroProtoType SteroProto = SteroProtoType.Unknown;

        [HideInInspector]
        public bool UseSteroOffset = false;
        [HideInInspector]
        public bool UseSteroSideSimul = false;
        /// <summary>
        /// Left0 and Right0 are created by Create123 and belong to this component. They are
        /// parented elsewhere, so OnDisable deactivates them and OnDestroy destroys them
        /// explicitly.
        /// </summary>
        [HideInInspector]
        public GameObject Left0;
        [HideInInspector]
        public GameObject Right0;
        [HideInInspector]
        public float offset = 0.0f;
        [HideInInspector]
        public SteroSide steroSide = SteroSide.Both;
        [HideInInspector]
        public Color colorLeft;
        [HideInInspector]
        public Color colorRight;
        [HideInInspector]
        public bool useObjectActive = false;
        [HideInInspector]
        public bool UseMoveManager = true;

        /// <summary>
        /// Last controller update id this object reacted to. It starts at 0, so no SteroChange runs
        /// until the controller's id differs from 0.
        /// </summary>
        protected int updateID;

        /// <summary>
        /// savedBgColor and bgColorSaved form a pair. The colour is captured once when mode 5
        /// blanks a background, then restored and the flag cleared when any other mode is applied.
        /// </summary>
        private Color savedBgColor;
        private bool bgColorSaved = false;

        /// <summary>
        /// ScaleX and ScaleY are the product of local scales up the hierarchy, written to the
        /// copies' localScale every frame by SetPosition. They stay 0 until CalculateScale runs.
        /// </summary>
        protected float ScaleX = 0.0f;
        protected float ScaleY = 0.0f;
        /// <summary>
        /// Local scale captured in Init and sent as _PointScale in mode 3. Later scale changes are
        /// not reflected there.
        /// </summary>
        protected Vector3 OrinigScale;

        /// <summary>
        /// Six per-object clones of the controller's template materials, one per eye for each of
        /// modes 1, 2 and 3. Cloning lets SetFloat and SetColor calls on one object's copies leave
        /// every other object untouched.
        /// </summary>
        protected Material matLeft01;
        protected Material matLeft02;
        protected Material matLeft03;
        protected Material matRight01;
        protected Material matRight02;
        protected Material matRight03;

        /// <summary>
        /// Registering in Awake and removing only in OnDestroy keeps the object in Container2D
        /// while it is disabled.
        /// </summary>
        void Awake()
        {
            SteroController.Container2D.Add(this);
        }
        /// <summary>
        /// Init has to come first, because CalculateScale branches on the SteroProto that Init
        /// sets.
        /// </summary>
        void Start()
        {
            Init();
            CalculateScale();
        }
        /// <summary>
        /// Reapplies visibility after re-enabling, undoing OnDisable for modes 1–3. On the first
        /// enable, Left0 and Right0 are still null, so nothing happens.
        /// </summary>
        void OnEnable()
        {
            SetEyeState();
        }
        /// <summary>
        /// Mode changes are detected by polling, so each object reacts once per new id. SetPosition
        /// must run before UpdateOffset because the Text branch of UpdateOffset overwrites the
        /// position SetPosition just wrote; swapping them would drop the text shift.
        /// </summary>
        void Update()
        {
            if (updateID != SteroController.updateID)
            {
                updateID = SteroController.updateID;
                SteroChange();
            }
            SetEyeState();
            SetPosition();
            UpdateOffset();
        }
        /// <summary>
        /// The copies live under the controller's container or canvases rather than under this
        /// object, so they would stay visible without this.
        /// </summary>
        void OnDisable()
        {
            if (Left0 != null)
            {
                Left0.SetActive(false);
            }
            if (Right0 != null)
            {
                Right0.SetActive(false);
            }
        }
        /// <summary>
        /// Copies are not children of this object and would outlive it otherwise.
        /// </summary>
        void OnDestroy()
        {
            SteroController.Container2D.Remove(this);
            Object.Destroy(Left0);
            Object.Destroy(Right0);
        }
        /// <summary>
        /// The material clones are made before the type check, so every detected type gets its own
        /// set. Detection takes the first match in the order SpriteRenderer, Image, RawImage, Text.
        /// An object with none of them is Unknown, and every type-specific branch later skips it.
        /// </summary>
        protected void Init()
        {
            OrinigScale = this.transform.localScale;
            matLeft01 = new Material(SteroController.Mat2D01);
            matLeft02 = new Material(SteroController.Mat2D02);
            matLeft03 = new Material(SteroController.Mat2D03);
            matRight01 = new Material(SteroController.Mat2D01);
            matRight02 = new Material(SteroController.Mat2D02);
            matRight03 = new Material(SteroController.Mat2D03);


            if (this.GetComponent<SpriteRenderer>() != null)
            {
                SteroProto = SteroProtoType.SpriteRenderer;
            }
            else if (this.GetComponent<Image>() != null)
            {
                SteroProto = SteroProtoType.Image;
            }
            else if (this.GetComponent<RawImage>() != null)
            {
                SteroProto = SteroProtoType.RawImage;
            }
            else if (this.GetComponent<Text>() != null)
            {
                SteroProto = SteroProtoType.Text;
            }
            else
            {
                SteroProto = SteroProtoType.Unknown;
            }
        }
        /// <summary>
        /// The background colour is restored on any mode other than 5, including values outside
        /// 0–5, which the switch ignores. SetEyeState runs last so the copies that were just
        /// created or updated get the right visibility at once.
        /// </summary>
        protected void SteroChange()
        {
            if (SteroController.steroType != 5)
            {
                RestoreBackgroundColor();
            }
            switch (SteroController.steroType)
            {
                case 0:
                    SteroChange0();
                    break;
                case 1:
                case 2:
                case 3:
                    SteroChange123();
                    break;
                case 4:
                    SteroChange4();
                    break;
                case 5:
                    SteroChange5();
                    break;
            }
            SetEyeState();
        }
        /// <summary>
        /// Modes 0, 4 and 5 hide both copies. Modes 1–3 use the per-side rules. Any other value
        /// leaves the active state unchanged.
        /// </summary>
        protected void SetEyeState()
        {
            switch (SteroController.steroType)
            {
                case 0:
                    SetEyeState045();
                    break;
                case 1:
                case 2:
                case 3:
                    SetEyeState123();
                    break;
                case 4:
                    SetEyeState045();
                    break;
                case 5:
                    SetEyeState045();
                    break;
            }
        }
        /// <summary>
        /// For Unknown, ScaleX and ScaleY keep their previous values, which are 0 if never
        /// computed.
        /// </summary>
        protected void CalculateScale()
        {
            if (SteroProto == SteroProtoType.SpriteRenderer)
            {
                CalculateScale2D();
            }
            else if (SteroProto == SteroProtoType.Image || SteroProto == SteroProtoType.RawImage || SteroProto == SteroProtoType.Text)
            {
                CalculateScaleUI();
            }
        }
        /// <summary>
        /// The copies sit under a different parent, so the original's accumulated scale is written
        /// as their local scale. For example, a sprite with local scale 2 under a parent of 0.5
        /// gives the copies scale 1. For UI the product stops below the root canvas, matching
        /// copies placed directly in CanvasLeft or CanvasRight.
        /// </summary>
        protected void SetPosition()
        {
            if (Left0 != null)
            {
                Left0.gameObject.transform.position = this.gameObject.transform.position;
                Left0.gameObject.transform.eulerAngles = this.gameObject.transform.eulerAngles;
                Left0.gameObject.transform.localScale = new Vector3(ScaleX, ScaleY, 1.0f);
            }
            if (Right0 != null)
            {
                Right0.gameObject.transform.position = this.gameObject.transform.position;
                Right0.gameObject.transform.eulerAngles = this.gameObject.transform.eulerAngles;
                Right0.gameObject.transform.localScale = new Vector3(ScaleX, ScaleY, 1.0f);
            }
        }
        /// <summary>
        /// Sprite, Image and RawImage copies stay in place and are shifted through the material's
        /// _OffSetX. Text copies are moved instead: the original is projected to screen space, its
        /// x is shifted by ±offset pixels, and the result is projected back. For example, screen x
        /// 400 with offset 10 gives 390 for the left copy and 410 for the right. Inactive or
        /// missing copies are skipped.
        /// </summary>
        protected void UpdateOffset()
        {
            if (SteroProto == SteroProtoType.SpriteRenderer)
            {
                if (Left0 != null && Left0.gameObject.activeSelf == true)
                {
                    Left0.GetComponent<SpriteRenderer>().material.SetFloat("_OffSetX", -offset);
                }
                if (Right0 != null && Right0.gameObject.activeSelf == true)
                {
                    Right0.GetComponent<SpriteRenderer>().material.SetFloat("_OffSetX", offset);
                }
            }
            else if (SteroProto == SteroProtoType.Image)
            {
                if (Left0 != null && Left0.gameObject.activeSelf == true)
                {
                    Left0.GetComponent<Image>().material.SetFloat("_OffSetX", -offset);
                }
                if (Right0 != null && Right0.gameObject.activeSelf == true)
                {
                    Right0.GetComponent<Image>().material.SetFloat("_OffSetX", offset);
                }
            }
            else if (SteroProto == SteroProtoType.RawImage)
            {
                if (Left0 != null && Left0.gameObject.activeSelf == true)
                {
                    Left0.GetComponent<RawImage>().material.SetFloat("_OffSetX", -offset);
                }
                if (Right0 != null && Right0.gameObject.activeSelf == true)
                {
                    Right0.GetComponent<RawImage>().material.SetFloat("_OffSetX", offset);
                }
            }
            else if (SteroProto == SteroProtoType.Text)
            {
                // Runs every frame for Text, even when both copies are missing or inactive.
                Camera cam = SteroController.CurrentCamera.GetComponent<Camera>();
                Vector3 worldPosition = cam.WorldToScreenPoint(this.transform.position);
                Vector3 leftPosition = new Vector3(worldPosition.x - offset, worldPosition.y, worldPosition.z);
                Vector3 rightPosition = new Vector3(worldPosition.x + offset, worldPosition.y, worldPosition.z);
                Vector3 leftScreenPosition = cam.ScreenToWorldPoint(leftPosition);
                Vector3 rightScreenPosition = cam.ScreenToWorldPoint(rightPosition);
                if (Left0 != null && Left0.gameObject.activeSelf == true)
                {
                    Left0.gameObject.transform.position = leftScreenPosition;
                }
                if (Right0 != null && Right0.gameObject.activeSelf == true)
                {
                    Right0.gameObject.transform.position = rightScreenPosition;
                }
            }
        }
        /// <summary>
        /// Call this after changing the original's sprite or texture. For SpriteRenderer each copy
        /// is updated on its own. The Image and RawImage branches need both copies, and they mark
        /// the material dirty so the UI graphic rebuilds with the new texture. Text is not handled.
        /// </summary>
        public void UpdateSprite()
        {
            if (SteroProto == SteroProtoType.SpriteRenderer)
            {
                SpriteRenderer sr = this.GetComponent<SpriteRenderer>();
                if (Left0 != null)
                {
                    Left0.GetComponent<SpriteRenderer>().sprite = sr.sprite;
                    Left0.GetComponent<SpriteRenderer>().sortingOrder = sr.sortingOrder;
                    Left0.GetComponent<SpriteRenderer>().size = sr.size;
                    Left0.GetComponent<SpriteRenderer>().material.SetTexture("_MainTex", sr.sprite.texture);
                }
                if (Right0 != null)
                {
                    Right0.GetComponent<SpriteRenderer>().sprite = sr.sprite;
                    Right0.GetComponent<SpriteRenderer>().sortingOrder = sr.sortingOrder;
                    Right0.GetComponent<SpriteRenderer>().size = sr.size;
                    Right0.GetComponent<SpriteRenderer>().material.SetTexture("_MainTex", sr.sprite.texture);
                }

            }
            else if (SteroProto == SteroProtoType.Image)
            {
                Image img = this.GetComponent<Image>();
                if (Left0 != null && Right0 != null)
                {
                    Left0.GetComponent<Image>().sprite = img.sprite;
                    Right0.GetComponent<Image>().sprite = img.sprite;
                    Left0.GetComponent<Image>().material.SetTexture("_MainTex", img.sprite.texture);
                    Right0.GetComponent<Image>().material.SetTexture("_MainTex", img.sprite.texture);
                    Left0.GetComponent<Image>().SetMaterialDirty();
                    Right0.GetComponent<Image>().SetMaterialDirty();
                }
            }
            else if (SteroProto == SteroProtoType.RawImage)
            {
                RawImage rimg = this.GetComponent<RawImage>();
                if (Left0 != null && Right0 != null)
                {
                    Left0.GetComponent<RawImage>().material.SetTexture("_MainTex", rimg.texture);
                    Right0.GetComponent<RawImage>().material.SetTexture("_MainTex", rimg.texture);
                    Left0.GetComponent<RawImage>().SetMaterialDirty();
                    Right0.GetComponent<RawImage>().SetMaterialDirty();
                }
            }
        }
        /// <summary>
        /// Pushes the original's tint to both copies as _OriginColor. Both copies must exist, and
        /// Text is not handled.
        /// </summary>
        public void UpdateOriginColor()
        {
            if (SteroProto == SteroProtoType.SpriteRenderer)
            {
                SpriteRenderer sr = this.GetComponent<SpriteRenderer>();
                if (Left0 != null && Right0 != null)
                {
                    Left0.GetComponent<SpriteRenderer>().material.SetColor("_OriginColor", sr.color);
                    Right0.GetComponent<SpriteRenderer>().material.SetColor("_OriginColor", sr.color);
                }
            }
            else if (SteroProto == SteroProtoType.Image)
            {
                Image img = this.GetComponent<Image>();
                if (Left0 != null && Right0 != null)
                {
                    Left0.GetComponent<Image>().material.SetColor("_OriginColor", img.color);
                    Right0.GetComponent<Image>().material.SetColor("_OriginColor", img.color);
                }
            }
            else if (SteroProto == SteroProtoType.RawImage)
            {
                RawImage rimg = this.GetComponent<RawImage>();
                if (Left0 != null && Right0 != null)
                {
                    Left0.GetComponent<RawImage>().material.SetColor("_OriginColor", rimg.color);
                    Right0.GetComponent<RawImage>().material.SetColor("_OriginColor", rimg.color);
                }
            }
        }
        /// <summary>
        /// Re-syncs sprites and assigns stencil ids. Left gets the odd value and right the even
        /// one: Background 1/2, Far 3/4, Middle 5/6, Near 7/8. Background is checked first, so its
        /// steroLayer is ignored. For Text, mL and mR stay null and nothing is set. The
        /// material-update methods call this last, after swapping in the mode's materials, so the
        /// stencil lands on the new material.
        /// </summary>
        public void UpdateLayer()
        {
            if (Left0 == null || Right0 == null) { return; }
            Material mL = null;
            Material mR = null;
            if (SteroProto == SteroProtoType.SpriteRenderer)
            {
                SpriteRenderer sr = this.GetComponent<SpriteRenderer>();
                SpriteRenderer srL = Left0.GetComponent<SpriteRenderer>();
                SpriteRenderer srR = Right0.GetComponent<SpriteRenderer>();
                srL.sprite = sr.sprite;
                srR.sprite = sr.sprite;
                mL = srL.material;
                mR = srR.material;
            }
            else if (SteroProto == SteroProtoType.Image)
            {
                Image img = this.GetComponent<Image>();
                Image imgL = Left0.GetComponent<Image>();
                Image imgR = Right0.GetComponent<Image>();
                imgL.sprite = img.sprite;
                imgR.sprite = img.sprite;
                mL = imgL.material;
                mR = imgR.material;
            }
            else if (SteroProto == SteroProtoType.RawImage)
            {
                RawImage rimgL = Left0.GetComponent<RawImage>();
                RawImage rimgR = Right0.GetComponent<RawImage>();
                mL = rimgL.material;
                mR = rimgR.material;
            }
            if (steroObjectType == SteroObjectType.Background)
            {
                if (mL != null)
                {
                    mL.SetFloat("_Stencil", 1);
                }
                if (mR != null)
                {
                    mR.SetFloat("_Stencil", 2);
                }
            }
            else if (steroLayer == SteroLayer.Far)
            {
                if (mL != null)
                {
                    mL.SetFloat("_Stencil", 3);
                }
                if (mR != null)
                {
                    mR.SetFloat("_Stencil", 4);
                }
            }
            else if (steroLayer == SteroLayer.Middle)
            {
                if (mL != null)
                {
                    mL.SetFloat("_Stencil", 5);
                }
                if (mR != null)
                {
                    mR.SetFloat("_Stencil", 6);
                }
            }
            else if (steroLayer == SteroLayer.Near)
            {
                if (mL != null)
                {
                    mL.SetFloat("_Stencil", 7);
                }
                if (mR != null)
                {
                    mR.SetFloat("_Stencil", 8);
                }
            }
        }
        /// <summary>
        /// CalculateScale otherwise runs only at Start, so call this after this object's or any
        /// parent's scale changes.
        /// </summary>
        public void UpdateScale()
        {
            CalculateScale();
        }

        #region Stero

        void SteroChange0()
        {

        }
        /// <summary>
        /// UnderLay objects are only moved to a layer and never get copies. The first call in mode
        /// 1–3 builds the copies. Later calls only swap and refresh their materials.
        /// </summary>
        void SteroChange123()
        {
            if (steroObjectType == SteroObjectType.UnderLay)
            {
                this.gameObject.layer = LayerMask.NameToLayer("underlay");
            }
            else if (Left0 == null && Right0 == null)
            {
                Create123();
            }
            else
            {
                UpdateParam123();
            }
        }
        void SteroChange4()
        {

        }
        /// <summary>
        /// A mode-5 background is hidden by making its own colour transparent. The flag stops a
        /// second mode-5 change from overwriting the saved colour with the transparent (0,0,0,0)
        /// one. Non-background objects are left unchanged here.
        /// </summary>
        void SteroChange5()
        {
            if (steroObjectType == SteroObjectType.Background)
            {
                if (SteroProto == SteroProtoType.SpriteRenderer)
                {
                    if (!bgColorSaved) { savedBgColor = this.gameObject.GetComponent<SpriteRenderer>().color; bgColorSaved = true; }
                    this.gameObject.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
                }
                else if (SteroProto == SteroProtoType.Image)
                {
                    if (!bgColorSaved) { savedBgColor = this.gameObject.GetComponent<Image>().color; bgColorSaved = true; }
                    this.gameObject.GetComponent<Image>().color = new Color(0, 0, 0, 0);
                }
                else if (SteroProto == SteroProtoType.RawImage)
                {
                    if (!bgColorSaved) { savedBgColor = this.gameObject.GetComponent<RawImage>().color; bgColorSaved = true; }
                    this.gameObject.GetComponent<RawImage>().color = new Color(0, 0, 0, 0);
                }
            }
        }
        /// <summary>
        /// Clearing the flag means the next mode-5 change saves the colour afresh.
        /// </summary>
        private void RestoreBackgroundColor()
        {
            if (!bgColorSaved) { return; }
            if (SteroProto == SteroProtoType.SpriteRenderer)
            {
                this.gameObject.GetComponent<SpriteRenderer>().color = savedBgColor;
            }
            else if (SteroProto == SteroProtoType.Image)
            {
                this.gameObject.GetComponent<Image>().color = savedBgColor;
            }
            else if (SteroProto == SteroProtoType.RawImage)
            {
                this.gameObject.GetComponent<RawImage>().color = savedBgColor;
            }
            bgColorSaved = false;
        }

        /// <summary>
        /// Shared by modes 0, 4 and 5: both copies are deactivated. They are not destroyed, so
        /// switching back to 1–3 reuses them.
        /// </summary>
        void SetEyeState045()
        {
            if (Left0 != null)
            {
                Left0.SetActive(false);
            }
            if (Right0 != null)
            {
                Right0.SetActive(false);
            }
        }
        /// <summary>
        /// Runs every frame in modes 1–3. A background in mode 2 is hidden entirely. Otherwise both
        /// copies are activated first, then a side is hidden either by deactivation or, for
        /// Character objects only, by setting its _Color to transparent while it stays active.
        /// Other object types in colour mode keep both copies active with their material colours
        /// untouched here.
        /// </summary>
        void SetEyeState123()
        {
            if (Left0 == null || Right0 == null) { return; }
            if (steroObjectType == SteroObjectType.Background && SteroController.steroType == 2)
            {
                Left0.SetActive(false);
                Right0.SetActive(false);
                return;
            }
            else
            {
                Left0.SetActive(true);
                Right0.SetActive(true);
            }
            if (SteroController.UseUIObjectActive || useObjectActive)
            {
                if (steroSide == SteroSide.Both)
                {
                    Left0.SetActive(true);
                    Right0.SetActive(true);
                }
                else if (steroSide == SteroSide.Left)
                {
                    Left0.SetActive(true);
                    Right0.SetActive(false);
                }
                else if (steroSide == SteroSide.Right)
                {
                    Left0.SetActive(false);
                    Right0.SetActive(true);
                }
                else if (steroSide == SteroSide.None)
                {
                    Left0.SetActive(false);
                    Right0.SetActive(false);
                }
            }
            else
            {
                // SteroColor values are read each frame, so changes to them reach Character copies
                // without a mode change.
                Color zero = new Color(0, 0, 0, 0);
                Color CL, CR;
                CL = SteroColor.ColorLeft;
                CR = SteroColor.ColorRight;
                if (steroObjectType == SteroObjectType.Character)
                {
                    if (SteroProto == SteroProtoType.SpriteRenderer)
                    {
                        if (steroSide == SteroSide.Both)
                        {
                            Left0.GetComponent<SpriteRenderer>().material.SetColor("_Color", CL);
                            Right0.GetComponent<SpriteRenderer>().material.SetColor("_Color", CR);
                        }
                        else if (steroSide == SteroSide.Left)
                        {
                            Left0.GetComponent<SpriteRenderer>().material.SetColor("_Color", CL);
                            Right0.GetComponent<SpriteRenderer>().material.SetColor("_Color", zero);
                        }
                        else if (steroSide == SteroSide.Right)
                        {
                            Left0.GetComponent<SpriteRenderer>().material.SetColor("_Color", zero);
                            Right0.GetComponent<SpriteRenderer>().material.SetColor("_Color", CR);
                        }
                        else if (steroSide == SteroSide.None)
                        {
                            Left0.GetComponent<SpriteRenderer>().material.SetColor("_Color", zero);
                            Right0.GetComponent<SpriteRenderer>().material.SetColor("_Color", zero);
                        }
                    }
                    else if (SteroProto == SteroProtoType.Image)
                    {
                        if (steroSide == SteroSide.Both)
                        {
                            Left0.GetComponent<Image>().material.SetColor("_Color", CL);
                            Right0.GetComponent<Image>().material.SetColor("_Color", CR);
                        }
                        else if (steroSide == SteroSide.Left)
                        {
                            Left0.GetComponent<Image>().material.SetColor("_Color", CL);
                            Right0.GetComponent<Image>().material.SetColor("_Color", zero);
                        }
                        else if (steroSide == SteroSide.Right)
                        {
                            Left0.GetComponent<Image>().material.SetColor("_Color", zero);
                            Right0.GetComponent<Image>().material.SetColor("_Color", CR);
                        }
                        else if (steroSide == SteroSide.None)
                        {
                            Left0.GetComponent<Image>().material.SetColor("_Color", zero);
                            Right0.GetComponent<Image>().material.SetColor("_Color", zero);
                        }
                    }
                    else if (SteroProto == SteroProtoType.RawImage)
                    {
                        if (steroSide == SteroSide.Both)
                        {
                            Left0.GetComponent<RawImage>().material.SetColor("_Color", CL);
                            Right0.GetComponent<RawImage>().material.SetColor("_Color", CR);
                        }
                        else if (steroSide == SteroSide.Left)
                        {
                            Left0.GetComponent<RawImage>().material.SetColor("_Color", CL);
                            Right0.GetComponent<RawImage>().material.SetColor("_Color", zero);
                        }
                        else if (steroSide == SteroSide.Right)
                        {
                            Left0.GetComponent<RawImage>().material.SetColor("_Color", zero);
                            Right0.GetComponent<RawImage>().material.SetColor("_Color", CR);
                        }
                        else if (steroSide == SteroSide.None)
                        {
                            Left0.GetComponent<RawImage>().material.SetColor("_Color", zero);
                            Right0.GetComponent<RawImage>().material.SetColor("_Color", zero);
                        }
                    }
                    else if (SteroProto == SteroProtoType.Text)
                    {
                        // The eye colour is multiplied component-wise by the text's own colour, or
                        // by white in mode 2. For example, left colour (1,0,0,1) times text colour
                        // (1,1,1,0.5) gives (1,0,0,0.5), so the text's alpha carries through.
                        Color alpha = new Color(1, 1, 1, 1);
                        if (SteroController.steroType == 2)
                        {
                            alpha = new Color(1, 1, 1, 1);
                        }
                        else
                        {
                            alpha = this.GetComponent<Text>().color;
                        }
                        if (steroSide == SteroSide.Both)
                        {
                            Left0.GetComponent<Text>().material.SetColor("_Color", CL * alpha);
                            Right0.GetComponent<Text>().material.SetColor("_Color", CR * alpha);
                        }
                        else if (steroSide == SteroSide.Left)
                        {
                            Left0.GetComponent<Text>().material.SetColor("_Color", CL * alpha);
                            Right0.GetComponent<Text>().material.SetColor("_Color", zero * alpha);
                        }
                        else if (steroSide == SteroSide.Right)
                        {
                            Left0.GetComponent<Text>().material.SetColor("_Color", zero * alpha);
                            Right0.GetComponent<Text>().material.SetColor("_Color", CR * alpha);
                        }
                        else if (steroSide == SteroSide.None)
                        {
                            Left0.GetComponent<Text>().material.SetColor("_Color", zero * alpha);
                            Right0.GetComponent<Text>().material.SetColor("_Color", zero * alpha);
                        }
                    }
                }
            }
        }
        #endregion

        #region Mat
        /// <summary>
        /// Builds both copies once. If either already exists it does nothing, so SteroChange123
        /// falls through to UpdateParam123 on later mode changes.
        /// </summary>
        void Create123()
        {
            // create
            if (Left0 != null || Right0 != null)
            {
                return;
            }
            Left0 = new GameObject();
            Right0 = new GameObject();
            if (SteroProto == SteroProtoType.SpriteRenderer)
            {
                // Sprite copies go under the shared Container. UI copies go under separate left
                // and right canvases.
                Left0.transform.parent = SteroController._instance.Container.transform;
                Right0.transform.parent = SteroController._instance.Container.transform;
            }
            else if (SteroProto == SteroProtoType.Image || SteroProto == SteroProtoType.RawImage || SteroProto == SteroProtoType.Text)
            {
                Left0.transform.parent = SteroController._instance.CanvasLeft.transform;
                Right0.transform.parent = SteroController._instance.CanvasRight.transform;
            }
            // The left and right copies get fixed layers 19 and 20.
            Left0.layer = 19;
            Right0.layer = 20;
            Left0.name = this.gameObject.name + "-Left0";
            // The left copy is placed first and the right copy last among its siblings, which sets
            // their draw order within the parent.
            Left0.transform.SetAsFirstSibling();

            Left0.transform.localScale = this.transform.localScale;
            Left0.transform.localEulerAngles = this.transform.localEulerAngles;
            Right0.name = this.gameObject.name + "-Right0";
            Right0.transform.SetAsLastSibling();
            Right0.transform.localScale = this.transform.localScale;
            Right0.transform.localEulerAngles = this.transform.localEulerAngles;

            if (SteroProto == SteroProtoType.SpriteRenderer)
            {
                Left0.AddComponent<SpriteRenderer>().drawMode = this.GetComponent<SpriteRenderer>().drawMode;
                Right0.AddComponent<SpriteRenderer>().drawMode = this.GetComponent<SpriteRenderer>().drawMode;
                UpdateMaterailSpriteRenderer();
                // Background sprite copies start with sorting order 100. UpdateSprite later
                // replaces it with the original's order.
                if (steroObjectType == SteroObjectType.Background)
                {
                    Left0.GetComponent<SpriteRenderer>().sortingOrder = 100;
                    Right0.GetComponent<SpriteRenderer>().sortingOrder = 100;
                }
            }
            else if (SteroProto == SteroProtoType.Image)
            {
                // UpdateRect runs before the Image is added, so the copy already has a
                // RectTransform with the original's anchors, size and pivot.
                UpdateRect();
                Left0.AddComponent<Image>();
                Right0.AddComponent<Image>();
                Left0.GetComponent<Image>().raycastTarget = false;
                Right0.GetComponent<Image>().raycastTarget = false;
                Left0.GetComponent<Image>().type = this.GetComponent<Image>().type;
                Right0.GetComponent<Image>().type = this.GetComponent<Image>().type;
                UpdateMaterailImage();
            }
            else if (SteroProto == SteroProtoType.RawImage)
            {
                UpdateRect();
                Left0.AddComponent<RawImage>();
                Right0.AddComponent<RawImage>();
                Left0.GetComponent<RawImage>().raycastTarget = false;
                Right0.GetComponent<RawImage>().raycastTarget = false;
                UpdateMaterailRawImage();
            }
            else if (SteroProto == SteroProtoType.Text)
            {
                UpdateRect();
                Left0.AddComponent<Text>();
                Right0.AddComponent<Text>();
                Text tl = Left0.GetComponent<Text>();
                Text tr = Right0.GetComponent<Text>();
                // Text copies do not use the mode materials. Each gets its own clone of its
                // default material, so setting _Color on one copy does not change other text.
                Material mL = new Material(tl.material);
                Material mR = new Material(tr.material);
                tl.material = mL;
                tr.material = mR;
                tl.raycastTarget = false;
                tr.raycastTarget = false;

                UpdateMaterailText();
            }
            // Called once both copies exist and are configured.
            Stero2DController.FlushOrder();
        }

        /// <summary>
        /// The refresh path for copies that already exist. Each method swaps in the current mode's
        /// materials and reapplies their properties.
        /// </summary>
        void UpdateParam123()
        {
            if (SteroProto == SteroProtoType.SpriteRenderer)
            {
                UpdateMaterailSpriteRenderer();
            }
            else if (SteroProto == SteroProtoType.Image)
            {
                UpdateMaterailImage();
            }
            else if (SteroProto == SteroProtoType.RawImage)
            {
                UpdateMaterailRawImage();
            }
            else if (SteroProto == SteroProtoType.Text)
            {
                UpdateMaterailText();
            }
        }
        /// <summary>
        /// Mode 0 returns before touching anything, though SteroChange123 only reaches this in
        /// modes 1–3. The mode-specific properties are set after the material swap so they land on
        /// the newly assigned clone. Mode 2 also enables the _INVERSEBG keyword, which only the
        /// sprite path does. The common properties follow, and UpdateLayer runs last to set the
        /// stencil.
        /// </summary>
        void UpdateMaterailSpriteRenderer()
        {
            SpriteRenderer srL = Left0.GetComponent<SpriteRenderer>();
            SpriteRenderer srR = Right0.GetComponent<SpriteRenderer>();
            switch (SteroController.steroType)
            {
                case 0:
                    return;
                case 1:
                    srL.material = matLeft01;
                    srR.material = matRight01;
                    break;
                case 2:
                    srL.material = matLeft02;
                    srR.material = matRight02;
                    srL.material.SetFloat("_Concentration", concentration);
                    srR.material.SetFloat("_Concentration", concentration);
                    srL.material.EnableKeyword("_INVERSEBG");
                    srR.material.EnableKeyword("_INVERSEBG");
                    break;
                case 3:
                    srL.material = matLeft03;
                    srR.material = matRight03;
                    srL.material.SetVector("_PointScale", new Vector4(OrinigScale.x, OrinigScale.y, 1, 1));
                    srR.material.SetVector("_PointScale", new Vector4(OrinigScale.x, OrinigScale.y, 1, 1));
                    srL.material.SetFloat("_PointSize", SteroController.pointSize);
                    srR.material.SetFloat("_PointSize", SteroController.pointSize);
                    break;
            }
            colorLeft = SteroColor.ColorLeft;
            colorRight = SteroColor.ColorRight;
            SpriteRenderer sr = this.GetComponent<SpriteRenderer>();
            srL.sprite = sr.sprite;
            srR.sprite = sr.sprite;
            srL.size = sr.size;
            srR.size = sr.size;
            srL.material.SetColor("_OriginColor", sr.color);
            srR.material.SetColor("_OriginColor", sr.color);
            // This reads sr.sprite.texture, so the original must have a sprite assigned by the
            // time copies are built or refreshed.
            srL.material.SetTexture("_MainTex", sr.sprite.texture);
            srR.material.SetTexture("_MainTex", sr.sprite.texture);
            srL.material.SetColor("_Color", colorLeft);
            srR.material.SetColor("_Color", colorRight);
            UpdateLayer();
        }
        /// <summary>
        /// Mode 3 also sends the original's rect size as _SZ and its screen position as _Center.
        /// These are computed only when the mode is applied, so later movement does not update
        /// them.
        /// </summary>
        void UpdateMaterailImage()
        {
            Image imgL = Left0.GetComponent<Image>();
            Image imgR = Right0.GetComponent<Image>();
            switch (SteroController.steroType)
            {
                case 0:
                    return;
                case 1:
                    imgL.material = matLeft01;
                    imgR.material = matRight01;
                    break;
                case 2:
                    imgL.material = matLeft02;
                    imgR.material = matRight02;
                    imgL.material.SetFloat("_Concentration", concentration);
                    imgR.material.SetFloat("_Concentration", concentration);
                    break;
                case 3:
                    imgL.material = matLeft03;
                    imgR.material = matRight03;
                    imgL.material.SetFloat("_PointSize", SteroController.pointSize);
                    imgR.material.SetFloat("_PointSize", SteroController.pointSize);
                    RectTransform rt = this.GetComponent<RectTransform>();
                    imgL.material.SetVector("_SZ", new Vector4(rt.rect.width, rt.rect.height, 0, 0));
                    imgR.material.SetVector("_SZ", new Vector4(rt.rect.width, rt.rect.height, 0, 0));
                    Vector3 centerPos = SteroController.CurrentCamera.WorldToScreenPoint(transform.position);
                    imgL.material.SetVector("_Center", new Vector4(centerPos.x, centerPos.y, 0, 0));
                    imgR.material.SetVector("_Center", new Vector4(centerPos.x, centerPos.y, 0, 0));
                    break;
            }
            Image img = this.GetComponent<Image>();
            imgL.sprite = img.sprite;
            imgR.sprite = img.sprite;
            imgL.material.SetColor("_OriginColor", img.color);
            imgR.material.SetColor("_OriginColor", img.color);
            imgL.material.SetTexture("_MainTex", img.sprite.texture);
            imgR.material.SetTexture("_MainTex", img.sprite.texture);

            imgL.material.SetColor("_Color", SteroColor.ColorLeft);
            imgR.material.SetColor("_Color", SteroColor.ColorRight);
            if (SteroController.steroType == 3)
            {
                imgL.material.SetInt("_PointSize", SteroController.pointSize);
                imgR.material.SetInt("_PointSize", SteroController.pointSize);
            }
            UpdateLayer();
        }
        /// <summary>
        /// Same pattern as the sprite version, except the texture comes from RawImage.texture and
        /// there is no sprite to copy.
        /// </summary>
        void UpdateMaterailRawImage()
        {
            RawImage rimgL = Left0.GetComponent<RawImage>();
            RawImage rimgR = Right0.GetComponent<RawImage>();
            switch (SteroController.steroType)
            {
                case 0:
                    return;
                case 1:
                    rimgL.material = matLeft01;
                    rimgR.material = matRight01;
                    break;
                case 2:
                    rimgL.material = matLeft02;
                    rimgR.material = matRight02;
                    rimgL.material.SetFloat("_Concentration", concentration);
                    rimgR.material.SetFloat("_Concentration", concentration);
                    break;
                case 3:
                    rimgL.material = matLeft03;
                    rimgR.material = matRight03;
                    rimgL.material.SetVector("_PointScale", new Vector4(OrinigScale.x, OrinigScale.y, 1, 1));
                    rimgR.material.SetVector("_PointScale", new Vector4(OrinigScale.x, OrinigScale.y, 1, 1));
                    rimgL.material.SetFloat("_PointSize", SteroController.pointSize);
                    rimgR.material.SetFloat("_PointSize", SteroController.pointSize);
                    break;
            }
            RawImage rimg = this.GetComponent<RawImage>();
            rimgL.material.SetColor("_OriginColor", rimg.color);
            rimgR.material.SetColor("_OriginColor", rimg.color);
            rimgL.material.SetTexture("_MainTex", rimg.texture);
            rimgR.material.SetTexture("_MainTex", rimg.texture);
            rimgL.material.SetColor("_Color", SteroColor.ColorLeft);
            rimgR.material.SetColor("_Color", SteroColor.ColorRight);
            if (SteroController.steroType == 3)
            {
                rimgL.material.SetInt("_PointSize", SteroController.pointSize);
                rimgR.material.SetInt("_PointSize", SteroController.pointSize);
            }
            UpdateLayer();
        }
        /// <summary>
        /// Text copies keep their own cloned materials in every mode, so only the eye colours are
        /// refreshed. SetEyeState123 then multiplies these by the text alpha each frame.
        /// </summary>
        void UpdateMaterailText()
        {
            colorLeft = SteroColor.ColorLeft;
            colorRight = SteroColor.ColorRight;
            Text tl = Left0.GetComponent<Text>();
            Text tr = Right0.GetComponent<Text>();
            tl.material.SetColor("_Color", colorLeft);
            tr.material.SetColor("_Color", colorRight);
        }

        #endregion
        /// <summary>
        /// Multiplies local scales from this transform up to the scene root. For example, self 2,
        /// parent 0.5 and root 3 give 3.
        /// </summary>
        void CalculateScale2D()
        {
            Transform trans = this.transform;
            ScaleX = 1.0f;
            ScaleY = 1.0f;
            while (true)
            {
                if (trans == null)
                {
                    break;
                }
                ScaleX *= trans.localScale.x;
                ScaleY *= trans.localScale.y;
                trans = trans.parent;
            }
        }
        /// <summary>
        /// Starts with this object's own scale and multiplies in each ancestor until the next
        /// parent holds a root Canvas. The root canvas's scale is excluded. For example, an image
        /// at 2 under a panel at 0.5 under the root canvas gives 1.
        /// </summary>
        void CalculateScaleUI()
        {
            Transform trans = this.transform;
            ScaleX = trans.localScale.x;
            ScaleY = trans.localScale.y;
            while (true)
            {
                Canvas c = trans.parent.GetComponent<Canvas>();
                if (c != null && c.isRootCanvas == true)
                {
                    break;
                }
                else
                {
                    trans = trans.parent;
                    ScaleX *= trans.localScale.x;
                    ScaleY *= trans.localScale.y;
                }
            }
        }
        /// <summary>
        /// Copies anchors, size and pivot but not the anchored position, since SetPosition rewrites
        /// the copies' world position every frame. Each copy gets a RectTransform first if it lacks
        /// one.
        /// </summary>
        public void UpdateRect()
        {
            if (Left0 == null || Right0 == null) { return; }
            RectTransform rt = this.GetComponent<RectTransform>();
            if (rt == null) { return; }
            if (Left0.GetComponent<RectTransform>() == null) { Left0.AddComponent<RectTransform>(); }
            Left0.GetComponent<RectTransform>().anchorMax = rt.anchorMax;
            Left0.GetComponent<RectTransform>().anchorMin = rt.anchorMin;
            Left0.GetComponent<RectTransform>().sizeDelta = rt.sizeDelta;
            Left0.GetComponent<RectTransform>().pivot = rt.pivot;

            if (Right0.GetComponent<RectTransform>() == null) { Right0.AddComponent<RectTransform>(); }
            Right0.GetComponent<RectTransform>().anchorMax = rt.anchorMax;
            Right0.GetComponent<RectTransform>().anchorMin = rt.anchorMin;
            Right0.GetComponent<RectTransform>().sizeDelta = rt.sizeDelta;
            Right0.GetComponent<RectTransform>().pivot = rt.pivot;
        }
    }
}
