// Stand-in for the UnityEngine.Playables namespace (the Unity engine's playables): the project only
// names the namespace in a `using`, so it holds just the play-state enum.
namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused = 0,
        Playing = 1
    }
}
