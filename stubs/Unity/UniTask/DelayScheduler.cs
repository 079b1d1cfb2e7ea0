// Stand-in for UniTask's delay timing (UniTask stand-in, not the real package): delays wait on the engine clock.
using System.Collections.Generic;
using System.Threading;

namespace Cysharp.Threading.Tasks
{
    /// <summary>Pending UniTask.Delay calls; PlayerLoop completes the due ones each frame.</summary>
    internal static class DelayScheduler
    {
        private sealed class Pending
        {
            public double Due;
            public long Order;
            public CancellationToken Token;
            public Promise Promise;
        }

        private static readonly List<Pending> pending = new List<Pending>();
        private static long added;

        public static void Add(double seconds, CancellationToken token, Promise promise)
        {
            added++;
            pending.Add(new Pending { Due = UnityEngine.PlayerLoop.Now + seconds, Order = added, Token = token, Promise = promise });
        }

        /// <summary>Cancels the cancelled ones and completes the due ones, in order of due time.</summary>
        public static void CompleteDue(double now)
        {
            List<Pending> ready = pending.FindAll(item => item.Token.IsCancellationRequested || item.Due <= now + 1e-6);
            ready.Sort((a, b) => a.Due != b.Due ? a.Due.CompareTo(b.Due) : a.Order.CompareTo(b.Order));
            foreach (Pending item in ready)
            {
                pending.Remove(item);
            }
            foreach (Pending item in ready)
            {
                if (item.Token.IsCancellationRequested)
                {
                    item.Promise.SetCanceled(item.Token);
                }
                else
                {
                    item.Promise.SetDone();
                }
            }
        }

        public static void Clear()
        {
            pending.Clear();
        }
    }
}
