// Stand-in for the Unity engine, not the real engine: the UnityEngine types and members that the
// game's scripts call. Engine.cs holds the engine's part (lifecycle, frames, physics, scenes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static readonly Dictionary<Type, FieldInfo[]> serialized = new Dictionary<Type, FieldInfo[]>();

        public string name;
        internal bool destroyed;

        /// <summary>
        /// Serialized lists and arrays start empty, never null, as Unity leaves them.
        /// </summary>
        public Object()
        {
            foreach (FieldInfo field in Serialized(GetType()))
                if (field.GetValue(this) == null && typeof(IList).IsAssignableFrom(field.FieldType))
                    field.SetValue(this, field.FieldType.IsArray ? Array.CreateInstance(field.FieldType.GetElementType(), 0) : Activator.CreateInstance(field.FieldType));
        }

        /// <summary>
        /// The fields Unity serializes: public or marked SerializeField, and not NonSerialized.
        /// </summary>
        internal static FieldInfo[] Serialized(Type type)
        {
            if (!serialized.TryGetValue(type, out FieldInfo[] fields))
            {
                var found = new List<FieldInfo>();
                for (Type t = type; t != typeof(Object); t = t.BaseType)
                    found.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute))));
                serialized[type] = fields = found.ToArray();
            }
            return fields;
        }

        /// <summary>
        /// A destroyed object reads as false and equals null.
        /// </summary>
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original, Transform parent = null) where T : Object => Engine.Instantiate(original, parent);

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(GameObject gameObject) => Engine.destroying.Add(gameObject);

        public static T FindObjectOfType<T>() where T : Object
            => Engine.Active.OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool prefab;

        public GameObject(string name)
        {
            this.name = name;
            this.transform = (Transform)this.Add(typeof(Transform));
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => this.active;
        internal bool activeInHierarchy => this.active && (this.transform.parent is null || this.transform.parent.gameObject.activeInHierarchy);
        internal bool InScene => this.transform.parent is null ? !this.prefab : this.transform.parent.gameObject.InScene;

        public T AddComponent<T>() where T : Component
        {
            var component = (T)this.Add(typeof(T));
            Engine.Refresh(this);
            return component;
        }

        internal Component Add(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            this.components.Add(component);
            return component;
        }

        public T GetComponent<T>() => this.components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            this.active = value;
            Engine.Refresh(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => this.gameObject.transform;

        public T GetComponent<T>() => this.gameObject.GetComponent<T>();

        public bool TryGetComponent<T>(out T component) => (component = this.GetComponent<T>()) != null;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, live, started;

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
    }

    /// <summary>
    /// A position relative to the parent, composed with the parent's position and scale.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        private Transform _parent;

        public Transform parent
        {
            get => this._parent;
            set => this.SetParent(value);
        }

        public Vector3 position
        {
            get => this._parent is null ? this.localPosition : this._parent.position + Scale(this._parent.lossyScale, this.localPosition);
            set
            {
                if (this._parent is null)
                {
                    this.localPosition = value;
                    return;
                }
                Vector3 offset = value - this._parent.position, scale = this._parent.lossyScale;
                this.localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }

        private Vector3 lossyScale => this._parent is null ? this.localScale : Scale(this._parent.lossyScale, this.localScale);

        private static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        /// <summary>
        /// Keeps the world position.
        /// </summary>
        public void SetParent(Transform parent)
        {
            Vector3 world = this.position;
            this.Link(parent);
            this.position = world;
        }

        internal void Link(Transform parent)
        {
            this._parent?.children.Remove(this);
            this._parent = parent;
            parent?.children.Add(this);
        }

        public IEnumerator GetEnumerator() => this.children.ToList().GetEnumerator();
    }

    public class ScriptableObject : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }

    /// <summary>
    /// Moves its object by its velocity each fixed step.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    /// <summary>
    /// A trigger box of this size around its object.
    /// </summary>
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
    }

    /// <summary>
    /// The stand-in draws nothing, so there is no animation to drive.
    /// </summary>
    public class Animator : Component
    {
        public void SetFloat(string name, float value) { }
    }

    public class AudioSource : Component
    {
        /// <summary>
        /// The stand-in's only sound: the clip's name, printed.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Console.WriteLine($"Sound: {clip.name}");
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float magnitude => (float)Math.Sqrt(this.x * this.x + this.y * this.y);

        public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);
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

        public static Vector3 zero => new Vector3();

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public enum KeyCode { W, A, S, D, J, K, Return, Space }

    /// <summary>
    /// The host says which keys are held in each frame (Engine.Hold).
    /// </summary>
    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);

        /// <summary>
        /// True only in the first frame that the key is held.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
    }

    public static class Time
    {
        public static float fixedDeltaTime => 0.02f;
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>
        /// The maximum is excluded.
        /// </summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void LogWarning(object message) => Console.WriteLine($"Warning: {message}");
    }

    /// <summary>
    /// Resumes a coroutine after this much game time.
    /// </summary>
    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }
}
