/// <summary>
/// Shared float animation durations; two of them are 0.5 divided by 3.
/// </summary>
public class AnimationDurations
{
    public const float RESET_BALL = 0.5f / 3f;
    public const float RESET_SCORE = 0.25f;
    public const float GAME_OVER_OUT = 0.25f;
    public const float WHITE_BG = 0.5f / 3f;
}
