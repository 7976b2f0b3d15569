// Stand-in for Unity, the engine that hosts the race scripts and is not rebuilt here: only what the
// scripts and the start call, and in Engine the host loop that plays a scene's frames as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }

        public string tag { get { return gameObject.tag; } }
    }

    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Time.time + time));
        }
    }

    public class GameObject
    {
        public string name;

        public string tag;

        public Transform transform;

        private List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.behaviours.Add(behaviour);
            }
            return component;
        }

        public static GameObject FindWithTag(string tag)
        {
            // A tag that matches no object gives null here. Unity instead throws when the tag is
            // not defined in the project.
            return Engine.objects.Find(o => o.tag == tag);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// useGravity starts false in this stub, unlike a Unity Rigidbody, where it starts true. So
        /// a true value must have been set by a script.
        /// </summary>
        public bool useGravity;
    }

    public class Animation : Component
    {
        public string lastPlayed;

        /// <summary>
        /// This stub only records the name and returns nothing. Unity's Animation.Play returns a
        /// bool and actually plays the clip.
        /// </summary>
        public void Play(string animation)
        {
            lastPlayed = animation;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (a - b).magnitude;
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 way = target - current;
            float length = way.magnitude;
            if (length <= maxDistanceDelta)
            {
                return target;
            }
            float part = maxDistanceDelta / length;
            return new Vector3(current.x + way.x * part, current.y + way.y * part, current.z + way.z * part);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Time
    {
        public static float time;

        public static float timeScale = 1f;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    /// <summary>
    /// The host loop: NewScene starts an empty scene, and PlayFrame plays one frame of it, running each
    /// script's Start once before its first Update, then every Update, then the Invokes now due, each
    /// in the order the scripts were added.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();

        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

        internal static List<(MonoBehaviour behaviour, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();

        private static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        public static void NewScene()
        {
            objects.Clear();
            behaviours.Clear();
            invokes.Clear();
            started.Clear();
        }

        public static void PlayFrame(float seconds)
        {
            Time.time += seconds * Time.timeScale;
            foreach (MonoBehaviour behaviour in behaviours.Where(b => started.Add(b)).ToList())
            {
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.ToList())
            {
                Call(behaviour, "Update");
            }
            foreach (var due in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(due);
                Call(due.behaviour, due.method);
            }
        }

        private static void Call(MonoBehaviour behaviour, string method)
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null)
            {
                info.Invoke(behaviour, null);
            }
        }
    }
}
