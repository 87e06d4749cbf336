// Stand-in for the Unity engine (not the engine's code): the player loop that runs the scripts, frame by
// frame, and the scenes it loads by build index.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The scene builders, by build index.</summary>
        public static readonly List<Action> Scenes = new List<Action>();
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<GameObject> Destroyed = new List<GameObject>();
        internal static int SceneToLoad = -1;
        static readonly HashSet<Component> started = new HashSet<Component>();

        /// <summary>Unloads every object of the current scene and builds the one with this build index.</summary>
        public static void Load(int buildIndex)
        {
            foreach (GameObject root in Objects.Where(found => found.transform.parent == null).ToList())
            {
                Remove(root);
            }
            started.Clear();
            Destroyed.Clear();
            SceneToLoad = -1;
            Scenes[buildIndex]();
        }

        /// <summary>Runs one frame: the click, Start, Update, OnGUI, then destroys and a scene load.
        /// Returns whether a scene was loaded at its end.</summary>
        public static bool Frame(UI.Button click)
        {
            GUILayout.Shown.Clear();
            if (click != null)
            {
                Run(click.onClick.Invoke);
            }
            List<MonoBehaviour> pending;
            while ((pending = Active<MonoBehaviour>().Where(script => !started.Contains(script)).ToList()).Count > 0)
            {
                foreach (MonoBehaviour script in pending)
                {
                    started.Add(script);
                    Call(script, "Start");
                }
            }
            foreach (string method in new[] { "Update", "OnGUI" })
            {
                foreach (MonoBehaviour script in Active<MonoBehaviour>())
                {
                    Call(script, method);
                }
            }
            foreach (GameObject destroyed in Destroyed.ToList())
            {
                Remove(destroyed);
            }
            Destroyed.Clear();
            if (SceneToLoad < 0)
            {
                return false;
            }
            Load(SceneToLoad);
            return true;
        }

        /// <summary>The components of type T on the active objects of the scene.</summary>
        public static List<T> Active<T>()
        {
            return Objects.Where(found => found.activeInHierarchy).SelectMany(found => found.components.OfType<T>()).ToList();
        }

        internal static void Call(Component script, string method)
        {
            MethodInfo found = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (found != null)
            {
                Run(() => found.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null));
            }
        }

        /// <summary>Calls the method on every script of the object and of its active children.</summary>
        internal static void Notify(GameObject target, string method)
        {
            foreach (Component script in target.components.ToList())
            {
                Call(script, method);
            }
            foreach (Transform child in target.transform.children.Where(child => child.gameObject.activeSelf).ToList())
            {
                Notify(child.gameObject, method);
            }
        }

        static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                Application.Raise(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception);
            }
        }

        static void Remove(GameObject target)
        {
            if (target.activeInHierarchy)
            {
                Notify(target, "OnDisable");
            }
            // Its children were notified with it.
            target.activeSelf = false;
            foreach (Transform child in target.transform.children.ToList())
            {
                Remove(child.gameObject);
            }
            target.transform.parent = null;
            Objects.Remove(target);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.SceneToLoad = sceneBuildIndex;
        }
    }
}
