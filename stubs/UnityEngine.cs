// A stand-in for Unity, the game's host engine: not Unity's code, only the members that the game's
// scripts call, written from those calls. Engine.cs runs the frames, the messages and the physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        static bool Gone(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : !Gone(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
        {
            // A component passed here fails the cast, unlike Unity, which clones that component's
            // object and returns the copy's component.
            var from = (GameObject)(Object)original;
            var copy = new GameObject(from.name + "(Clone)") { tag = from.tag, activeSelf = from.activeSelf };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.parent = parent;
            // Components are shallow copies: fields pointing at the original object or its
            // components still point there, where Unity remaps them to the clone.
            foreach (var c in from.components) {
                copy.components.Add(c.CopyTo(copy));
            }
            return (T)(Object)copy;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.Live().SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.scene.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (!value) {
                Engine.StopCoroutines(this);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        /// <summary>
        /// Transform is not in components, so GetComponent&lt;Transform&gt;() gives null here,
        /// unlike Unity, which returns the transform.
        /// </summary>
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(g => g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject to)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = to;
            return c;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal object wait;
        internal double until;
        internal int frame;
        internal bool done;
        internal Coroutine waiter;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public void Set(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static float Distance(Vector3 a, Vector3 b) { var d = a - b; return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    // Only the turn about z, all that a 2D game gives it.
    public struct Quaternion
    {
        public float z;
        public static Quaternion identity => default;
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { z = z };
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public static float Abs(float f) => Math.Abs(f);
        /// <summary>
        /// Math.Clamp throws when min exceeds max; Unity's Mathf.Clamp does not.
        /// </summary>
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Out.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.quit = true;
            Engine.Out.WriteLine("quit");
        }
    }

    public enum KeyCode { Backspace, Space }

    public static class Input
    {
        // Screen pixels; the host moves it.
        public static Vector3 mousePosition { get; set; }
        public static bool GetKeyDown(KeyCode key) => Engine.key == key;
    }

    // Orthographic, over a fixed screen.
    public class Camera : Behaviour
    {
        public const float width = 1920, height = 1080;
        public float orthographicSize = 5;

        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x * 2 - 1) * orthographicSize * width / height, c.y + (p.y * 2 - 1) * orthographicSize, c.z + p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(new Vector3(p.x / width, p.y / height, p.z));

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            // The result's z is 0 here, unlike Unity, which gives the distance from the camera in
            // world units.
            return new Vector3(((p.x - c.x) / (orthographicSize * width / height) + 1) / 2 * width, ((p.y - c.y) / orthographicSize + 1) / 2 * height);
        }
    }

    public class Sprite : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }

    public class Renderer : Component
    {
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    // Sound is a printed line: "SPEAKER plays CLIP".
    public class AudioSource : Behaviour
    {
        AudioClip current;
        public float volume = 1;
        /// <summary>
        /// isPlaying stays true after Play until the clip changes, unlike Unity, where it turns
        /// false when a clip that doesn't loop ends.
        /// </summary>
        public bool isPlaying { get; private set; }

        public AudioClip clip {
            get => current;
            set {
                if (value != current) {
                    isPlaying = false;
                }
                current = value;
            }
        }

        public void Play()
        {
            if (clip != null) {
                isPlaying = true;
                Engine.Out.WriteLine($"{name} plays {clip.name}");
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    // A square of side size, centred on its object.
    public class BoxCollider2D : Collider2D
    {
        public float size = 1;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        public Collision2D(GameObject other) { gameObject = other; }
    }
}
