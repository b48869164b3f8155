// Stands in for Unity: only the members that src/ and the start call, and the player's frame loop.
// It is not the engine: it draws nothing, and a scene is the list of objects that the start builds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public static readonly Vector3 zero;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2}, {w:F2})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color HSVToRGB(float H, float S, float V)
        {
            H -= (float)Math.Floor(H);
            return new Color { r = Channel(5, H, S, V), g = Channel(3, H, S, V), b = Channel(1, H, S, V), a = 1 };
        }
        static float Channel(float n, float h, float s, float v)
        {
            float k = (n + h * 6) % 6;
            return v - v * s * Math.Max(0, Math.Min(Math.Min(k, 4 - k), 1));
        }
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    // A struct, so that each renderer's material is its own.
    public struct Material { public Color color; }

    public class Object
    {
        public static GameObject Instantiate(GameObject original)
        {
            var copy = Copy(original);
            Player.scene.Add(copy);
            return copy;
        }
        static GameObject Copy(GameObject original)
        {
            var copy = new GameObject(original.name);
            copy.components.Clear();
            foreach (var component in original.components)
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.transform.children = new List<Transform>();
            foreach (var child in original.transform.children)
                Copy(child.gameObject).transform.parent = copy.transform;
            return copy;
        }
        /// <summary>
        /// Removes the object from the scene at once and sends OnDestroy right away, whereas Unity
        /// destroys at the end of the current frame.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            Player.scene.Remove(obj);
            foreach (var behaviour in Player.Behaviours(obj))
                Player.Send(behaviour, "OnDestroy");
        }
    }

    public class GameObject : Object
    {
        public string name;
        internal readonly List<Component> components = new List<Component>();
        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
        }
        public Transform transform => GetComponent<Transform>();
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = new Quaternion(0, 0, 0, 1);
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Transform parent
        {
            get => parentTransform;
            // The setter leaves the transform in its old parent's children and throws on null,
            // whereas Unity reparents and takes null as no parent.
            set { parentTransform = value; value.children.Add(this); }
        }
        public Transform root => parent == null ? this : parent.root;
        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
        // Turns forward (+z) toward the target: a pitch about x, then a yaw about y, with no roll.
        public void LookAt(Vector3 target)
        {
            var d = target + position * -1;
            double yaw = Math.Atan2(d.x, d.z) / 2, pitch = -Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) / 2;
            rotation = new Quaternion((float)(Math.Cos(yaw) * Math.Sin(pitch)), (float)(Math.Sin(yaw) * Math.Cos(pitch)),
                (float)(-Math.Sin(yaw) * Math.Sin(pitch)), (float)(Math.Cos(yaw) * Math.Cos(pitch)));
        }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    // The player's loop: Frame steps the scene by one frame.
    public static class Player
    {
        public static readonly List<GameObject> scene = new List<GameObject>();
        public static void Frame()
        {
            foreach (var behaviour in scene.ToArray().SelectMany(Behaviours).ToArray())
            {
                if (!scene.Contains(behaviour.transform.root.gameObject))
                    continue;
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
                // FixedUpdate runs exactly once per frame here, whereas Unity runs it as often as
                // the fixed timestep needs, which may be zero or several times.
                Send(behaviour, "FixedUpdate");
                Send(behaviour, "Update");
            }
        }
        internal static IEnumerable<MonoBehaviour> Behaviours(GameObject obj) =>
            obj.components.OfType<MonoBehaviour>().Concat(obj.transform.children.SelectMany(c => Behaviours(c.gameObject)));
        // What a message throws is printed, and the loop goes on.
        public static void Send(MonoBehaviour behaviour, string message)
        {
            try
            {
                behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
