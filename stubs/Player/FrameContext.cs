// Part of the start (stubs/Player): the Unity player's synchronization context. An `await` in the
// program's code goes on on the main thread: what is posted to this context runs on the frame
// loop (Host.Ticks), as Unity's own context runs it once a frame.
using System.Collections.Generic;
using System.Threading;
using UnityEngine.StandIn;

namespace StandIn.Player
{
    public sealed class FrameContext : SynchronizationContext
    {
        private readonly Queue<KeyValuePair<SendOrPostCallback, object>> posted = new Queue<KeyValuePair<SendOrPostCallback, object>>();
        private static FrameContext installed;

        /// <summary>Makes it the current thread's context and runs its work once a frame.</summary>
        public static void Install()
        {
            if (installed == null)
            {
                installed = new FrameContext();
            }
            SetSynchronizationContext(installed);
            Host.Ticks -= installed.Run;
            Host.Ticks += installed.Run;
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (posted)
            {
                posted.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));
            }
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            d(state);
        }

        private void Run()
        {
            while (true)
            {
                KeyValuePair<SendOrPostCallback, object> work;
                lock (posted)
                {
                    if (posted.Count == 0)
                    {
                        return;
                    }
                    work = posted.Dequeue();
                }
                work.Key(work.Value);
            }
        }
    }
}
