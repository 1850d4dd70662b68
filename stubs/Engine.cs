// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): the frame loop with its
// task scheduler, plain 2D physics, touch input, the camera, renderers without a screen, audio
// without a device, the animator's flags, PlayerPrefs, JsonUtility, Debug's Player.log and scenes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>Runs a script's task continuations on the frame loop's thread, between frames.</summary>
        sealed class FrameScheduler : TaskScheduler
        {
            internal readonly ConcurrentQueue<Task> queue = new ConcurrentQueue<Task>();
            internal Thread thread;
            protected override void QueueTask(Task task) => queue.Enqueue(task);
            protected override bool TryExecuteTaskInline(Task task, bool queued) => Thread.CurrentThread == thread && !queued && TryExecuteTask(task);
            protected override IEnumerable<Task> GetScheduledTasks() => queue.ToArray();
            internal void RunPending()
            {
                for (int n = queue.Count; n > 0 && queue.TryDequeue(out var t); n--) TryExecuteTask(t);
            }
        }
        static readonly FrameScheduler scheduler = new FrameScheduler();
        /// <summary>The engine's main thread: the frame loop's, between frames.</summary>
        internal static TaskScheduler MainThread => scheduler;

        /// <summary>Steps one frame of 1/60 s of game time; input, a host's tap, is handled first.</summary>
        public static void Step(Action input = null)
        {
            scheduler.thread = Thread.CurrentThread;
            var pending = new Task(scheduler.RunPending);
            pending.RunSynchronously(scheduler);
            var frame = new Task(() => Frame(input));
            frame.RunSynchronously(scheduler);
            if (frame.Exception != null) throw frame.Exception.InnerException;
        }

        /// <summary>Forgets every object, tween and touch: a fresh engine, for a new start in one process.</summary>
        public static void Reset()
        {
            foreach (var go in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
            objects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            Errors.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            Physics2D.contacts.Clear();
            Input.Touch();
            while (scheduler.queue.TryDequeue(out _)) { }
            Time.timeScale = 1;
            Time.time = 0;
            SceneManagement.SceneManager.pending = null;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float mass = 1;
        public bool isKinematic;
        /// <summary>One fixed step of 0.02 s of the force.</summary>
        public void AddForce(Vector2 force) => velocity += force * (0.02f / mass);
        public void Sleep() => velocity = Vector2.zero;

        /// <summary>Hangs by an enabled joint down to a fixed anchor.</summary>
        internal bool Held(HashSet<Rigidbody2D> seen)
        {
            if (!seen.Add(this)) return false;
            foreach (var j in gameObject.components.OfType<Joint2D>())
                if (j.enabled && (j.connectedBody == null || j.connectedBody.Held(seen))) return true;
            return false;
        }
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }
    public class DistanceJoint2D : Joint2D
    {
        public Vector2 connectedAnchor;
    }
    public class HingeJoint2D : Joint2D { }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual (Vector2 min, Vector2 max) Box() => (transform.position, transform.position);
        internal Rigidbody2D body => gameObject.GetComponentInParent<Rigidbody2D>();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;
        /// <summary>
        /// Rotation is ignored, so the box always stays axis-aligned, unlike Unity's box, which
        /// turns with the transform.
        /// </summary>
        internal override (Vector2 min, Vector2 max) Box()
        {
            var s = transform.lossyScale;
            Vector2 c = transform.TransformPoint(offset);
            var half = new Vector2(Mathf.Abs(size.x * s.x) / 2, Mathf.Abs(size.y * s.y) / 2);
            return (c - half, c + half);
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider.transform;
    }

    /// <summary>Plain 2D physics: gravity, velocity, joints that hold, boxes that overlap, and bodies that rest on kinematic ones.</summary>
    public static class Physics2D
    {
        /// <summary>
        /// A fixed value here, while Unity's Physics2D.gravity is a property that scripts can
        /// change.
        /// </summary>
        public static readonly Vector2 gravity = new Vector2(0, -9.81f);
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step(float dt)
        {
            var live = Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
            foreach (var rb in live.OfType<Rigidbody2D>())
            {
                // A body held by an enabled joint chain that ends at a fixed anchor stays still
                // here, while Unity's joints let it swing round the anchor.
                if (rb.destroyed || rb.isKinematic || rb.Held(new HashSet<Rigidbody2D>())) continue;
                // Overlapping solid bodies are not pushed apart; a body only stops when resting on
                // a kinematic collider, while Unity keeps dynamic colliders from passing through
                // each other.
                if (contacts.Any(p => Rests(rb, p.Item1, p.Item2) || Rests(rb, p.Item2, p.Item1))) { rb.velocity = Vector2.zero; continue; }
                rb.velocity += gravity * (rb.gravityScale * dt);
                rb.transform.position += (Vector3)(rb.velocity * dt);
            }
            var colliders = live.OfType<Collider2D>().Where(c => c.enabled).ToList();
            var boxes = colliders.Select(c => c.Box()).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var enter = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, b) = (boxes[i], boxes[j]);
                    if (a.min.x > b.max.x || b.min.x > a.max.x || a.min.y > b.max.y || b.min.y > a.max.y) continue;
                    var pair = (colliders[i], colliders[j]);
                    if (pair.Item1.body == null && pair.Item2.body == null) continue;
                    now.Add(pair);
                    if (!contacts.Contains(pair)) enter.Add(pair);
                }
            contacts = now;
            // Only the enter messages are sent; Unity also sends the Stay and Exit messages.
            foreach (var (a, b) in enter)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, "OnTriggerEnter2D", b, b);
                    Send(b, "OnTriggerEnter2D", a, a);
                }
                else
                {
                    Send(a, "OnCollisionEnter2D", new Collision2D { collider = b }, b);
                    Send(b, "OnCollisionEnter2D", new Collision2D { collider = a }, a);
                }
            }
        }

        /// <summary>A body's solid collider touching the solid collider of a kinematic body rests on it.</summary>
        static bool Rests(Rigidbody2D rb, Collider2D a, Collider2D on) =>
            a.body == rb && !a.isTrigger && !on.isTrigger && !on.destroyed && on.enabled && on.body != null && on.body.isKinematic;

        static void Send(Collider2D to, string message, object arg, Collider2D other)
        {
            if (to.destroyed || other.destroyed || !to.gameObject.activeInHierarchy || !to.enabled) return;
            foreach (var mb in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (!mb.destroyed && mb.enabled) Engine.Call(mb, message, arg);
        }
    }

    public enum TouchPhase { Began, Moved, Ended }
    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static Touch[] current = new Touch[0];
        static Vector3 mouse;
        /// <summary>For the host: the touches of the next frames (none: no finger down).</summary>
        public static void Touch(params Touch[] touches)
        {
            current = touches;
            if (touches.Length > 0) mouse = touches[0].position;
        }
        public static Touch[] touches => (Touch[])current.Clone();
        public static int touchCount => current.Length;
        public static Vector3 mousePosition => mouse;
    }

    public static class Screen
    {
        /// <summary>
        /// Settable fields with fixed values here; Unity's Screen.width and Screen.height are
        /// read-only and come from the display.
        /// </summary>
        public static int width = 1080, height = 1920;
    }

    /// <summary>Orthographic, over the portrait screen.</summary>
    public class Camera : Behaviour
    {
        public float aspect = 9f / 16f;
        public float orthographicSize = 5;
        /// <summary>
        /// Returns any Camera in the scene, while Unity's Camera.main is the enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => (Camera)Object.FindObjectOfType(typeof(Camera));

        /// <summary>
        /// p.z is ignored and the camera's own z is returned; Unity's orthographic camera uses p.z
        /// as the distance in front of it.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * orthographicSize * aspect,
                c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(((p.x - c.x) / (orthographicSize * aspect) + 1) / 2 * Screen.width,
                ((p.y - c.y) / orthographicSize + 1) / 2 * Screen.height, 0);
        }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Component
    {
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    /// <summary>No sound device: Play marks it playing for its clip's length of game time.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        float until = -1;
        public void Play()
        {
            until = Time.time + (clip == null ? 0 : clip.length);
        }
        public bool isPlaying => until >= 0 && (loop || Time.time < until);
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Only the bool values are kept, and no states, transitions or clips play, unlike Unity's
        /// Animator.
        /// </summary>
        Dictionary<string, bool> flags = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => flags[name] = value;
        public bool GetBool(string name) => flags.TryGetValue(name, out var v) && v;
        internal override void Cloned() => flags = new Dictionary<string, bool>(flags);
    }

    /// <summary>Kept in PlayerPrefs.json in the persistent data folder.</summary>
    public static class PlayerPrefs
    {
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, string> Read() => System.IO.File.Exists(File)
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string>();
        static void Write(string key, string value)
        {
            // Each Set rewrites the whole file at once, while Unity keeps changes in memory until
            // PlayerPrefs.Save or quitting.
            var all = Read();
            all[key] = value;
            System.IO.File.WriteAllText(File, JsonConvert.SerializeObject(all));
        }
        /// <summary>
        /// Every value is stored as text, so GetInt reads a number written by SetString; Unity
        /// keeps ints and strings apart and returns the default for the wrong type.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static void SetInt(string key, int value) => Write(key, value.ToString());
        public static string GetString(string key, string defaultValue = "") => Read().TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) => Write(key, value);
    }

    /// <summary>Public and [SerializeField] fields, no properties, as the engine serialises.</summary>
    public static class JsonUtility
    {
        sealed class Fields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                var members = new List<MemberInfo>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    members.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))));
                return members;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
            {
                var p = base.CreateProperty(member, ms);
                // Writable is forced, so readonly fields are filled as well, and dictionaries
                // serialise too; Unity's serializer skips both.
                p.Readable = p.Writable = true;
                return p;
            }
            protected override JsonObjectContract CreateObjectContract(Type type)
            {
                var c = base.CreateObjectContract(type);
                if (type.GetConstructor(Type.EmptyTypes) == null)
                {
                    c.OverrideCreator = _ => RuntimeHelpers.GetUninitializedObject(type);
                    c.CreatorParameters.Clear();
                }
                return c;
            }
        }
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new Fields(), ObjectCreationHandling = ObjectCreationHandling.Replace };
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
    }

    /// <summary>Appends to Player.log in the persistent data folder, as the player does.</summary>
    public static class Debug
    {
        static void Write(string kind, object message) =>
            File.AppendAllText(Path.Combine(Application.persistentDataPath, "Player.log"), kind + message + Environment.NewLine);
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static AsyncOperation pending;

        /// <summary>The host's scene of that name is built once allowSceneActivation is true.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) => pending = new AsyncOperation { scene = sceneName };

        internal static void Activate()
        {
            var op = pending;
            if (op == null || !op.allowSceneActivation) return;
            pending = null;
            Engine.LoadScene(op.scene);
            op.isDone = true;
        }
    }
}
