// Stand-in for Cysharp's UniTask and UniTask<T> (UniTask stand-in, not the real package).
using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Cysharp.Threading.Tasks
{
    /// <summary>An awaitable task whose continuations run where the engine completes it (the player loop's thread).</summary>
    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
    public readonly struct UniTask
    {
        private readonly Promise promise;

        internal UniTask(Promise promise)
        {
            this.promise = promise;
        }

        /// <summary>
        /// Any number of awaits may share this promise, but a real UniTask may be awaited only
        /// once.
        /// </summary>
        public Awaiter GetAwaiter()
        {
            return new Awaiter(promise);
        }

        public static UniTask Delay(int millisecondsDelay, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Delay(TimeSpan.FromMilliseconds(millisecondsDelay), cancellationToken);
        }

        /// <summary>Completes on the engine clock, in the first frame at or after now + delay; a cancelled token
        /// makes it throw OperationCanceledException (checked each frame).</summary>
        public static UniTask Delay(TimeSpan delayTimeSpan, CancellationToken cancellationToken = default(CancellationToken))
        {
            Promise promise = new Promise();
            if (cancellationToken.IsCancellationRequested)
            {
                promise.SetCanceled(cancellationToken);
            }
            else
            {
                DelayScheduler.Add(delayTimeSpan.TotalSeconds, cancellationToken, promise);
            }
            return new UniTask(promise);
        }

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            private readonly Promise promise;

            internal Awaiter(Promise promise)
            {
                this.promise = promise;
            }

            public bool IsCompleted
            {
                get { return promise == null || promise.IsCompleted; }
            }

            /// <summary>Throws the failure or OperationCanceledException; blocks if called before completion.</summary>
            public void GetResult()
            {
                promise?.Wait();
            }

            public void OnCompleted(Action continuation)
            {
                promise.OnCompleted(continuation);
            }

            public void UnsafeOnCompleted(Action continuation)
            {
                promise.OnCompleted(continuation);
            }
        }
    }

    /// <summary>An awaitable task with a result.</summary>
    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder<>))]
    public readonly struct UniTask<T>
    {
        private readonly Promise<T> promise;

        internal UniTask(Promise<T> promise)
        {
            this.promise = promise;
        }

        public Awaiter GetAwaiter()
        {
            return new Awaiter(promise);
        }

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            private readonly Promise<T> promise;

            internal Awaiter(Promise<T> promise)
            {
                this.promise = promise;
            }

            public bool IsCompleted
            {
                get { return promise == null || promise.IsCompleted; }
            }

            /// <summary>The result (blocks if called before completion), or the failure thrown.</summary>
            public T GetResult()
            {
                return promise == null ? default(T) : promise.GetResult();
            }

            public void OnCompleted(Action continuation)
            {
                promise.OnCompleted(continuation);
            }

            public void UnsafeOnCompleted(Action continuation)
            {
                promise.OnCompleted(continuation);
            }
        }
    }
}
