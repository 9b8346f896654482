// Stand-in for the Unity engine: Time, Screen, Debug, Animation, attributes, Scene and the empty namespaces.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 2048 by 1536 here; Unity reports the real screen or window size.
        /// </summary>
        public static int width => 2048;
        public static int height => 1536;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Debug
    {
        public static void Log(object message) => StandIn.Engine.Print("log: " + message);
        public static void LogWarning(object message) => StandIn.Engine.Print("warning: " + message);
        public static void LogError(object message) => StandIn.Engine.Print("error: " + message);
    }

    // Plays nothing: the animations are cosmetic.
    public class Animation : Behaviour
    {
        public bool Play() => true;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
    }
}

namespace UnityEngine.UI
{
    public static class UIStandInMarker
    {
    }
}

namespace UnityEngine.Serialization
{
    public static class SerializationStandInMarker
    {
    }
}
