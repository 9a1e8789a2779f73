// Stand-in for the maker's stereo display SDK (namespace StereoSDK), which is not to be had here:
// only the mode numbers that the stereo library compares with SteroController's int fields,
// written from those callers (deviceType 0 screen, 1 headset; steroType 0 normal, 1 overlay,
// 2 underlay, 3 the sequence mode that shares the overlay branch; STEROCHROME, the red-cyan
// colour mode that a game names, is the overlay mode).
namespace StereoSDK
{
    public static class SteroDeviceType
    {
        public const int Display = 0;
        public const int HMD = 1;
    }

    public static class SteroType
    {
        public const int Center = 0;
        public const int Overlay = 1;
        public const int Underlay = 2;
        public const int Sequence = 3;
        public const int STEROCHROME = Overlay;
    }
}
