// A stand-in for Unity's player loop, not Unity's code: the host's side of the stand-in. It keeps the scene,
// builds scenes by name and runs frames of fixed game time: Start, mouse messages, 2D overlaps, Update,
// coroutines, then deferred destroys and a pending scene load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frameTime = 1 / 60f;
        public static TextWriter Out = Console.Out;
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static double time;
        public static bool quit;
        public static bool mouse; // the host holds the button down
        public static KeyCode? key; // down for the next frame

        internal static List<GameObject> scene = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static string pending;
        static int frames;
        static bool wasMouse;
        static GameObject pressed;
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static bool Alive(GameObject g) => g.activeSelf && !g.destroyed;
        internal static List<GameObject> Live() => scene.Where(Alive).ToList();

        public static IReadOnlyList<GameObject> Objects => scene;

        // An object kept apart from the scene, for Instantiate to copy.
        public static GameObject Prefab(string name)
        {
            var g = new GameObject(name);
            scene.Remove(g);
            return g;
        }

        public static void Load(string name)
        {
            SceneManager.LoadScene(name);
            if (pending != null) {
                Switch();
            }
        }

        // Runs one frame; true when it loaded a scene.
        public static bool Frame()
        {
            frames++;
            time += frameTime;
            foreach (var b in Scripts()) {
                if (b.enabled && started.Add(b)) {
                    Call(b, "Start");
                }
            }
            Mouse();
            Physics();
            foreach (var b in Scripts()) {
                if (b.enabled && started.Contains(b)) {
                    Call(b, "Update");
                }
            }
            foreach (var c in routines.ToList()) {
                if (!c.done && c.frame < frames && (c.wait is WaitForSeconds ? time >= c.until - 1e-6 : !(c.wait is Coroutine k) || k.done)) {
                    Step(c);
                }
            }
            foreach (var g in doomed.ToList()) {
                Kill(g);
            }
            doomed.Clear();
            key = null;
            if (pending == null) {
                return false;
            }
            Switch();
            return true;
        }

        static List<MonoBehaviour> Scripts() => Live().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        static void Switch()
        {
            foreach (var g in scene.ToList()) {
                Kill(g);
            }
            scene = new List<GameObject>();
            routines.Clear();
            started.Clear();
            touching.Clear();
            pressed = null;
            var name = pending;
            pending = null;
            Out.WriteLine($"scene {name}");
            scenes[name]();
        }

        static void Kill(GameObject g)
        {
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            StopCoroutines(g);
            scene.Remove(g);
        }

        // Sends a message by name, private methods too; an exception is printed and the frame goes on.
        static void Call(MonoBehaviour b, string message, object arg = null)
        {
            var k = (b.GetType(), message);
            if (!methods.TryGetValue(k, out var m)) {
                methods[k] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (m == null || !Alive(b.gameObject)) {
                return;
            }
            try {
                m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            } catch (TargetInvocationException e) {
                Print(e.InnerException);
            }
        }

        static void Send(GameObject g, string message, object arg)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) {
                Call(b, message, arg);
            }
        }

        public static void Print(Exception e) => Out.WriteLine($"{e.GetType().Name}: {e.Message}");

        static bool Over(BoxCollider2D box, Vector3 p) =>
            Math.Abs(box.transform.position.x - p.x) <= box.size / 2 && Math.Abs(box.transform.position.y - p.y) <= box.size / 2;

        // A press goes to the collider under the mouse nearest the camera, the release to the same object.
        static void Mouse()
        {
            // Unlike Unity, which also sends OnMouseDrag each frame while the button is held, only
            // the press and the release are sent here.
            if (mouse && !wasMouse && Camera.main != null) {
                var p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                pressed = Boxes().Where(b => Over(b, p)).Reverse().OrderBy(b => b.transform.position.z).FirstOrDefault()?.gameObject;
                if (pressed != null) {
                    Send(pressed, "OnMouseDown", null);
                }
            } else if (!mouse && wasMouse && pressed != null) {
                Send(pressed, "OnMouseUp", null);
                pressed = null;
            }
            wasMouse = mouse;
        }

        static List<BoxCollider2D> Boxes() => Live().SelectMany(g => g.components).OfType<BoxCollider2D>().Where(b => b.enabled).ToList();

        static bool Overlap(BoxCollider2D a, BoxCollider2D b) =>
            Math.Abs(a.transform.position.x - b.transform.position.x) < (a.size + b.size) / 2 &&
            Math.Abs(a.transform.position.y - b.transform.position.y) < (a.size + b.size) / 2;

        // Boxes that begin to overlap get OnTriggerEnter2D when either is a trigger, else OnCollisionEnter2D;
        // a colliding pair that parts gets OnCollisionExit2D.
        static void Physics()
        {
            var boxes = Boxes();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++) {
                for (int j = i + 1; j < boxes.Count; j++) {
                    var (a, b) = (boxes[i], boxes[j]);
                    if (!Overlap(a, b) || !now.Add((a, b)) || touching.Contains((a, b))) {
                        continue;
                    }
                    // Unity sends these only when one of the pair has a Rigidbody2D; here no body
                    // is needed.
                    if (a.isTrigger || b.isTrigger) {
                        Send(a.gameObject, "OnTriggerEnter2D", b);
                        Send(b.gameObject, "OnTriggerEnter2D", a);
                    } else {
                        Send(a.gameObject, "OnCollisionEnter2D", new Collision2D(b.gameObject));
                        Send(b.gameObject, "OnCollisionEnter2D", new Collision2D(a.gameObject));
                    }
                }
            }
            // Trigger pairs that part get no OnTriggerExit2D here, and touching pairs no Stay
            // messages, unlike Unity, which sends both.
            foreach (var (a, b) in touching) {
                if (!now.Contains((a, b)) && !a.isTrigger && !b.isTrigger) {
                    Send(a.gameObject, "OnCollisionExit2D", new Collision2D(b.gameObject));
                    Send(b.gameObject, "OnCollisionExit2D", new Collision2D(a.gameObject));
                }
            }
            touching = now;
        }

        // Runs the body at once up to its first yield; on an inactive object it starts nothing.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            // Unity logs an error for a coroutine started on an inactive object; here a finished
            // one is returned silently.
            var c = new Coroutine { owner = owner, body = body, done = !Alive(owner.gameObject) };
            if (!c.done) {
                routines.Add(c);
                Step(c);
            }
            return c;
        }

        static void Step(Coroutine c)
        {
            c.frame = frames;
            try {
                if (c.body.MoveNext()) {
                    c.wait = c.body.Current;
                    if (c.wait is WaitForSeconds w) {
                        c.until = time + w.seconds;
                    } else if (c.wait is Coroutine k && !k.done) {
                        k.waiter = c;
                    }
                    return;
                }
            } catch (Exception e) {
                Print(e);
            }
            c.done = true;
            routines.Remove(c);
            if (c.waiter != null && !c.waiter.done) {
                Step(c.waiter);
            }
        }

        internal static void StopCoroutines(GameObject g)
        {
            foreach (var c in routines.Where(c => ReferenceEquals(c.owner.gameObject, g)).ToList()) {
                c.done = true;
                routines.Remove(c);
            }
        }
    }
}
