// Stand-in host part for Unity's web requests: the Unity player finishes web requests on its main
// loop; here the frame loop (Host.Ticks) completes every request operation whose worker is done, so
// that `completed` callbacks and waiting coroutines run on the frame loop. Tests wait with
// RequestsPending. Host.Reset forgets the requests in flight (they are not aborted) and the cookies.
using System;
using System.Collections.Generic;
using UnityEngine.Networking;

namespace UnityEngine.StandIn
{
    public static partial class Host
    {
        private static readonly object requestsLock = new object();
        private static readonly List<UnityWebRequestAsyncOperation> requests = new List<UnityWebRequestAsyncOperation>();

        // True while any sent web request has not yet completed on the frame loop.
        public static bool RequestsPending
        {
            get
            {
                lock (requestsLock)
                {
                    return requests.Count > 0;
                }
            }
        }

        internal static void TrackRequest(UnityWebRequestAsyncOperation operation)
        {
            // Subscribing again each time keeps one subscription even if the events were cleared.
            Ticks -= FinishRequests;
            Ticks += FinishRequests;
            Resetting -= ForgetRequests;
            Resetting += ForgetRequests;
            lock (requestsLock)
            {
                requests.Add(operation);
            }
        }

        private static void FinishRequests()
        {
            List<UnityWebRequestAsyncOperation> finished = null;
            lock (requestsLock)
            {
                for (int i = 0; i < requests.Count; i++)
                {
                    UnityWebRequestAsyncOperation operation = requests[i];
                    if (operation.webRequest.isDone)
                    {
                        if (finished == null)
                        {
                            finished = new List<UnityWebRequestAsyncOperation>();
                        }
                        finished.Add(operation);
                        requests.RemoveAt(i);
                        i--;
                    }
                    else
                    {
                        operation.progress = operation.webRequest.downloadProgress;
                    }
                }
            }
            if (finished == null)
            {
                return;
            }
            foreach (UnityWebRequestAsyncOperation operation in finished)
            {
                try
                {
                    operation.Finish();
                }
                catch (Exception e)
                {
                    Report(e);
                }
            }
        }

        private static void ForgetRequests()
        {
            lock (requestsLock)
            {
                requests.Clear();
            }
            UnityWebRequest.ResetShared();
        }
    }
}
