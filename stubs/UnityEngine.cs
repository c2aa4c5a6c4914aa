// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): only the members that src/ calls, and
// the frame loop (Scene.Frame) that the host in example/ runs. The open scene is a tree under
// Scene.roots; a prefab is an object outside it. A destroyed object compares equal to null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        static bool Dead(Object o) => ReferenceEquals(o, null) || (o is Component c ? c.gameObject : o).destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Only a GameObject can be copied here, since anything else fails the cast, unlike Unity's
        /// Instantiate, which copies any Object.
        /// </summary>
        public static Object Instantiate(Object original) => ((GameObject)original).Clone();

        /// <summary>
        /// Destruction here is immediate and takes only a GameObject, unlike Unity, which destroys
        /// at the end of the frame and can also remove a single component.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            Transform t = ((GameObject)obj).transform;
            (t.parent is null ? Scene.roots : t.parent.children).Remove(t);
            Mark(t);
        }

        static void Mark(Transform t)
        {
            t.gameObject.destroyed = true;
            t.children.ForEach(Mark);
        }

        public static T FindObjectOfType<T>() => Scene.All().SelectMany(o => o.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        public Transform transform => (Transform)components[0];

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<RectTransform>();
            Scene.roots.Add(transform);
        }

        public static GameObject Find(string name) => Scene.All().FirstOrDefault(o => o.name == name);
        public static GameObject FindWithTag(string tag) => Scene.All().FirstOrDefault(o => o.tag == tag);
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        internal GameObject Clone()
        {
            GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            // Components are copied field by field, so a reference to an object inside the
            // original still points there, unlike Unity, which redirects such references to the
            // matching copies.
            copy.components.AddRange(components.Skip(1).Select(c => c.Clone(copy)));
            foreach (Transform child in transform.children) child.gameObject.Clone().transform.parent = copy.transform;
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component Clone(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component { public bool enabled = true; }
    public class MonoBehaviour : Behaviour { internal bool started; }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set
            {
                (parentTransform is null ? Scene.roots : parentTransform.children).Remove(this);
                parentTransform = value;
                (value is null ? Scene.roots : value.children).Add(this);
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform Find(string childName) => children.FirstOrDefault(c => c.name == childName);
    }

    public class RectTransform : Transform { }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b + a * -1) * Math.Clamp(t, 0, 1);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    /// <summary>
    /// A fixed step, unlike Unity, where deltaTime is the time the last frame took.
    /// </summary>
    public static class Time { public static float deltaTime = 0.02f; }

    public static class Debug { public static void Log(object message) => Console.WriteLine(message); }
    public static class Application { public static void OpenURL(string url) => Console.WriteLine("open " + url); }

    public static class Resources
    {
        static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static void Register(string path, GameObject prefab)
        {
            Scene.roots.Remove(prefab.transform);
            prefabs[path] = prefab;
        }

        // A path that nothing registered loads a blank placeholder named after its last part.
        public static Object Load(string path)
        {
            // Unity's Resources.Load gives null for such a path instead.
            if (!prefabs.ContainsKey(path)) Register(path, new GameObject(path.Substring(path.LastIndexOf('/') + 1)));
            return prefabs[path];
        }

        /// <summary>
        /// Does nothing here; Unity unloads assets that nothing references.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public class Camera : Behaviour { public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>(); }

    public class Canvas : Behaviour { public Camera worldCamera; }
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }

    public class AudioClip : Object { }
    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() => Console.WriteLine("play " + clip.name);
    }

    // Kept in PlayerPrefs.txt in the working folder, one key=value a line.
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, string> values = File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value.ToString();
        public static void Save() => File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
    }

    public static class Scene
    {
        public static List<Transform> roots = new List<Transform>();

        // The active objects under t, t first.
        public static IEnumerable<GameObject> Tree(Transform t) => !t.gameObject.activeSelf
            ? Enumerable.Empty<GameObject>() : t.children.ToList().SelectMany(Tree).Prepend(t.gameObject);

        internal static IEnumerable<GameObject> All() => roots.ToList().SelectMany(Tree);

        // Starts each new behaviour (and those its Start creates), then updates each enabled one.
        public static void Frame()
        {
            List<MonoBehaviour> fresh;
            while ((fresh = Behaviours().Where(b => !b.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour b in fresh) { b.started = true; Call(b, "Start"); }
            }
            foreach (MonoBehaviour b in Behaviours().ToList()) Call(b, "Update");
        }

        static IEnumerable<MonoBehaviour> Behaviours() => All().SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.enabled);

        static void Call(MonoBehaviour b, string method)
        {
            if (b != null && b.enabled) b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(b, null);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text; }
    public class Image : Behaviour { public Sprite sprite; }
}
