// Stand-in for the inside of Cysharp's UniTask (UniTask stand-in, not the real package): the completion behind a UniTask.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Cysharp.Threading.Tasks
{
    /// <summary>Completes once (done, failed or cancelled) and then runs the waiting continuations itself, on the
    /// completing thread (no SynchronizationContext).</summary>
    internal class Promise
    {
        private readonly object gate = new object();
        private bool completed;
        private ExceptionDispatchInfo error;
        private Action continuations;

        /// <summary>The boxed state machine of the async method that completes this promise (see the method builders).</summary>
        internal Action MoveNext;

        public bool IsCompleted
        {
            get
            {
                lock (gate)
                {
                    return completed;
                }
            }
        }

        public void OnCompleted(Action continuation)
        {
            lock (gate)
            {
                if (!completed)
                {
                    continuations += continuation;
                    return;
                }
            }
            continuation();
        }

        public void SetDone()
        {
            Complete(null);
        }

        public void SetException(Exception exception)
        {
            Complete(ExceptionDispatchInfo.Capture(exception));
        }

        public void SetCanceled(CancellationToken token)
        {
            SetException(new OperationCanceledException(token));
        }

        /// <summary>Waits (blocking) until completed, then throws the failure or cancellation, if any.</summary>
        public void Wait()
        {
            lock (gate)
            {
                while (!completed)
                {
                    Monitor.Wait(gate);
                }
            }
            error?.Throw();
        }

        private void Complete(ExceptionDispatchInfo failure)
        {
            Action waiting;
            lock (gate)
            {
                if (completed)
                {
                    return;
                }
                completed = true;
                error = failure;
                waiting = continuations;
                continuations = null;
                Monitor.PulseAll(gate);
            }
            waiting?.Invoke();
        }

        /// <summary>Registers the async method's continuation with what it awaits (boxing its state machine once).</summary>
        internal void AwaitThen<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion
            where TStateMachine : IAsyncStateMachine
        {
            if (MoveNext == null)
            {
                IAsyncStateMachine boxed = stateMachine;
                MoveNext = boxed.MoveNext;
            }
            awaiter.OnCompleted(MoveNext);
        }
    }

    internal sealed class Promise<T> : Promise
    {
        private T result;

        public void SetResult(T value)
        {
            result = value;
            SetDone();
        }

        public T GetResult()
        {
            Wait();
            return result;
        }
    }
}
