// Stand-in for Cysharp's UnityAsyncExtensions (UniTask stand-in, not the real package): `await webRequest.SendWebRequest()`.
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace Cysharp.Threading.Tasks
{
    public static class UnityAsyncExtensions
    {
        public static UnityWebRequestAsyncOperationAwaiter GetAwaiter(this UnityWebRequestAsyncOperation asyncOperation)
        {
            return new UnityWebRequestAsyncOperationAwaiter(asyncOperation);
        }
    }

    /// <summary>Waits for the HTTP call; the continuation runs on the thread that finishes it.</summary>
    public readonly struct UnityWebRequestAsyncOperationAwaiter : ICriticalNotifyCompletion
    {
        private readonly UnityWebRequestAsyncOperation asyncOperation;

        internal UnityWebRequestAsyncOperationAwaiter(UnityWebRequestAsyncOperation asyncOperation)
        {
            this.asyncOperation = asyncOperation;
        }

        public bool IsCompleted
        {
            get { return asyncOperation.Sending.IsCompleted; }
        }

        /// <summary>
        /// GetResult here returns the request whatever its HTTP status, while UniTask throws
        /// UnityWebRequestException when the request ends in a connection or protocol error.
        /// </summary>
        public UnityWebRequest GetResult()
        {
            asyncOperation.Sending.GetAwaiter().GetResult();
            return asyncOperation.webRequest;
        }

        public void OnCompleted(Action continuation)
        {
            asyncOperation.Sending.ContinueWith(_ => continuation(), TaskScheduler.Default);
        }

        public void UnsafeOnCompleted(Action continuation)
        {
            OnCompleted(continuation);
        }
    }
}
