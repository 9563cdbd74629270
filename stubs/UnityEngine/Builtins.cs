// Stand-in for the engine: values, time, input, and the built-in components, UI and navigation included.
// Only the members that the scripts, the host and the tests call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

        public Vector3 normalized => Distance(this, default) is float length && length > 0 ? this * (1 / length) : default;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b)
        {
            var d = a - b;
            return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public static class Random
    {
        private static readonly System.Random random = new();

        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);

        /// <summary>max is exclusive.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Input
    {
        /// <summary>The axes the player holds, by name; the host sets them.</summary>
        public static readonly Dictionary<string, float> Axes = new();

        public static float GetAxisRaw(string axisName) => Axes.GetValueOrDefault(axisName);
    }

    public static class Application
    {
        /// <summary>Set by Quit; the host ends on it. The process itself goes on.</summary>
        public static bool isQuitting { get; internal set; }

        public static void Quit() => isQuitting = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class SerializeFieldAttribute : Attribute
    {
    }

    public class Animator : Component
    {
        private readonly Dictionary<string, bool> flags = new();

        public void SetBool(string name, bool value) => flags[name] = value;
        public bool GetBool(string name) => flags.GetValueOrDefault(name);
    }

    /// <summary>Makes no sound: it only says whether it plays.</summary>
    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>A sphere about its object's position.</summary>
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;

        internal bool Overlaps(Collider other) =>
            Vector3.Distance(transform.position, other.transform.position) <= radius + other.radius;
    }

    /// <summary>Moves its object and keeps it on the ground plane y = 0.</summary>
    public class CharacterController : Collider
    {
        public bool isGrounded => transform.position.y <= 0;

        public void Move(Vector3 motion)
        {
            var position = transform.position + motion;
            position.y = MathF.Max(position.y, 0);
            transform.position = position;
        }
    }

    /// <summary>A flat terrain.</summary>
    public class Terrain : Component
    {
        public TerrainData terrainData;

        public float SampleHeight(Vector3 worldPosition) => 0;
    }

    public class TerrainData
    {
        public Vector3 size;
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float maxValue, value;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks straight to its destination at its speed while not stopped.</summary>
    public class NavMeshAgent : Component
    {
        public bool isStopped;
        public float speed = 3.5f;
        private Vector3? destination;

        public void SetDestination(Vector3 target) => destination = target;

        internal void Walk(float seconds)
        {
            if (!isStopped && destination is Vector3 target)
            {
                float step = MathF.Min(speed * seconds, Vector3.Distance(target, transform.position));
                transform.position += (target - transform.position).normalized * step;
            }
        }
    }
}
