// Stand-in for the Unity engine (UnityEngine): objects, components and transforms, the frame loop
// that the host drives (Engine.RunFrame), Instantiate, Destroy and SendMessage, an orthographic
// camera, box-collider raycasts, Input set by the host, Screen, Time, Resources, Application and
// Debug. Only the members that the scripts, the start and the tests call; nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal virtual bool destroyed => false;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Engine.Copy(original);

        /// <summary>
        /// Rotation is ignored here, whereas Unity applies it to the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Engine.Copy(original);
            (copy is Component c ? c.gameObject : copy as GameObject).transform.position = position;
            return copy;
        }

        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.Live<T>().Where(c => c.gameObject.activeInHierarchy).ToArray();

        public static void Destroy(Object obj)
        {
            // Only a GameObject is destroyed here, and at once, so it compares equal to null
            // straight away. Unity also destroys components and delays destruction until the end
            // of the frame.
            if (obj is GameObject go && go != null)
                go.DestroyTree();
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool active = true;
        bool isDestroyed;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<RectTransform>();
        }

        internal override bool destroyed => isDestroyed;
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => !isDestroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag is set; Unity also calls OnEnable or OnDisable on the object's scripts.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Engine.components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => components.OfType<T>().Concat(transform.children
            .Where(c => c.gameObject.activeSelf).SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        // Calls the named method, public or not, on each script whose parameter takes the value.
        public void SendMessage(string methodName, object value = null)
        {
            // A message that no script takes is dropped silently; by default, Unity logs an error
            // when there is no receiver.
            foreach (var script in components.OfType<MonoBehaviour>().ToList())
            {
                var method = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == methodName && (value == null ? m.GetParameters().Length == 0
                        : m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
                method?.Invoke(script, value == null ? null : new[] { value });
            }
        }

        internal void DestroyTree()
        {
            isDestroyed = true;
            foreach (var child in transform.children.ToList())
                child.gameObject.DestroyTree();
            transform.parent = null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public new string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool destroyed => gameObject == null || gameObject.destroyed;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so AddComponent adds nothing extra; Unity adds the required
        /// component.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    // Parents are never turned by the scripts, so a world position composes positions and scales only.
    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;
        public int childCount => children.Count;

        public Transform parent { get => parentTransform; set => SetParent(value); }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = world;
        }

        internal Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);
            set
            {
                if (parent == null) { localPosition = value; return; }
                Vector3 offset = value - parent.position, scale = parent.lossyScale;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }

        public Vector3 eulerAngles
        {
            get => parent == null ? localEulerAngles : parent.eulerAngles + localEulerAngles;
            set => localEulerAngles = parent == null ? value : value - parent.eulerAngles;
        }

        public Matrix4x4 localToWorldMatrix => new Matrix4x4 { position = position, eulerAngles = eulerAngles, scale = lossyScale };
    }

    public class RectTransform : Transform { }

    public static class Engine
    {
        internal static List<Component> components = new List<Component>();

        internal static IEnumerable<T> Live<T>() => components.Where(c => !c.destroyed).OfType<T>();

        // One frame: Start once for each script of a shown object, then Update for each started one.
        public static void RunFrame()
        {
            // Only Start and Update are called here; Unity also calls Awake, OnEnable, LateUpdate
            // and others.
            foreach (var script in Live<MonoBehaviour>().Where(s => !s.started && s.gameObject.activeInHierarchy).ToList())
                if (!script.destroyed && script.gameObject.activeInHierarchy)
                {
                    script.started = true;
                    Call(script, "Start");
                }
            foreach (var script in Live<MonoBehaviour>().Where(s => s.started && s.gameObject.activeInHierarchy).ToList())
                if (!script.destroyed && script.gameObject.activeInHierarchy)
                    Call(script, "Update");
            components.RemoveAll(c => c.destroyed);
            Input.EndFrame();
        }

        static void Call(MonoBehaviour script, string method) =>
            script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(script, null);

        // Copies the object's tree and points references inside the tree, and listeners bound to it, at the copies.
        internal static T Copy<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = original is Component c ? c.gameObject : original as GameObject;
            CopyTree(root, null, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                for (Type type = pair.Key.GetType(); type != typeof(Component) && type != typeof(MonoBehaviour); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.IsPublic || type.Namespace != null)
                            field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
            return (T)map[original];
        }

        static void CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name);
            copy.SetActive(original.activeSelf);
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.localEulerAngles = original.transform.localEulerAngles;
            foreach (var component in original.components.Where(c => !(c is Transform)))
                map[component] = copy.AddComponent(component.GetType());
            foreach (var child in original.transform.children)
                CopyTree(child.gameObject, copy.transform, map);
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
                return map.TryGetValue(obj, out var copy) ? copy : obj;
            if (value is Object[] array)
            {
                var copies = (Object[])Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copies[i] = (Object)Remap(array[i], map);
                return copies;
            }
            if (value is UI.Button.ButtonClickedEvent clicked)
            {
                var rebound = new UI.Button.ButtonClickedEvent();
                foreach (var listener in clicked.listeners)
                    rebound.AddListener(listener.Target is Object target && map.TryGetValue(target, out var copy)
                        ? (Action)Delegate.CreateDelegate(typeof(Action), copy, listener.Method) : listener);
                return rebound;
            }
            return value;
        }
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Unity's Camera.main is the first enabled camera tagged MainCamera; here it is the first
        /// shown camera, with no tag check.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();

        float unit => orthographicSize / (Screen.height / 2f);

        public Ray ScreenPointToRay(Vector3 point)
        {
            Vector3 offset = Rotate(new Vector3((point.x - Screen.width / 2f) * unit, (point.y - Screen.height / 2f) * unit, 0));
            return new Ray(transform.position + offset, Rotate(Vector3.forward));
        }

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            Vector3 d = point - transform.position;
            return new Vector3(Screen.width / 2f + Vector3.Dot(d, Rotate(Vector3.right)) / unit,
                Screen.height / 2f + Vector3.Dot(d, Rotate(Vector3.up)) / unit, Vector3.Dot(d, Rotate(Vector3.forward)));
        }

        // Unity's order: about z, then x, then y.
        Vector3 Rotate(Vector3 v)
        {
            Vector3 e = transform.eulerAngles * (Mathf.PI / 180);
            v = new Vector3(v.x * Mathf.Cos(e.z) - v.y * Mathf.Sin(e.z), v.x * Mathf.Sin(e.z) + v.y * Mathf.Cos(e.z), v.z);
            v = new Vector3(v.x, v.y * Mathf.Cos(e.x) - v.z * Mathf.Sin(e.x), v.y * Mathf.Sin(e.x) + v.z * Mathf.Cos(e.x));
            return new Vector3(v.x * Mathf.Cos(e.y) + v.z * Mathf.Sin(e.y), v.y, v.z * Mathf.Cos(e.y) - v.x * Mathf.Sin(e.y));
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        // The nearest box collider of a shown object along the ray.
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            float best = float.MaxValue;
            foreach (var box in Object.FindObjectsOfType<BoxCollider>())
            {
                float near = 0, far = float.MaxValue;
                Vector3 centre = box.transform.position;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float low = centre[i] - box.size[i] / 2, high = centre[i] + box.size[i] / 2;
                    if (Mathf.Abs(ray.direction[i]) < 1e-6f)
                    {
                        if (ray.origin[i] < low || ray.origin[i] > high) near = float.MaxValue;
                        continue;
                    }
                    float t1 = (low - ray.origin[i]) / ray.direction[i], t2 = (high - ray.origin[i]) / ray.direction[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near < best)
                {
                    best = near;
                    hit = new RaycastHit { point = ray.origin + ray.direction * near, collider = box };
                }
            }
            return best < float.MaxValue;
        }
    }

    public enum KeyCode { A, D, S, W, Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    // Set by the host; touches, pressed keys and mouse-button events last one frame.
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition;
        public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static int mouseButtonDown = -1, mouseButtonUp = -1;

        public static int touchCount => touches.Length;
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// In Unity, GetKey holds for as long as the key is down and GetKeyDown only on the frame
        /// it goes down. Here both read the same set, which lasts one frame.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => mouseButtonDown == button;
        public static bool GetMouseButtonUp(int button) => mouseButtonUp == button;

        internal static void EndFrame()
        {
            touches = new Touch[0];
            keys.Clear();
            mouseButtonDown = mouseButtonUp = -1;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed here; Unity reports the real screen size.
        /// </summary>
        public static int width = 1080, height = 1920;
    }

    public static class Time
    {
        /// <summary>
        /// The value is fixed here; Unity measures the last frame's duration.
        /// </summary>
        public static float deltaTime = 1f / 60;
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            // Only text files in a Resources folder beside the program load, as TextAssets, and
            // other paths give null. Unity loads any asset type built into Resources.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    public static class Application
    {
        static string dataPath = "save";
        public static bool quit;

        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set => dataPath = value;
        }

        /// <summary>
        /// Only sets the flag that the host checks; Unity closes the player.
        /// </summary>
        public static void Quit() => quit = true;
        public static void OpenURL(string url) => Console.WriteLine("Opened " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Canvas : Component
    {
        public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);
    }

    public class Sprite : Object { }

    public class Mesh : Object
    {
        public int parts;
        /// <summary>
        /// Only records how many parts were given; Unity builds a combined mesh from them.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine) => parts = combine.Length;
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    // The pose a transform matrix stands for.
    public struct Matrix4x4
    {
        public Vector3 position, eulerAngles, scale;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
        public Mesh sharedMesh => mesh;
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
        Material shown;
        public Material material => shown ??= new Material();
    }
}
