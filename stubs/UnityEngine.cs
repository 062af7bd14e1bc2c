// Plain stand-in for the Unity engine: only the members that src/ calls, plus the scene list
// that the start and the tests read. It renders and simulates nothing.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public float magnitude => (float)System.Math.Sqrt(x * x + y * y + z * z);
    }

    public struct Quaternion
    {
        public float w;

        public static Quaternion identity => new Quaternion { w = 1 };
    }

    public class Object
    {
        /// <summary>What the scene holds: every copy that Instantiate has made.</summary>
        public static readonly List<Object> Scene = new List<Object>();

        public string name;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copy = (T)original.MemberwiseClone();
            Scene.Add(copy);
            return copy;
        }
    }

    public class GameObject : Object
    {
        public GameObject(string name) { this.name = name; }

        /// <summary>Creates the component and calls its Awake, as the engine does.</summary>
        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            var component = new T { name = name };
            typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(component, null);
            return component;
        }
    }

    public class MonoBehaviour : Object
    {
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>A whole number from min to max, max excluded; min when max is min.</summary>
        public static int Range(int min, int max) => random.Next(min, max);

        /// <summary>A random point inside the sphere of radius 1.</summary>
        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    var p = new Vector3(Next(), Next(), Next());
                    if (p.magnitude <= 1) return p;
                }
            }
        }

        private static float Next() => (float)(random.NextDouble() * 2 - 1);
    }
}
