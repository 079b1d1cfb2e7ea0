// Stand-in only (not in real Unity): the engine's player loop, driven by the host (Player, tests).
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Runs frames of fixed length: the clock, due delays, tweens, Start, Update.</summary>
    public static class PlayerLoop
    {
        public const float FrameTime = 0.02f;

        private static long frameCount;

        /// <summary>The engine clock in seconds (Time.time, in double precision).</summary>
        internal static double Now { get; private set; }

        public static bool QuitRequested { get; internal set; }

        /// <summary>One frame: the clock moves on, due UniTask delays complete (by due time), tweens advance,
        /// then Start once for each enabled, not yet started MonoBehaviour on an active object, then Update on all.</summary>
        public static void Step()
        {
            frameCount++;
            Now = frameCount * (double)(decimal)FrameTime; // 0.02 as a double, not the float's 0.0199999995
            Time.time = (float)Now;
            Time.deltaTime = FrameTime;
            DelayScheduler.CompleteDue(Now);
            TweenManager.Advance(Now);
            foreach (MonoBehaviour behaviour in ActiveBehaviours())
            {
                if (!behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            foreach (MonoBehaviour behaviour in ActiveBehaviours())
            {
                if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.Send("Update");
                }
            }
        }

        /// <summary>Steps round(seconds / FrameTime) frames, at least one when seconds > 0.</summary>
        public static void Advance(float seconds)
        {
            int frames = (int)System.Math.Round(seconds / FrameTime);
            if (seconds > 0f && frames < 1)
            {
                frames = 1;
            }
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        internal static void Reset()
        {
            frameCount = 0;
            Now = 0;
            Time.time = 0f;
            Time.deltaTime = 0f;
            QuitRequested = false;
            DelayScheduler.Clear();
            TweenManager.Clear();
        }

        /// <summary>The MonoBehaviours on objects active in hierarchy, in scene order.</summary>
        private static List<MonoBehaviour> ActiveBehaviours()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
            {
                behaviours.AddRange(root.GetComponentsInChildren<MonoBehaviour>(false));
            }
            return behaviours;
        }
    }
}
