/*
 * Singleton tool built on SingleTemplate_lts_001 that implements the ToolBase_lts_001 hooks as
 * no-ops.
 */
using UnityEngine;

using Scripts.Base;

namespace Scripts.Tools
{
  public class TimePlusTool : SingleTemplate_lts_001<TimePlusTool>, ToolBase_lts_001
  {

    public void OnInit()
    {
      
    }

    public void OnRelease()
    {
    
    }
  }
}
