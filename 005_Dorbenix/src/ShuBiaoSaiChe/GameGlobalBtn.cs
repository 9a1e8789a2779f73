/*
 * Turns a click on this GameObject's Button into one of the shared BVController.UI actions
 * selected by bt: opening the rank panel, going back to the main game or replaying.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ShuBiaoSaiChe
{
    /// <summary>
    /// 按钮组件:返回，再来一次，返回排行榜
    /// </summary>
    public class GameGlobalBtn : MonoBehaviour
    {
        public enum Btn_Type
        {
            Quit,//退出
            RePlay,
            Rank,//排行榜界面
            Regulation,//规则栏
        }
        public Btn_Type bt;
        // Start is called before the first frame update
        void Start()
        {
            // bt is read inside the listener on each click rather than at Start, so it can change
            // at run time; the Regulation case performs no action.
            GetComponent<Button>().onClick.AddListener(() =>
            {
                switch (bt)
                {
                    case Btn_Type.Rank:
                        BVController.UI.EnableRankPanel = true;
                        break;
                    case Btn_Type.Quit:
                        BVController.UI.BackMainGame();
                        break;
                    case Btn_Type.RePlay:
                        BVController.UI.ReplayGame();
                        break;
                    case Btn_Type.Regulation:
                        
                        break;
                }
            });
        }
    }
}
