// Stand-in for the Unity engine's object model and player loop (no Unity can run here). It runs the
// scripts as the engine does: Awake, Start and Update by name, Invoke timers, coroutines,
// SendMessage and scene loads, frame by frame, driven by the host through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name { get; set; }

        // As in Unity, a destroyed object compares equal to null and is false.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? (object)a == b : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) => (obj as GameObject)?.Destroy();

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        /// <summary>Live objects of type T (components of objects) active in the hierarchy.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                Engine.Send(behaviour, methodName, value);
        }

        internal void Destroy()
        {
            if (destroyed) return;
            destroyed = true;
            Engine.objects.Remove(this);
            components.ForEach(c => c.destroyed = true);
            transform.children.ToList().ForEach(child => child.gameObject.Destroy());
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position { get; set; }
        public Transform parent { get; private set; }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Engine.timers.Add((this, methodName, Engine.time + time));

        public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);
    }

    public class WaitForEndOfFrame { }

    /// <summary>The stand-in's own player loop, for the host in place of Unity's.</summary>
    public static class Engine
    {
        public const float FrameLength = 1f / 30;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, string method, float due)> timers = new List<(MonoBehaviour, string, float)>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        internal static float time;
        internal static int? pendingScene;

        /// <summary>A fresh start of the program: every object, timer and coroutine is dropped.</summary>
        public static void Reset()
        {
            objects.ToList().ForEach(g => g.Destroy());
            timers.Clear();
            coroutines.Clear();
            pendingScene = null;
        }

        /// <summary>Runs frames for that span of game time, one at the least.</summary>
        public static void Run(float seconds)
        {
            for (int frame = 0; frame < Math.Max(1, Math.Round(seconds / FrameLength)); frame++)
                Frame();
        }

        public static void Frame()
        {
            if (pendingScene is int index)
            {
                pendingScene = null;
                SceneManager.Load(index);
            }
            time += FrameLength;
            var resuming = coroutines.ToList();
            List<MonoBehaviour> waking;
            while ((waking = Behaviours().Where(b => !b.awoken).ToList()).Count > 0)
                foreach (var behaviour in waking)
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
            foreach (var behaviour in Behaviours().Where(b => !b.started).ToList())
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (var behaviour in Behaviours().ToList())
                if (behaviour && behaviour.gameObject.activeInHierarchy) Send(behaviour, "Update");
            foreach (var timer in timers.Where(t => t.due <= time).OrderBy(t => t.due).ToList())
            {
                timers.Remove(timer);
                if (timer.owner) Send(timer.owner, timer.method);
            }
            foreach (var coroutine in resuming)
            {
                coroutines.Remove(coroutine);
                Step(coroutine.owner, coroutine.routine);
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>();

        /// <summary>Runs a coroutine up to its next yield; it resumes next frame unless it ended or its object died.</summary>
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            try
            {
                if (owner && routine.MoveNext()) coroutines.Add((owner, routine));
            }
            catch (Exception e)
            {
                Report(e, owner, "coroutine");
            }
        }

        /// <summary>Calls a message by name, public or not, with the value if it takes one.</summary>
        internal static void Send(MonoBehaviour target, string message, object value = null)
        {
            var method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException, target, message);
            }
        }

        // As Unity does, an exception in a script is logged and the game goes on.
        static void Report(Exception e, MonoBehaviour target, string message) =>
            Debug.Log(e.GetType().Name + " in " + target.GetType().Name + "." + message + ": " + e.Message);
    }
}
