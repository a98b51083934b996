/*
 * Stand-in for the Unity engine: a GameObject/Transform hierarchy with components, the MonoBehaviour
 * lifecycle (Awake/OnEnable/Start on add, Update each frame the stand-in game runs), Instantiate as
 * a deep copy, Find by name and by path, and the small engine services the add-on calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object obj) => obj is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();
        public static implicit operator bool(Object o) => o != null;

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return (T)(Object)go.Clone(null, go.name + "(Clone)");
            if (original is Component c) return (T)(Object)c.gameObject.Clone(null, c.gameObject.name + "(Clone)").GetComponent(c.GetType());
            // Any Object that is neither a GameObject nor a Component comes back as the same
            // instance here, while Unity's Instantiate returns a new copy of it.
            return original;
        }

        public static void Destroy(Object obj)
        {
            // This stub marks the objects destroyed and unlinks them at once, and calls no
            // OnDisable or OnDestroy, whereas Unity defers the actual destruction until after the
            // current frame's Update loop and runs those callbacks.
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c && !(c is Transform)) { c.gameObject.components.Remove(c); c.destroyed = true; }
            else if (obj != null) obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.keptAcrossScenes = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();

        internal virtual Component CopyTo(GameObject target)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = target;
            for (var type = GetType(); type != null; type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.GetValue(this) is Events.UnityEventBase e)
                        field.SetValue(copy, e.Copy());
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<(string method, float at)> invokes = new List<(string, float)>();

        internal void Call(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(this, null);
        }

        public void Invoke(string methodName, float time) => invokes.Add((methodName, Time.time + time));
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool keptAcrossScenes;
        private bool active = true;

        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            // Every object here gets a RectTransform, while a GameObject made with new in Unity
            // gets a plain Transform.
            transform = new RectTransform { gameObject = this };
            roots.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only activation is handled here: on turning active it calls OnEnable on every
            // MonoBehaviour below, enabled or not, and never Awake or Start; Unity also runs
            // OnDisable when an object is deactivated.
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
                foreach (var b in GetAll<MonoBehaviour>()) b.Call("OnEnable");
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            components.Add(component);
            // Awake runs here even on an inactive object, and Start runs at once, whereas Unity
            // delays Awake until the object is active and Start until before the behaviour's first
            // Update; Unity also skips OnEnable for a disabled behaviour.
            if (component is MonoBehaviour b)
            {
                b.Call("Awake");
                if (activeInHierarchy) { b.Call("OnEnable"); b.Call("Start"); }
            }
            return component;
        }

        public Component GetComponent(Type type)
        {
            if (type.IsInstanceOfType(transform)) return transform;
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        public T GetComponentInChildren<T>() where T : Component
        {
            if (!activeInHierarchy) return null;
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var child in transform.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return null;
        }

        // Every component of type T on this object and below it.
        internal IEnumerable<T> GetAll<T>() where T : Component
        {
            foreach (var c in components.OfType<T>().ToList()) yield return c;
            foreach (var child in transform.children.ToList())
                foreach (var c in child.gameObject.GetAll<T>()) yield return c;
        }

        // Finds an active object by name, or by path ("a/b"; a leading "/" starts at a root).
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string path = rooted ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            var candidates = rooted ? roots.ToList() : roots.ToList().SelectMany(r => r.Descendants());
            foreach (var go in candidates)
            {
                if (go.destroyed || go.name != first) continue;
                var target = slash < 0 ? go.transform : go.transform.Find(path.Substring(slash + 1));
                if (target != null && target.gameObject.activeInHierarchy) return target.gameObject;
            }
            return null;
        }

        internal IEnumerable<GameObject> Descendants()
        {
            yield return this;
            foreach (var child in transform.children.ToList())
                foreach (var go in child.gameObject.Descendants()) yield return go;
        }

        internal GameObject Clone(Transform parent, string newName)
        {
            var copy = new GameObject(newName) { active = active };
            ((RectTransform)transform).CopyRect((RectTransform)copy.transform);
            // Copies take every field of each component and call no Awake or OnEnable, unlike
            // Unity's Instantiate, which copies only serialized fields and runs those callbacks on
            // an active clone.
            foreach (var c in components) copy.components.Add(c.CopyTo(copy));
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (var child in transform.children.ToList())
                child.gameObject.Clone(copy.transform, child.gameObject.name);
            return copy;
        }

        internal void DestroyTree()
        {
            foreach (var go in Descendants().ToList()) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            transform.SetParent(null);
            roots.Remove(this);
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            // The worldPositionStays argument is ignored, since this stub keeps no positions to
            // adjust.
            if (parentTransform != null) parentTransform.children.Remove(this);
            else GameObject.roots.Remove(gameObject);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else if (!gameObject.destroyed) GameObject.roots.Add(gameObject);
        }

        public void SetAsLastSibling()
        {
            if (parentTransform == null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Add(this);
        }

        // Finds a child by name or by path below this one, active or not.
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.FirstOrDefault(c => c.gameObject.name == part);
                if (current == null) return null;
            }
            return current;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchoredPosition { get; set; }
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }

        internal void CopyRect(RectTransform to)
        {
            to.anchorMin = anchorMin; to.anchorMax = anchorMax; to.sizeDelta = sizeDelta;
            to.anchoredPosition = anchoredPosition; to.pivot = pivot; to.offsetMin = offsetMin; to.offsetMax = offsetMax;
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0f, 0f);
        public static Vector2 one => new Vector2(1f, 1f);
        public override string ToString() => $"({x}, {y})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1f, 1f, 1f, 1f);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum LightShadows { None, Hard, Soft }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete, Insert, Home, End, PageUp, PageDown,
        UpArrow, DownArrow, LeftArrow, RightArrow,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Mouse0, Mouse1, Mouse2
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
        public RenderMode renderMode { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class Camera : Behaviour
    {
        public float farClipPlane { get; set; } = 1000f;
    }

    public class Light : Behaviour
    {
        public LightShadows shadows { get; set; } = LightShadows.Soft;
    }

    public class Texture2D : Object
    {
        public int width { get; set; } = 1;
        public int height { get; set; } = 1;
    }

    public class Font : Object
    {
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Only the texture's name is kept; the rect and pivot are ignored, unlike Unity, whose
        /// sprite holds both.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture.name };
    }

    // A bundle file lists its asset names, one a line; each loads as a blank asset of that name.
    public class AssetBundle : Object
    {
        private HashSet<string> assets;

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) return null;
            return new AssetBundle { name = Path.GetFileName(path), assets = new HashSet<string>(File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 0)) };
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            if (!assets.Contains(name) || typeof(T).IsAbstract) return null;
            var asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = name;
            return asset;
        }

        /// <summary>
        /// The argument is ignored: only the bundle is marked destroyed, while Unity with true also
        /// unloads the assets loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) => destroyed = true;
    }

    public static class Application
    {
        public static string dataPath { get; set; } = "Game_Data";
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested { get; set; }

        public static void OpenURL(string url)
        {
            // The URL is only recorded and printed; no browser is opened.
            OpenedUrls.Add(url);
            Console.WriteLine($"[Application] OpenURL {url}");
        }

        public static void Quit()
        {
            // The process keeps running; only the flag is set, while Unity's Quit closes the
            // player.
            QuitRequested = true;
            Console.WriteLine("[Application] Quit");
        }
    }

    public static class Debug
    {
        public static readonly List<string> Lines = new List<string>();

        private static void Write(string level, object message)
        {
            string line = $"[{level}] {message}";
            lock (Lines) Lines.Add(line);
            Console.WriteLine(line);
        }

        public static void Log(object message) => Write("Log", message);
        public static void LogWarning(object message) => Write("Warning", message);
        public static void LogError(object message) => Write("Error", message);
    }

    // Kept in a file, `key=value` a line.
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> values;
        public static string FilePath { get; set; } = "playerprefs.txt";

        private static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(FilePath))
                        foreach (var line in File.ReadAllLines(FilePath))
                        {
                            int i = line.IndexOf('=');
                            if (i > 0 && int.TryParse(line.Substring(i + 1), out int v)) values[line.Substring(0, i)] = v;
                        }
                }
                return values;
            }
        }

        // Drops what is held in memory, so the next read comes from the file again.
        public static void Reload() => values = null;

        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out int v) ? v : defaultValue;
        public static int GetInt(string key) => GetInt(key, 0);
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void Save() => File.WriteAllLines(FilePath, Values.Select(kv => $"{kv.Key}={kv.Value}"));
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 1f / 60f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
