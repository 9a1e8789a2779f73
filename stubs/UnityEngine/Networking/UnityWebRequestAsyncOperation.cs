// Stand-in for UnityEngine.Networking.UnityWebRequestAsyncOperation (Unity's web request module): what
// SendWebRequest returns. A coroutine may yield it; it completes (isDone, `completed`) on the host's
// frame loop once its request is done, so callbacks run on the main thread as in Unity.
namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; internal set; }

        // Called on the frame loop by Host.Networking.
        internal void Finish()
        {
            Complete();
        }
    }
}
