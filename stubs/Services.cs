/*
 * Stand-in for Unity's Time, Input, Debug, Application, SceneManager and the Inspector attributes.
 * The host sets keys and axes through Engine; there is no keyboard.
 */
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float time => (float)Engine.time;
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keysDown.Contains(key);
        }

        public static float GetAxisRaw(string axisName)
        {
            // An axis the host never set reads as 0 here, where Unity throws an error for an axis
            // missing from its Input Manager.
            return Engine.axes.TryGetValue(axisName, out float value) ? value : 0;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine($"[warning] {message}");
        }
    }

    public static class Application
    {
        /// <summary>
        /// This only prints and sets Engine.QuitRequested for the tests to read, where Unity's Quit
        /// shuts the player down.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("[application] quit");
            Engine.QuitRequested = true;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Engine.activeScene };
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.LoadScene(sceneBuildIndex);
        }
    }
}
