// Stand-in for Cysharp's UniTask method builders (UniTask stand-in, not the real package): they let
// `async UniTask` and `async UniTask<T>` methods be written.
using System;
using System.Runtime.CompilerServices;

namespace Cysharp.Threading.Tasks
{
    public struct AsyncUniTaskMethodBuilder
    {
        /// <summary>
        /// This stub allocates a fresh Promise for each async method and never reuses it, unlike
        /// UniTask, which takes its runner objects from a pool.
        /// </summary>
        private Promise promise;

        public static AsyncUniTaskMethodBuilder Create()
        {
            return default(AsyncUniTaskMethodBuilder);
        }

        /// <summary>
        /// A method that finished without awaiting still gets a completed Promise here, unlike
        /// UniTask, which then hands back its shared completed task or a task built from the stored
        /// exception.
        /// </summary>
        public UniTask Task
        {
            get
            {
                promise ??= new Promise();
                return new UniTask(promise);
            }
        }

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            stateMachine.MoveNext();
        }

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void SetResult()
        {
            promise ??= new Promise();
            promise.SetDone();
        }

        public void SetException(Exception exception)
        {
            promise ??= new Promise();
            promise.SetException(exception);
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion
            where TStateMachine : IAsyncStateMachine
        {
            promise ??= new Promise();
            promise.AwaitThen(ref awaiter, ref stateMachine);
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion
            where TStateMachine : IAsyncStateMachine
        {
            promise ??= new Promise();
            promise.AwaitThen(ref awaiter, ref stateMachine);
        }
    }

    public struct AsyncUniTaskMethodBuilder<T>
    {
        private Promise<T> promise;

        public static AsyncUniTaskMethodBuilder<T> Create()
        {
            return default(AsyncUniTaskMethodBuilder<T>);
        }

        public UniTask<T> Task
        {
            get
            {
                promise ??= new Promise<T>();
                return new UniTask<T>(promise);
            }
        }

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            stateMachine.MoveNext();
        }

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void SetResult(T result)
        {
            promise ??= new Promise<T>();
            promise.SetResult(result);
        }

        public void SetException(Exception exception)
        {
            promise ??= new Promise<T>();
            promise.SetException(exception);
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion
            where TStateMachine : IAsyncStateMachine
        {
            promise ??= new Promise<T>();
            promise.AwaitThen(ref awaiter, ref stateMachine);
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion
            where TStateMachine : IAsyncStateMachine
        {
            promise ??= new Promise<T>();
            promise.AwaitThen(ref awaiter, ref stateMachine);
        }
    }
}
