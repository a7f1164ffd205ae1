// Stand-in for the BepInEx plug-in loader's API: BepInPlugin, BaseUnityPlugin, Paths and
// ThreadingHelper. The loader itself is the host's part (the tests and the example).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using BepInEx.Configuration;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
            this.Name = Name;
            this.Version = Version;
        }

        public string GUID { get; }
        public string Name { get; }
        public string Version { get; }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        /// <summary>The plug-in's config file, &lt;GUID&gt;.cfg in the loader's config folder.</summary>
        protected BaseUnityPlugin()
        {
            var info = (BepInPlugin)Attribute.GetCustomAttribute(GetType(), typeof(BepInPlugin));
            Config = new ConfigFile(Path.Combine(Paths.ConfigPath, info.GUID + ".cfg"));
        }

        public ConfigFile Config { get; }
    }

    public static class Paths
    {
        private static string configPath = Path.Combine(Directory.GetCurrentDirectory(), "BepInEx", "config");

        /// <summary>The loader's config folder; it exists once asked for, as the loader makes it.</summary>
        public static string ConfigPath
        {
            get => Directory.CreateDirectory(configPath).FullName;
            set => configPath = value;
        }
    }

    /// <summary>Runs calls that come from other threads on the main thread, at the next frame.</summary>
    public class ThreadingHelper : MonoBehaviour, ISynchronizeInvoke
    {
        private static ThreadingHelper instance;
        private readonly Queue<Action> queue = new Queue<Action>();

        public static ISynchronizeInvoke SynchronizingObject =>
            instance ??= new GameObject("BepInEx_ThreadingHelper").AddComponent<ThreadingHelper>();

        public bool InvokeRequired => !StandInEngine.OnMainThread;

        public IAsyncResult BeginInvoke(Delegate method, object[] args)
        {
            var result = new TaskCompletionSource<object>();
            lock (queue)
                queue.Enqueue(() => result.SetResult(method.DynamicInvoke(args)));
            return result.Task;
        }

        public object EndInvoke(IAsyncResult result) => ((Task<object>)result).Result;

        public object Invoke(Delegate method, object[] args) =>
            InvokeRequired ? EndInvoke(BeginInvoke(method, args)) : method.DynamicInvoke(args);

        private void Update()
        {
            while (true)
            {
                Action next;
                lock (queue)
                {
                    if (queue.Count == 0)
                        return;
                    next = queue.Dequeue();
                }
                next();
            }
        }
    }
}

namespace BepInEx.Bootstrap
{
    // The plug-in imports this namespace and uses nothing from it.
    internal static class NamespaceMarker
    {
    }
}
