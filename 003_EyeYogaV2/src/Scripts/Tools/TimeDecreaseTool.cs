/*
 * Singleton tool built on SingleTemplate_lts_001 that implements the ToolBase_lts_001 hooks OnInit
 * and OnRelease as no-ops.
 */
using Scripts.Base;
using UnityEngine;

namespace Scripts.Tools
{
  public class TimeDecreaseTool : SingleTemplate_lts_001<TimeDecreaseTool>, ToolBase_lts_001
  {
 
    public void OnInit()
    {
      
    }

    public void OnRelease()
    {
       
    }
  }
}
