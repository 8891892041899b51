// Stand-in for the Unity engine: the plain types, statics and components that the scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    // No rotation is simulated; the value is only carried along.
    public struct Quaternion
    {
    }

    public enum KeyCode
    {
        Escape
    }

    /// <summary>
    /// A key or button pressed by the host ("key Escape", "button Enter") is down in the next frame only.
    /// </summary>
    public static class Input
    {
        static HashSet<string> pressed = new HashSet<string>();
        static HashSet<string> down = new HashSet<string>();

        public static void Press(string keyOrButton)
        {
            pressed.Add(keyOrButton);
        }

        internal static void NextFrame()
        {
            down = pressed;
            pressed = new HashSet<string>();
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains("key " + key);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return down.Contains("button " + buttonName);
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        // The upper bound is exclusive.
        public static int Range(int min, int max)
        {
            return max > min ? generator.Next(min, max) : min;
        }

        public static float value
        {
            get { return (float)generator.NextDouble(); }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("[error] " + message);
        }
    }

    public static class Application
    {
        public static event Action quitting;

        // There is no browser: the address is printed.
        public static void OpenURL(string url)
        {
            Console.WriteLine("Opening URL: " + url);
        }

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    // No gravity or collision response: the body only moves by its velocity.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;
    }

    // No animation: the last trigger is kept.
    public class Animator : Behaviour
    {
        public string lastTrigger;

        public void SetTrigger(string name)
        {
            lastTrigger = name;
        }
    }

    public class Canvas : Behaviour
    {
    }
}
