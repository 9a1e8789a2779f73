/*
 * Half-open ranges of pinyinType values for random eggs on levels 1 to 3; no End value is ever
 * drawn.
 */
namespace PinyinEggs
{
    public class Constans
    {
        public const int LevePinyinType1 = 1;
        public const int LevePinyinTypeEnd1 = 23;
        public const int LevePinyinType2 = 100;
        public const int LevePinyinTypeEnd2 = 122;
        public const int LevePinyinType3 = 200;
        public const int LevePinyinTypeEnd3 = 215;
    }
}
