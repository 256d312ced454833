// Plain stand-ins for the parts of Unity that draw, animate, simulate or read the device:
// renderers, Camera, Canvas, Animator (states and their clips' events as the host gives them),
// ParticleSystem, Physics2D (its queries on the scene's 2D colliders; no body is moved), Input
// (the touches and keys the host gives), GUI (the clicks and typing that a host makes, the labels
// it draws kept for the host to read) and the Android bridge (the package's version, the push
// plug-in's registration answered with a token, default answers otherwise).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public Material material { get; set; } = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go != null ? go.GetComponent<Camera>() : null;
            }
        }

        /// <summary>An orthographic camera at its object's position, on a 640x1136 screen.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = orthographicSize * 2f / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, p.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            float halfHeight = orthographicSize;
            float halfWidth = halfHeight * Screen.width / Screen.height;
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / (2f * halfWidth) + 0.5f, (p.y - c.y) / (2f * halfHeight) + 0.5f, p.z - c.z);
        }
    }

    public class Canvas : Behaviour
    {
    }

    public struct AnimatorStateInfo
    {
        internal string name_;
        internal float normalizedTime_;

        public bool IsName(string name) { return name_ == name; }
        public float normalizedTime { get { return normalizedTime_; } }
        public int fullPathHash { get { return Animator.StringToHash(name_ ?? string.Empty); } }
    }

    /// <summary>
    /// Plays the states that the host gave it (Host.AnimatorState: in Unity, the controller and
    /// its clips are assets): the first is the default state, played from its start each time the
    /// animator is enabled; Play starts another. Each frame the state's time runs on by deltaTime
    /// times speed, and the clip's events whose time has come are sent, in order, as Unity sends a
    /// clip's events. Parameters (SetBool, SetTrigger) drive no transitions.
    /// </summary>
    public class Animator : Behaviour
    {
        internal List<KeyValuePair<string, (float time, string name, object value)[]>> states_ = new List<KeyValuePair<string, (float, string, object)[]>>();
        private string state_;
        private (float time, string name, object value)[] events_ = new (float, string, object)[0];
        private float time_;
        private int sent_;

        public float speed { get; set; } = 1f;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                return h;
            }
        }

        public void Play(string stateName) { Enter(stateName, 0f); }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            Enter(states_.Select(s => s.Key).FirstOrDefault(n => StringToHash(n) == stateNameHash) ?? state_, normalizedTime);
        }

        public void SetBool(string name, bool value) { }
        public void SetTrigger(string name) { }
        public bool IsInTransition(int layerIndex) { return false; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float length = Length();
            return new AnimatorStateInfo { name_ = state_, normalizedTime_ = length > 0 ? time_ / length : 1f };
        }

        private void OnEnable()
        {
            if (states_.Count > 0) Enter(states_[0].Key, 0f);
        }

        private void Update()
        {
            time_ += Time.deltaTime * speed;
            while (sent_ < events_.Length && events_[sent_].time <= time_)
            {
                (float time, string name, object value) e = events_[sent_++];
                foreach (Component c in gameObject.components_.ToList()) Host.Animate(c, e.name, e.value);
            }
        }

        private void Enter(string state, float normalizedTime)
        {
            state_ = state;
            events_ = states_.FirstOrDefault(s => s.Key == state).Value ?? new (float, string, object)[0];
            time_ = normalizedTime * Length();
            sent_ = events_.Count(e => e.time < time_);
        }

        /// <summary>The clip's length: the time of its last event.</summary>
        private float Length()
        {
            return events_.Length > 0 ? events_[events_.Length - 1].time : 0f;
        }
    }

    public class ParticleSystem : Component
    {
        public float startSpeed { get; set; }
        public void Play(bool withChildren) { }
        public void Pause(bool withChildren) { }
    }

    /// <summary>A 2D collider on its object's layer; the queries meet it while its object is active and it is enabled.</summary>
    public abstract class Collider2D : Behaviour
    {
        /// <summary>The point of the collider nearest to the point given: the point itself when it is inside.</summary>
        internal abstract Vector2 ClosestPoint(Vector2 point);
    }

    /// <summary>A circle of the radius, scaled by the larger of its transform's x and y scale, around its object's position.</summary>
    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override Vector2 ClosestPoint(Vector2 point)
        {
            Vector2 centre = transform.position;
            Vector3 scale = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
            return Vector2.Distance(point, centre) <= r ? point : centre + (point - centre).normalized * r;
        }
    }

    /// <summary>A box of the size, scaled and turned by its transform, around its object's position.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal override Vector2 ClosestPoint(Vector2 point)
        {
            Vector3 half = Vector3.Scale(transform.lossyScale, size) / 2f;
            Vector3 local = transform.rotation.Inverse() * (Vector3)(point - (Vector2)transform.position);
            local = new Vector3(Mathf.Clamp(local.x, -Mathf.Abs(half.x), Mathf.Abs(half.x)), Mathf.Clamp(local.y, -Mathf.Abs(half.y), Mathf.Abs(half.y)), 0f);
            return (Vector2)transform.position + (Vector2)(transform.rotation * local);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public void Sleep() { }
        public void WakeUp() { }
    }

    public struct RaycastHit2D
    {
        internal readonly float distance_;

        internal RaycastHit2D(Collider2D collider, float distance, Vector2 normal)
        {
            this.collider = collider;
            distance_ = distance;
            this.normal = normal;
        }

        public Collider2D collider { get; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Vector2 normal { get; }
    }

    /// <summary>
    /// The queries on the scene's 2D colliders. A cast sweeps its circle along the direction and
    /// meets each collider within the distance, nearest first, with the normal at the contact; a
    /// collider that the circle overlaps where it starts is met at once, with the normal against
    /// the direction. Gravity is kept for the scripts that read it; no body is moved.
    /// </summary>
    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return Colliders(~0).Where(c => Vector2.Distance(point, c.ClosestPoint(point)) <= radius).ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return CircleCastAll(origin, 0f, direction, float.PositiveInfinity, ~0).FirstOrDefault();
        }

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            Vector2 way = direction.normalized;
            if (way == Vector2.zero) distance = 0f;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Colliders(layerMask))
            {
                // Steps on by the circle's clearance from the collider, which never passes it.
                float at = 0f;
                for (int step = 0; step < 100 && at <= distance; step++)
                {
                    Vector2 gap = origin + way * at - c.ClosestPoint(origin + way * at);
                    float clear = gap.magnitude - radius;
                    if (clear <= 0.0001f)
                    {
                        hits.Add(new RaycastHit2D(c, at, at == 0f && clear < 0f ? -way : gap.normalized));
                        break;
                    }
                    at += clear;
                }
            }
            return hits.OrderBy(h => h.distance_).ToArray();
        }

        private static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            return Host.SceneObjects().Where(go => go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
                .SelectMany(go => go.components_.OfType<Collider2D>()).Where(c => c.enabled && !c.destroyed_);
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { Escape }

    /// <summary>
    /// The touches and keys that the host gives (Host.SetTouch, Host.PressKey), as the device
    /// reports them frame by frame: a finger put down is Began on its first frame, then Moved or
    /// Stationary, and Ended on the frame after it is lifted; a key is down for one frame.
    /// </summary>
    public static class Input
    {
        private static readonly Dictionary<int, Vector2?> fingers_ = new Dictionary<int, Vector2?>();
        private static readonly List<KeyCode> pressed_ = new List<KeyCode>();
        private static KeyCode[] down_ = new KeyCode[0];
        private static Touch[] touches_ = new Touch[0];

        public static Touch[] touches { get { return touches_; } }
        public static bool GetKeyDown(KeyCode key) { return Array.IndexOf(down_, key) >= 0; }

        internal static void SetTouch(int fingerId, Vector2? position) { fingers_[fingerId] = position; }
        internal static void PressKey(KeyCode key) { pressed_.Add(key); }

        /// <summary>The device's state for the frame that begins.</summary>
        internal static void NextFrame()
        {
            List<Touch> now = new List<Touch>();
            foreach (Touch t in touches_.Where(t => t.phase != TouchPhase.Ended))
            {
                Vector2? at = fingers_[t.fingerId];
                TouchPhase phase = at == null ? TouchPhase.Ended : (at.Value == t.position ? TouchPhase.Stationary : TouchPhase.Moved);
                now.Add(new Touch { fingerId = t.fingerId, position = at ?? t.position, phase = phase });
            }
            foreach (KeyValuePair<int, Vector2?> f in fingers_.Where(f => f.Value != null && now.All(t => t.fingerId != f.Key)))
            {
                now.Add(new Touch { fingerId = f.Key, position = f.Value.Value, phase = TouchPhase.Began });
            }
            foreach (int lifted in fingers_.Where(f => f.Value == null).Select(f => f.Key).ToList()) fingers_.Remove(lifted);
            touches_ = now.ToArray();
            down_ = pressed_.ToArray();
            pressed_.Clear();
        }

        internal static void Reset()
        {
            fingers_.Clear();
            pressed_.Clear();
            down_ = new KeyCode[0];
            touches_ = new Touch[0];
        }
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
    }

    public class GUISkin : ScriptableObject
    {
        public GUIStyle box { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle textArea { get; set; } = new GUIStyle();
        public GUIStyle textField { get; set; } = new GUIStyle();
        public GUIStyle toggle { get; set; } = new GUIStyle();
    }

    public static class GUI
    {
        private static string clicked_;
        private static string typedLabel_;
        private static string typed_;
        private static string lastLabel_;
        private static readonly List<string> shown_ = new List<string>();

        /// <summary>Stand-in only: the next GUI.Button with this text reports a click, once.</summary>
        public static void Click(string text)
        {
            clicked_ = text;
        }

        /// <summary>
        /// Stand-in only (Unity has no such call): the user types text into the field beside the
        /// label with that text; the next TextField or TextArea drawn after it returns it, once.
        /// </summary>
        public static void Type(string label, string text)
        {
            typedLabel_ = label;
            typed_ = text;
        }

        /// <summary>
        /// Stand-in only (Unity has no such call): the labels drawn by the last frame's OnGUI, for
        /// the host to read what the screen shows.
        /// </summary>
        public static IList<string> Shown { get { return shown_.AsReadOnly(); } }

        /// <summary>Called by the host before each frame's OnGUI.</summary>
        internal static void BeginFrame()
        {
            shown_.Clear();
            lastLabel_ = null;
        }

        public static GUISkin skin { get; set; } = new GUISkin();
        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
        public static void Box(Rect position, string text) { }

        public static void Label(Rect position, string text)
        {
            lastLabel_ = text;
            shown_.Add(text);
        }

        public static bool Button(Rect position, string text)
        {
            if (clicked_ != text) return false;
            clicked_ = null;
            return true;
        }

        public static bool Toggle(Rect position, bool value, string text) { return value; }
        public static string TextField(Rect position, string text) { return Typed(text); }
        public static string TextArea(Rect position, string text) { return Typed(text); }

        private static string Typed(string text)
        {
            if (typed_ == null || lastLabel_ != typedLabel_) return text;
            string typed = typed_;
            typed_ = null;
            return typed;
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        // The installed package, as Android's package manager reports it.
        private const string PackageName = "com.example.game";
        private const string VersionName = "1.0.0";
        private const int VersionCode = 1;

        public AndroidJavaObject()
        {
        }

        /// <summary>
        /// A Java object answers a plain object; the activity its package name, the package info
        /// its version name and code; any other member its default value.
        /// </summary>
        public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName); }
        public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName); }
        public T Get<T>(string fieldName) { return Answer<T>(fieldName); }

        /// <summary>
        /// The push plug-in's registration answers with a new device token as Java plug-ins
        /// answer: a message (UnitySendMessage) to the method of the object named.
        /// </summary>
        public void CallStatic(string methodName, params object[] args)
        {
            if (methodName != "registerPushNotification") return;
            GameObject receiver = GameObject.Find((string)args[0]);
            string token = Guid.NewGuid().ToString("N");
            foreach (Component c in receiver.components_.ToArray()) Host.Send(c, (string)args[1], token);
        }

        private static T Answer<T>(string member)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject();
            switch (member)
            {
                case "getPackageName": return (T)(object)PackageName;
                case "versionName": return (T)(object)VersionName;
                case "versionCode": return (T)(object)VersionCode;
            }
            return default(T);
        }
        public IntPtr GetRawObject() { return IntPtr.Zero; }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}
