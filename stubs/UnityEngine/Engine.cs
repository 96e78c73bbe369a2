// Stand-in for the Unity engine's small services that src/ calls: Application, Time, Screen, Input, Debug,
// WaitForSeconds, SerializeField, Random and Mathf. What Unity would show is printed on the console.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>StreamingAssets beside the program; tests may point it elsewhere.</summary>
        public static string streamingAssetsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets");

        /// <summary>The scene changes at the end of the frame.</summary>
        public static void LoadLevel(string name)
        {
            Debug.Log("LoadLevel " + name);
            PlayerLoop.pendingLevel = name;
        }

        public static void Quit()
        {
            Debug.Log("Quit");
            PlayerLoop.quit = true;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        public const int width = 1280;
        public const int height = 720;
        public static bool fullScreen;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return PlayerLoop.keys.Contains(key);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class SerializeField : Attribute { }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>An int from min up to max, max excluded.</summary>
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)generator.NextDouble() * (max - min);
        }
    }

    public static class Mathf
    {
        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static float Sqrt(float f)
        {
            return (float)Math.Sqrt(f);
        }
    }
}
