/*
 * Enums for device quality grades, publish platforms, scene kinds and treatment categories, each
 * numbered from 0.
 */
namespace EyeYogaV2.Engine
{
    public enum DeviceGrade
    {
        VeryLow = 0,
        Low = 1,
        Medium = 2,
        High = 3,
        VeryHigh = 4
    }

    /// <summary>
    /// Numbered 0 to 2, unlike the 1 to 3 codes ApplicationManager.model returns for the same
    /// platforms.
    /// </summary>
    public enum PublishPlatform
    {
        WIN = 0,
        ANDROID = 1,
        IOS = 2
    }

    public enum SceneType
    {
        Check = 0,
        Train = 1,
        Main = 2,
        Mock = 3
    }

    /// <summary>
    /// SceneInfo holds one of these in treatmentType and a list of them in treatmentTypes.
    /// </summary>
    public enum TreatmentType
    {
        SimultaneousVision = 0,
        FusionVision = 1,
        Stereopsis = 2,
        VisualFineness = 3,
        VisualStimulation = 4,
        Main = 5
    }
}
