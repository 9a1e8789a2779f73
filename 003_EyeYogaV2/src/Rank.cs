/*
 * Each time the object is enabled, configures its Canvas for the current scene. Listed scenes
 * render as a screen-space overlay, while every other scene binds the canvas to the main camera at
 * distance 3 with sorting order 8.
 */
using JALLERO.Stero;
using UnityEngine;
public class Rank : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnEnable()
    {
        Canvas canvas = GetComponent<Canvas>();
        // Scene names must match exactly; any unlisted name takes the default branch.
        switch (EyeYogaV2.Engine.SceneManager.currentSceneInfo.sceneName)
        {
            //大屏适配
            case "lts_bianshishibiao":
            case "lts_qingwaguohe":
            case "lts_zhaoyuanjin":
            case "lts_lianliankan":
            case "rhs_tetris":
            case "rhs_weixiaogou":
            case "rhs_dongtaishicharonghe":
            case "maze":
            case "sjjx_caibilainshuzi":
            case "sjjx_dazhuankuai":
            case "countingtheanimals":
            case "pickingeggs":
            case "sjcj_huangjinkuanggong":
            case "sjcj_pinyincaidan":
            case "sjcj_zhishengjifeiya":
            case "sjjx_shuzitaoquan":
            case "tss_kuangtaodongwu":
                canvas.renderMode = RenderMode.ScreenSpaceOverlay;
                break;
            default:
                // This branch keeps the Canvas's existing render mode. worldCamera and
                // planeDistance take effect only in Screen Space - Camera mode.
                canvas.worldCamera = Camera.main;
                canvas.planeDistance = 3f;
                canvas.sortingOrder = 8;
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
