// Stand-in for the Unity engine, which is not rebuilt here: only what the project calls, kept in
// memory, with the engine's frame loop as one call that the host makes, Engine.RunFrame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        // No scene is loaded here, so there is nothing to keep across a load.
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public class GameObject : Object
    {
        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T { gameObject = this };
            Engine.behaviours.Add(component);
            // Awake runs here as in Unity, but OnEnable and Start never run, while Unity calls
            // them before the component's first Update.
            typeof(T).GetMethod("Awake", Engine.flags)?.Invoke(component, null);
            return component;
        }
    }

    public class MonoBehaviour : Object
    {
        public GameObject gameObject { get; internal set; }

        public void StartCoroutine(string methodName, object value = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, Engine.flags);
            Coroutine coroutine = new Coroutine
            {
                owner = this,
                name = methodName,
                routine = (IEnumerator)method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value })
            };
            Engine.coroutines.Add(coroutine);
            Engine.Step(coroutine);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.coroutines.RemoveAll(c => c.owner == this && c.name == methodName);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator routine;
        internal float resumeAt;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // Engine time is the only time here.
    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float seconds) : base(seconds)
        {
        }
    }

    public static class Engine
    {
        internal const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        public static float time;

        // One frame: engine time moves on by the seconds given, each behaviour's Update runs, then each
        // coroutine whose wait is over goes on to its next yield.
        public static void RunFrame(float seconds)
        {
            time += seconds;
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                behaviour.GetType().GetMethod("Update", flags)?.Invoke(behaviour, null);
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutines.Contains(coroutine) && time >= coroutine.resumeAt)
                {
                    Step(coroutine);
                }
            }
        }

        internal static void Step(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                coroutines.Remove(coroutine);
                return;
            }
            WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.resumeAt = time + (wait != null ? wait.seconds : 0f);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values last only while the process runs and nothing is written to disk, unlike Unity,
        /// which keeps them between runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static int GetInt(string key, int defaultValue)
        {
            return values.TryGetValue(key, out object value) ? (int)value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue)
        {
            return values.TryGetValue(key, out object value) ? (string)value : defaultValue;
        }
    }
}
