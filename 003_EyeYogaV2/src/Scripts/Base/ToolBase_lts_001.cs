/*
 * Interface with init and release hooks, plus an enum of two tool kinds.
 */
namespace Scripts.Base
{
    public interface ToolBase_lts_001
    {
        void OnInit();
        void OnRelease();
    }

    public enum ToolType_lts_001
    {
        TimePlus = 0,
        TimeDecrease = 1
    }
}
