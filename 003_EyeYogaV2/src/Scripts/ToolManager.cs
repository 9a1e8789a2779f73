/*
 * Static entry point InitTool switches on a ToolType_lts_001 value, with separate TimePlus and
 * TimeDecrease cases and a default.
 */
using Scripts.Base;
using Scripts.Tools;
using UnityEngine;

namespace Scripts
{
  public class ToolManager : MonoBehaviour
  {
    /*------------------Public Methods-----------------*/

    // 初始化道具
    // toolType: 道具类型
    public static void InitTool(ToolType_lts_001 toolType)
    {
      switch (toolType)
      {
        case ToolType_lts_001.TimePlus:
          break;
        
        case ToolType_lts_001.TimeDecrease:
          break;
        default:
          break;
      }
    }
  }
}
