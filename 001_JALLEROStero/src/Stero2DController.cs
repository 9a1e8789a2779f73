/*
 * Drives the display-mode stereo output and the sibling order of 2D stereo objects. Awake stores
 * the component in the static _instance, which ChangeModel needs before it can run. ChangeModel
 * picks a blend material from SteroController by steroType and binds the left and right render
 * textures to it. OnRenderImage then blits every frame through that material, or copies the image
 * when none is set. FlushOrder2D reorders the Left0 and Right0 transforms of the objects in
 * SteroController.Container2D by layer, offset and kind.
 */
using System.Collections.Generic;
using System.Linq;
using StereoSDK;
using UnityEngine;
using UnityEngine.UI;

namespace JALLERO.Stero
{
    internal class Stero2DController : MonoBehaviour
    {
        internal static Stero2DController _instance;
        internal Camera cameraFace;
        internal Camera cameraLeft;
        internal Camera cameraRight;

        private Material materialCurr;

        private void Awake()
        {
            _instance = this;
        }

        private void Start()
        {
        }

        void Update()
        {
        }

        private void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            // Only the Display device type writes to destination; the HMD branch leaves it
            // untouched.
            if (SteroController.deviceType == SteroDeviceType.Display)
            {
                if (materialCurr != null) Graphics.Blit(source, destination, materialCurr);
                else Graphics.Blit(source, destination);
            }
            else if (SteroController.deviceType == SteroDeviceType.HMD)
            {
            }
        }

        /// <summary>
        /// Works only through _instance, so it throws if no Stero2DController has run Awake yet.
        /// Overlay and Sequence share MatCameraBlend01, while Underlay uses MatCameraBlend02 with
        /// an extra underlay texture and background color. The properties are written into
        /// SteroController's shared materials, so anything else that uses those materials sees them
        /// too.
        /// </summary>
        internal static void ChangeModel()
        {
            if (SteroController.deviceType == SteroDeviceType.Display)
            {
                if (SteroController.steroType == SteroType.Center)
                {
                    // Center mode clears the material; OnRenderImage then copies
                    // the source unchanged.
                    _instance.materialCurr = null;
                }
                else if (SteroController.steroType == SteroType.Overlay || SteroController.steroType == SteroType.Sequence)
                {
                    _instance.materialCurr = SteroController.MatCameraBlend01;
                    _instance.materialCurr.SetTexture("_TexLeft", SteroController.rtLeft);
                    _instance.materialCurr.SetTexture("_TexRight", SteroController.rtRight);
                }
                else if (SteroController.steroType == SteroType.Underlay)
                {
                    _instance.materialCurr = SteroController.MatCameraBlend02;
                    _instance.materialCurr.SetTexture("_TexLeft", SteroController.rtLeft);
                    _instance.materialCurr.SetTexture("_TexRight", SteroController.rtRight);
                    _instance.materialCurr.SetTexture("_TexUnderlay", SteroController.rtUnderLay);
                    _instance.materialCurr.SetColor("_ColorBG", SteroColor.ColorBG);
                }
            }
            else if (SteroController.deviceType == SteroDeviceType.HMD)
            {
            }
        }

        internal static void ResetValue()
        {
        }

        internal static void FlushOrder()
        {
            // Logs a warning on every call, then does the 2D reordering.
            Debug.LogWarning("FlushOrder");
            FlushOrder2D();
        }

        internal static void FlushOrder2D()
        {
            //背景在Camera Image上
            IEnumerable<Stero2D> objects_bg = SteroController.Container2D.Where(e => e.steroObjectType == SteroObjectType.Background);
            //远页
            IEnumerable<Stero2D> objects_list_far =
                SteroController.Container2D.Where(e => e.steroLayer == SteroLayer.Far && e.steroObjectType != SteroObjectType.Background && e.SteroProto != SteroProtoType.Text)
                               .OrderBy(e => e.offset);
            //-------Mid
            IEnumerable<Stero2D> objects_list_mid =
                SteroController.Container2D.Where(e => e.steroLayer == SteroLayer.Mid && e.steroObjectType != SteroObjectType.Background && e.SteroProto != SteroProtoType.Text)
                               .OrderBy(e => e.offset);
            //-------近页
            IEnumerable<Stero2D> objects_list_near =
                SteroController.Container2D.Where(e => e.steroLayer == SteroLayer.Near && e.steroObjectType != SteroObjectType.Background && e.SteroProto != SteroProtoType.Text)
                               .OrderBy(e => e.offset);

            //UGUI
            IEnumerable<Stero2D> objects_ugui = SteroController.Container2D.Where(e => e.SteroProto == SteroProtoType.Text).OrderBy(e => e.offset);


            // The queries above are deferred LINQ, so each foreach below filters and sorts
            // Container2D again. OrderBy is stable, so objects with equal offset keep their
            // container order in every pass.
            int order_index = 0;

            // order_index grows for every object visited, even when its transform is null, so each
            // object keeps a fixed slot. Example with two near, one mid, no far and one text
            // object: the left copies get 0, 1, 2 and 3, and the right copies of the near and mid
            // objects get 4, 5 and 6.
            foreach (var item in objects_list_near)
            {
                if (item.Left0 != null) item.Left0.transform.SetSiblingIndex(order_index);
                order_index++;
            }

            foreach (var item in objects_list_mid)
            {
                if (item.Left0 != null) item.Left0.transform.SetSiblingIndex(order_index);
                order_index++;
            }

            foreach (var item in objects_list_far)
            {
                if (item.Left0 != null) item.Left0.transform.SetSiblingIndex(order_index);
                order_index++;
            }

            // Objects that are neither background nor text and are not in Far, Mid or Near keep
            // their current sibling position.
            foreach (var item in objects_ugui)
            {
                if(item.Left0!=null) item.Left0.transform.SetSiblingIndex(order_index);
                order_index++;
            }

            foreach (var item in objects_list_near)
            {
                if(item.Right0!=null) item.Right0.transform.SetSiblingIndex(order_index);

                order_index++;
            }

            foreach (var item in objects_list_mid)
            {
                if(item.Right0!=null) item.Right0.transform.SetSiblingIndex(order_index);
                order_index++;
            }

            foreach (var item in objects_list_far)
            {
                if(item.Right0!=null) item.Right0.transform.SetSiblingIndex(order_index);
                order_index++;
            }

            // Backgrounds are left out of the layered lists and are instead moved to the end of
            // their sibling list, left copies first, then right copies.
            foreach (var item in objects_bg)
            {
                if (item.Left0 != null) item.Left0.transform.SetAsLastSibling();
            }

            foreach (var item in objects_bg)
            {
                if (item.Right0 != null) item.Right0.transform.SetAsLastSibling();
            }

            ///显示错位 Sprite和Text混合，固定sprite下方。
            foreach (var item in objects_ugui)
            {
                // Right copies of text objects are placed after the backgrounds have moved,
                // continuing the counter; in the example above the text's right copy gets index 7.
                if (item.Right0 != null) item.Right0.transform.SetSiblingIndex(order_index);
                order_index++;
            }
        }
    }
}
