// Stand-in for Unity's UnityEngine.Object and the plain assets built on it (ScriptableObject,
// Texture2D), the editor attributes, Time and Debug. Only what the plug-in calls.
using System;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; } = "";
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Texture2D : Object
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header) => this.header = header;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    public static class Time
    {
        /// <summary>Seconds of the frame that is running; set by StandInEngine.</summary>
        public static float deltaTime { get; internal set; }
    }

    /// <summary>Unity's log, written on the console.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("[Warning] " + message);

        public static void LogError(object message, Object context) => Console.WriteLine("[Error] " + message);
    }
}

namespace UnityEngine.Rendering
{
    // The plug-in imports this namespace and uses nothing from it.
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.SceneManagement
{
    // The plug-in imports this namespace and uses nothing from it.
    internal static class NamespaceMarker
    {
    }
}
