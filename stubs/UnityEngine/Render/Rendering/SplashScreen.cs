// Stand-in for UnityEngine.Rendering.SplashScreen (the Unity engine): the stand-in shows no splash
// screen, so it is always finished; Stop and Begin change nothing that can be seen.
namespace UnityEngine.Rendering
{
    public static class SplashScreen
    {
        public enum StopBehavior
        {
            StopImmediate = 0,
            FadeOut = 1
        }

        public static bool isFinished
        {
            get { return true; }
        }

        public static void Begin()
        {
        }

        public static void Draw()
        {
        }

        public static void Stop(StopBehavior stopBehavior)
        {
        }
    }
}
