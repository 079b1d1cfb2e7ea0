/*
 * Runs named, cancellable timed sequences. AddTask starts one for each unused name, RemoveTask
 * cancels it, and taskDic keeps the cancellation source only while the task runs.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace VallezaFramework
{
    /// <summary>
    /// 定时任务: 每轮在每个动作前等待 delay 秒, count 为 0 时一直重复直到移除
    /// </summary>
    public class UniTaskFrameComponent : MonoBehaviour
    {
        public static UniTaskFrameComponent Instance;

        private readonly Dictionary<string, CancellationTokenSource> taskDic = new Dictionary<string, CancellationTokenSource>();

        public void AddTask(string taskName, float delay, int count, Action init, Action end, params Action[] actions)
        {
            if (taskDic.ContainsKey(taskName))
            {
                return;
            }

            var cancellationTokenSource = new CancellationTokenSource();
            taskDic.Add(taskName, cancellationTokenSource);
            RunTask(taskName, delay, count, init, end, actions, cancellationTokenSource.Token);
        }

        public void RemoveTask(string taskName)
        {
            if (taskDic.TryGetValue(taskName, out var cancellationTokenSource))
            {
                taskDic.Remove(taskName);
                cancellationTokenSource.Cancel();
            }
        }

        private async void RunTask(string taskName, float delay, int count, Action init, Action end, Action[] actions, CancellationToken cancellationToken)
        {
            // Init runs synchronously inside AddTask, before the first await.
            init?.Invoke();
            try
            {
                // For example, delay 1, count 2 and actions A and B run A at 1 s, B at 2 s, A at 3
                // s and B at 4 s, then end. A negative count runs no round.
                for (int i = 0; count == 0 || i < count; i++)
                {
                    foreach (Action action in actions)
                    {
                        await UniTask.Delay(TimeSpan.FromSeconds(delay), cancellationToken: cancellationToken);
                        action();
                        // 动作中移除了自己
                        cancellationToken.ThrowIfCancellationRequested();
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // A cancelled task returns without calling end, because RemoveTask has already
                // removed its entry.
                return;
            }

            // The entry is removed before end runs, so end may start a new task under the same
            // name.
            taskDic.Remove(taskName);
            end?.Invoke();
        }
    }
}
