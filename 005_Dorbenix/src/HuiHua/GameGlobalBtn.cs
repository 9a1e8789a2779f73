/*
 * Links a UI Button on the same object to one of four actions, chosen by bt in the inspector.
 * Start adds one click listener that reads bt at click time, so changing bt later changes what a
 * click does.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HuiHua
{
    public class GameGlobalBtn : MonoBehaviour
    {
        public enum Btn_Type
        {
            Quit,
            RePlay,
            Rank,
            Regulation
        }

        public Btn_Type bt;


        // Start is called before the first frame update
        void Start()
        {
            // A Button component must be on this object. Start runs once, so the listener is added
            // only once.
            Button button = GetComponent<Button>();
            // 动态添加监听
            button.onClick.AddListener(() =>
            {
                switch (bt)
                {
                    case Btn_Type.Quit:
                        
                        //没有退出按钮 转为显示 game over panel
                        BVController.UI.OpenGameoverPanel("游戏结束");
                        break;
                    case Btn_Type.RePlay:
                        BVController.UI.ReplayGame();
                        break;
                    case Btn_Type.Rank:
                        BVController.UI.EnableRankPanel = true;
                        break;
                    case Btn_Type.Regulation:
                        break;
                    default:
                        break;
                }
            });
        }
    }
}
