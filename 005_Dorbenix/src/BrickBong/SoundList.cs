namespace BrickBong
{
    /// <summary>
    /// Clip names under Resources/Sounds.
    /// </summary>
    public static class SoundList
    {
        public const string sound_play_sfx_addball = "sfx_addball";
    }
}
