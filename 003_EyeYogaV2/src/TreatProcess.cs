/// <summary>
/// 训练方式
/// </summary>
public static class TreatProcess
{
    /// <summary>
    /// BVController.ChangeTreat 的渲染方式
    /// </summary>
    public enum ParseEnum
    {
        /// <summary>
        /// 闪烁刺激图 (与 Stimulationplayer 的 ChangeTreat(3) 相同)
        /// </summary>
        ModelParse_twinkle = 3
    }
}
