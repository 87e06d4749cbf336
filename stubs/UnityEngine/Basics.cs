// Stand-in for the Unity engine (not the engine's code): log messages, the on-screen label, random
// numbers and the UI's buttons and texts, as far as the game's scripts use them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Application.Raise(message?.ToString(), new System.Diagnostics.StackTrace(1).ToString(), LogType.Log);
        }
    }

    public static class GUILayout
    {
        /// <summary>The labels drawn this frame: what the screen shows.</summary>
        public static readonly List<string> Shown = new List<string>();

        public static void Label(string text)
        {
            Shown.Add(text);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max)
        {
            return min < max ? random.Next(min, max) : min;
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call)
            {
                listeners.Add(call);
            }

            public void Invoke()
            {
                foreach (Action listener in listeners.ToArray())
                {
                    listener();
                }
            }
        }
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }
}
