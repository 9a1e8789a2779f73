/*
 * Two small enums: anchoring space (local or world) and behaviour scope (scene or component).
 */
namespace EyeYogaV2.Bahaviour
{
    public enum AnchorType
    {
        Local = 0,
        World = 1
    }

    public enum BehaviourType
    {
        Scene = 0,
        Component = 1
    }
}
