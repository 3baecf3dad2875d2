// Stand-in for the Unity engine, which these machines lack: only the members that the game's scripts
// and the example call. There is no renderer, physics or sound device. The scene is a list of objects,
// and Engine.RunFrame plays one frame of it: Awake, Start, Update and the coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine's part that Unity keeps to itself: the scene, the prefabs and the frames.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<IEnumerator> coroutines = new List<IEnumerator>();

        /// <summary>Unloads the scene, for the next one.</summary>
        public static void Reset()
        {
            scene.Clear();
            coroutines.Clear();
            Time.time = 0;
            Time.timeScale = 1;
        }

        /// <summary>Makes a built object an asset: it leaves the scene, and only its copies run.</summary>
        public static void MakePrefab(GameObject root)
        {
            foreach (GameObject go in root.hierarchy()) scene.Remove(go);
        }

        public static void RunFrame(float seconds = 0.02f)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            // What comes alive this frame, the copies its Start makes included, starts before any Update.
            List<MonoBehaviour> pending;
            while ((pending = all<MonoBehaviour>().Where(b => !b.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour b in pending) b.awake();
                foreach (MonoBehaviour b in pending.Where(b => b.gameObject.activeInHierarchy))
                {
                    b.started = true;
                    b.call("Start");
                }
            }
            // Only Update runs each frame; LateUpdate, FixedUpdate and OnEnable are never called
            // here, unlike Unity.
            foreach (MonoBehaviour b in all<MonoBehaviour>()) b.call("Update");
            // Every yield waits exactly one frame whatever value it yields, unlike Unity, which
            // honours yield instructions such as WaitForSeconds.
            foreach (IEnumerator c in coroutines.ToList()) if (!c.MoveNext()) coroutines.Remove(c);
        }

        internal static List<T> all<T>() => scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
    }

    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Only null converts to false here; Unity also gives false for a destroyed object.
        /// </summary>
        public static implicit operator bool(Object o) => o != null;

        /// <summary>Frees an object's engine memory; the stand-in holds none, so nothing is left to free.</summary>
        public static void Destroy(Object obj) { }

        public static T FindObjectOfType<T>() where T : Object => Engine.all<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.all<T>().ToArray();

        /// <summary>
        /// An active copy of a GameObject and its children in the scene, named "name(Clone)". Fields that
        /// the inspector would show are copied, and references into the copied hierarchy lead to the
        /// copies. Awake runs at once.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = (GameObject)original;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject root = copy(source, null, copies);
            root.name = source.name + "(Clone)";
            root.SetActive(true);
            root.transform.position = position;
            foreach (KeyValuePair<Object, Object> pair in copies) copyFields(pair.Key, pair.Value, copies);
            foreach (MonoBehaviour b in root.GetComponentsInChildren<MonoBehaviour>())
                if (b.gameObject.activeInHierarchy) b.awake();
            return root;
        }

        static GameObject copy(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject go = new GameObject(source.name) { tag = source.tag };
            go.SetActive(source.activeSelf);
            go.transform.parent = parent;
            go.transform.localPosition = source.transform.localPosition;
            copies[source] = go;
            foreach (Component c in source.components.Skip(1))
            {
                Component made = (Component)Activator.CreateInstance(c.GetType());
                made.gameObject = go;
                go.components.Add(made);
                copies[c] = made;
            }
            foreach (Transform child in source.transform.children) copy(child.gameObject, go.transform, copies);
            return go;
        }

        static void copyFields(Object from, Object to, Dictionary<Object, Object> copies)
        {
            if (!(from is Component)) return;
            object map(object v) => v is Object o && copies.TryGetValue(o, out Object c) ? c : v;
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    object value = f.GetValue(from);
                    if (value is Object[] array)
                    {
                        Array mapped = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                        for (int i = 0; i < array.Length; i++) mapped.SetValue(map(array[i]), i);
                        value = mapped;
                    }
                    f.SetValue(to, map(value));
                }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when a tag is set that is not defined
        /// in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>The object itself first, then its children in order.</summary>
        public T[] GetComponentsInChildren<T>() => hierarchy().SelectMany(g => g.components.OfType<T>()).ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable runs, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);

        internal IEnumerable<GameObject> hierarchy()
        {
            yield return this;
            foreach (Transform child in transform.children)
                foreach (GameObject go in child.gameObject.hierarchy()) yield return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Transform parent
        {
            get => _parent;
            // Here the local position is kept, so the world position moves with the new parent;
            // Unity keeps the world position instead.
            set { _parent?.children.Remove(this); _parent = value; value?.children.Add(this); }
        }
        public Vector3 position
        {
            // Positions simply add up along the parents, without the rotation or scale that Unity
            // would apply.
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        internal void awake()
        {
            if (awoken) return;
            awoken = true;
            call("Awake");
        }

        internal void call(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);

        /// <summary>Runs the routine to its first yield now, then a step each frame.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) Engine.coroutines.Add(routine);
        }
    }

    public class Camera : Component
    {
        public static Camera main => Engine.all<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
        }
        public void SetColor(string property, Color value) => colors[property] = value;
        public Color GetColor(string property) => colors.TryGetValue(property, out Color c) ? c : default;
    }

    public class Renderer : Component
    {
        [SerializeField] Material shared;
        Material own;
        public Material sharedMaterial { get => shared; set => shared = value; }
        /// <summary>This renderer's own copy of the shared material, made on first use.</summary>
        public Material material => own ??= new Material(shared);
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
    }

    /// <summary>Keeps whether it plays; there is no sound device.</summary>
    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Sprite : Object { }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    public static class Resources
    {
        /// <summary>The game's art is not here: a blank placeholder with the asked-for name.</summary>
        public static T Load<T>(string path) where T : Object, new() => new T { name = path };
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Prefs live only in this process's memory, unlike Unity, which keeps them on disk between
        /// runs.
        /// </summary>
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static float GetFloat(string key, float defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteAll() => prefs.Clear();
    }

    /// <summary>This machine's own figures, unless a caller sets others.</summary>
    public static class SystemInfo
    {
        public static int systemMemorySize { get; set; } = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);
        public static int processorCount { get; set; } = Environment.ProcessorCount;
    }

    public static class QualitySettings
    {
        static int level;
        public static int antiAliasing { get; set; }
        public static int masterTextureLimit { get; set; }
        public static int GetQualityLevel() => level;
        /// <summary>A level is a whole preset: it sets its own texture limit and antialiasing too.</summary>
        public static void SetQualityLevel(int index)
        {
            level = index;
            // Every level gives 0 for both here, while Unity takes them from that level's preset
            // in the project's quality settings.
            masterTextureLimit = 0;
            antiAliasing = 0;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>
        /// NextDouble never returns 1, while Unity's Random.value can.
        /// </summary>
        public static float value => (float)random.NextDouble();
        /// <summary>The upper bound is left out.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    /// <summary>Rotations are not modelled: the scripts only pass them on.</summary>
    public struct Quaternion
    {
        /// <summary>
        /// The angles are ignored and every result is the same default value, unlike Unity, which
        /// builds the rotation.
        /// </summary>
        public static Quaternion Euler(Vector3 euler) => new Quaternion();
    }

    public class SerializeField : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    /// <summary>
    /// The required component is not added here; Unity adds it when the component carrying this
    /// attribute is added.
    /// </summary>
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component { }
}
