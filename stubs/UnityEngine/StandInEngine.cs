// Stand-in only: Unity's player loop, which the engine runs and nothing in the game or the plug-in
// calls. The host (the tests and the example) runs frames and destroys objects through it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class StandInEngine
    {
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<(MonoBehaviour target, string method, double due)> invokes =
            new List<(MonoBehaviour, string, double)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static double clock;

        [ThreadStatic]
        private static bool inFrame;

        /// <summary>Whether this thread is running a frame: the engine's main thread, at work.</summary>
        internal static bool OnMainThread => inFrame;

        /// <summary>Runs frames of deltaTime seconds until that many seconds have passed.</summary>
        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            for (float passed = 0f; passed < seconds - deltaTime / 2f; passed += deltaTime)
                Frame(deltaTime);
        }

        /// <summary>
        /// One frame: Start for the behaviours that have not started, then Update, the invokes that
        /// are due, and LateUpdate.
        /// </summary>
        public static void Frame(float deltaTime = 0.02f)
        {
            Time.deltaTime = deltaTime;
            clock += deltaTime;
            inFrame = true;
            try
            {
                RunBehaviours();
            }
            finally
            {
                inFrame = false;
            }
        }

        private static void RunBehaviours()
        {
            var running = behaviours.ToList();
            foreach (var behaviour in running.Where(Runs).Where(behaviour => !behaviour.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in running.Where(behaviour => Runs(behaviour) && behaviour.started))
                Call(behaviour, "Update");
            foreach (var due in invokes.Where(invoke => invoke.due <= clock + 1e-6).OrderBy(invoke => invoke.due).ToList())
            {
                invokes.Remove(due);
                Call(due.target, due.method);
            }
            foreach (var behaviour in running.Where(behaviour => Runs(behaviour) && behaviour.started))
                Call(behaviour, "LateUpdate");
        }

        /// <summary>Destroys the object and everything under it, calling OnDestroy on its behaviours.</summary>
        public static void Destroy(GameObject gameObject)
        {
            foreach (var behaviour in gameObject.GetComponentsInChildren<MonoBehaviour>(true))
            {
                behaviour.destroyed = true;
                behaviours.Remove(behaviour);
                invokes.RemoveAll(invoke => invoke.target == behaviour);
                if (behaviour.awoken)
                    Call(behaviour, "OnDestroy");
            }
            gameObject.transform.SetParent(null);
        }

        internal static void Add(MonoBehaviour behaviour)
        {
            behaviours.Add(behaviour);
            if (behaviour.gameObject.activeInHierarchy)
                Awake(behaviour);
        }

        /// <summary>Awake for the behaviours of an object that has just become active in its hierarchy.</summary>
        internal static void WakeUp(GameObject gameObject)
        {
            foreach (var behaviour in gameObject.GetComponentsInChildren<MonoBehaviour>(false))
                if (!behaviour.awoken && !behaviour.destroyed)
                    Awake(behaviour);
        }

        internal static void Schedule(MonoBehaviour target, string method, float delay) =>
            invokes.Add((target, method, clock + delay));

        internal static void Cancel(MonoBehaviour target, string method) =>
            invokes.RemoveAll(invoke => invoke.target == target && invoke.method == method);

        private static bool Runs(MonoBehaviour behaviour) =>
            !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        private static void Awake(MonoBehaviour behaviour)
        {
            behaviour.awoken = true;
            Call(behaviour, "Awake");
        }

        /// <summary>Calls the named method, private ones too, as Unity finds them by name.</summary>
        private static void Call(MonoBehaviour behaviour, string method)
        {
            var key = (behaviour.GetType(), method);
            if (!methods.TryGetValue(key, out var found))
            {
                for (var type = key.Item1; type != null && found == null; type = type.BaseType)
                    found = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = found;
            }
            try
            {
                found?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
