// Stand-in for the engine: the scene's objects and components, and the frame loop that drives the scripts.
// Only the members that the scripts, the host and the tests call.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    public class Object
    {
        public static T FindObjectOfType<T>() where T : Object => FindAnyObjectByType<T>();

        public static T FindAnyObjectByType<T>() where T : Object =>
            SceneManagement.SceneManager.Components().OfType<T>().FirstOrDefault();

        /// <summary>Copies a GameObject with its components into the scene.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject { tag = original.tag };
            copy.components.AddRange(original.components.Skip(1).Select(c => c.CopyTo(copy)));
            copy.transform.position = position;
            return copy;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => SceneManagement.SceneManager.destroyed.Add(obj);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        public GameObject()
        {
            AddComponent<Transform>();
            SceneManagement.SceneManager.Objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.components.OfType<T>().FirstOrDefault();

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        // Only turns about the vertical axis are kept: yaw in degrees.
        private float yaw;

        public void Rotate(float x, float y, float z) => yaw += y;

        public Vector3 TransformDirection(Vector3 v)
        {
            float angle = yaw * System.MathF.PI / 180, cos = System.MathF.Cos(angle), sin = System.MathF.Sin(angle);
            return new Vector3(v.x * cos + v.z * sin, v.y, v.z * cos - v.x * sin);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        private readonly List<(string method, float due, float rate)> repeats = new();

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            repeats.Add((methodName, Time.time + time, repeatRate));

        /// <summary>Calls a method by name, private ones too, as the engine does.</summary>
        internal void Send(string method, params object[] args) =>
            GetType().GetMethod(method, SceneManagement.SceneManager.Members)?.Invoke(this, args);

        internal void InvokeDue()
        {
            for (int i = 0; i < repeats.Count; i++)
            {
                var (method, due, rate) = repeats[i];
                if (due <= Time.time)
                {
                    repeats[i] = (method, due + rate, rate);
                    Send(method);
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Holds the loaded scene and runs its frames.</summary>
    public static class SceneManager
    {
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        public static readonly List<GameObject> Objects = new();
        internal static readonly HashSet<Object> destroyed = new();
        private static HashSet<(Collider, Collider)> touching = new();

        internal static List<Component> Components() =>
            Objects.Where(o => o.activeSelf).SelectMany(o => o.components).ToList();

        /// <summary>Empties the scene and resets the engine's clock, input and quit flag.</summary>
        public static void NewScene()
        {
            Objects.Clear();
            destroyed.Clear();
            touching.Clear();
            Time.time = 0;
            Input.Axes.Clear();
            Application.isQuitting = false;
        }

        /// <summary>Sets a field by name, as the scene loader fills a script's [SerializeField] fields.</summary>
        public static void Fill(object target, string field, object value) =>
            target.GetType().GetField(field, Members).SetValue(target, value);

        public static void RunFrame(float seconds)
        {
            Time.deltaTime = seconds;
            Time.time += seconds;
            var components = Components();
            var scripts = components.OfType<MonoBehaviour>().ToList();
            foreach (var script in scripts.Where(s => !s.started))
            {
                script.started = true;
                script.Send("Start");
            }
            scripts.ForEach(s => s.Send("Update"));
            scripts.ForEach(s => s.InvokeDue());
            components.OfType<NavMeshAgent>().ToList().ForEach(a => a.Walk(seconds));

            // A trigger touching a collider that is not one: both sides hear of it when it begins.
            var colliders = components.OfType<Collider>().ToList();
            var now = (from trigger in colliders where trigger.isTrigger
                       from other in colliders where !other.isTrigger && other.Overlaps(trigger)
                       select (trigger, other)).ToHashSet();
            foreach (var (trigger, other) in now.Except(touching))
            {
                Enter(trigger, other);
                Enter(other, trigger);
            }
            touching = now;

            Objects.RemoveAll(destroyed.Contains);
            destroyed.Clear();
        }

        private static void Enter(Component to, Collider other) =>
            to.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => s.Send("OnTriggerEnter", other));
    }
}
