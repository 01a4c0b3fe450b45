// A plain stand-in for the Unity engine's player loop and scene loading: what the engine does for a
// scene, driven frame by frame by the console start.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Each frame advances the engine's own clock, so that waits pass without sleeping.
    /// </summary>
    public static class Engine
    {
        public const float frameTime = 0.1f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly HashSet<Component> started = new HashSet<Component>();
        static readonly List<(IEnumerator routine, double until)> waiting = new List<(IEnumerator, double)>();
        static double time;

        /// <summary>
        /// True while a coroutine waits or a scene waits to load.
        /// </summary>
        public static bool Busy => waiting.Count > 0 || SceneManagement.SceneManager.pending != null;

        /// <summary>
        /// Calls Start once before the first Update, then Update, then resumes the coroutines whose
        /// wait is over, and last loads the scene asked for.
        /// </summary>
        public static void Frame()
        {
            time += frameTime;
            List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(started.Add).ToList()) Call(behaviour, "Start");
            foreach (MonoBehaviour behaviour in behaviours) Call(behaviour, "Update");
            foreach (var wait in waiting.Where(w => w.until <= time).ToList())
            {
                waiting.Remove(wait);
                Step(wait.routine);
            }
            string scene = SceneManagement.SceneManager.pending;
            if (scene == null) return;
            SceneManagement.SceneManager.pending = null;
            objects.Clear();
            started.Clear();
            waiting.Clear();
            SceneManagement.SceneManager.scenes[scene]();
        }

        /// <summary>
        /// Runs a coroutine up to its next yield; null waits one frame.
        /// </summary>
        internal static void Step(IEnumerator routine)
        {
            if (routine.MoveNext())
                waiting.Add((routine, time + (routine.Current is WaitForSecondsRealtime wait ? wait.waitTime : 0)));
        }

        static void Call(MonoBehaviour behaviour, string message)
        {
            behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                ?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scenes of the build, by name: the start supplies each as the code that builds it.
        /// </summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pending;

        /// <summary>
        /// At the end of the frame, the current scene's objects give way to the named scene.
        /// </summary>
        public static void LoadScene(string sceneName) => pending = sceneName;
    }
}
