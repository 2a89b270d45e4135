// A plain stand-in for the Unity engine: only the members the scripts call, plus the little a
// host needs to play the engine's part (pending Start calls, parenting, walking children).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        static bool Alive(Object o) => !(o is null) && !o.destroyed;
        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            if (original is GameObject go)
                return (T)(Object)GameObject.Copy(go, parent);
            var copy = (T)Activator.CreateInstance(original.GetType());
            copy.name = original.name + "(Clone)";
            CopyFields(original, copy, new Dictionary<Object, Object>());
            return copy;
        }

        /// <summary>
        /// Unity destroys at the end of the frame and calls OnDestroy. This stub marks the object,
        /// its components and its children destroyed at once, detaches the object and calls only
        /// OnDisable.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) go.Notify("OnDisable");
                go.transform.SetParent(null);
                GameObject.roots.Remove(go);
                go.MarkDestroyed();
            }
            else if (!(obj is null))
                obj.destroyed = true;
        }

        public static T FindObjectOfType<T>() where T : Object =>
            GameObject.Active(GameObject.roots).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != null && type.Assembly != typeof(Object).Assembly; type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(SerializeField)))
                        yield return f;
        }

        // Copies the serialized fields, lists as new lists, pointing references found in map at
        // their copies.
        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(from.GetType()))
            {
                object v = f.GetValue(from);
                if (v is Object o && map.TryGetValue(o, out var mapped))
                    v = mapped;
                else if (v is IList list && !v.GetType().IsArray)
                {
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in list)
                        copy.Add(item is Object io && map.TryGetValue(io, out var m) ? m : item);
                    v = copy;
                }
                f.SetValue(to, v);
            }
        }
    }
#pragma warning restore CS0660, CS0661

    public class GameObject : Object
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            roots.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // As in Unity, scripts get OnEnable or OnDisable when their object's activity changes.
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Notify(value ? "OnEnable" : "OnDisable");
        }

        internal void Notify(string method)
        {
            foreach (var mb in components.OfType<MonoBehaviour>()) mb.Call(method);
            foreach (var child in transform.children)
                if (child.gameObject.activeSelf) child.gameObject.Notify(method);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // As in Unity: null serialized lists get an empty one, Awake runs at once, OnEnable at once
        // on an active object (else when it is shown), Start before the next frame.
        public Component AddComponent(Type type)
        {
            var c = Attach(type);
            foreach (var f in SerializedFields(type))
                if (f.GetValue(c) == null && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
            Begin(c);
            return c;
        }

        Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            return c;
        }

        /// <summary>
        /// Awake runs here at once even on an inactive object, whereas Unity waits until the object
        /// is first activated.
        /// </summary>
        static void Begin(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            mb.Call("Awake");
            if (mb.gameObject.activeInHierarchy) mb.Call("OnEnable");
            MonoBehaviour.pending.Add(mb);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// Unlike Unity's default, which skips inactive objects, this also searches inactive
        /// children.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>
        /// Unity also accepts a path with slashes; this stub compares only plain names.
        /// </summary>
        public static GameObject Find(string name) => Active(roots).FirstOrDefault(g => g.name == name);

        // Every active object, depth first.
        internal static IEnumerable<GameObject> Active(IEnumerable<GameObject> objects)
        {
            foreach (var g in objects.ToList())
                if (g.activeSelf)
                {
                    yield return g;
                    foreach (var child in Active(g.transform.children.Select(t => t.gameObject)))
                        yield return child;
                }
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            foreach (var c in components) c.destroyed = true;
            foreach (var child in transform.children) child.gameObject.MarkDestroyed();
        }

        // Copies the object with its children and components, then starts the copy's components.
        internal static GameObject Copy(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Shell(original, map);
            copy.name += "(Clone)";
            copy.transform.SetParent(parent);
            foreach (var pair in map)
                if (pair.Key is Component c)
                    CopyFields(c, pair.Value, map);
            foreach (var pair in map)
                if (pair.Value is Component c)
                    Begin(c);
            return copy;
        }

        static GameObject Shell(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { activeSelf = original.activeSelf };
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var c in original.components)
                map[c] = copy.Attach(c.GetType());
            foreach (var child in original.transform.children)
                Shell(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }

        /// <summary>
        /// Unity sends OnEnable or OnDisable when reparenting changes an object's activity in the
        /// hierarchy; this stub changes only the lists.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            if (parent == null) GameObject.roots.Remove(gameObject);
            else parent.children.Remove(this);
            parent = newParent;
            if (parent == null) GameObject.roots.Add(gameObject);
            else parent.children.Add(this);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();

        internal void Call(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);

        // The engine's part before each frame: Start runs once on every component added since.
        public static void RunPendingStarts()
        {
            // Start runs here even for a component on an inactive object, which Unity holds back
            // until the object is active.
            while (pending.Count > 0)
            {
                var mb = pending[0];
                pending.RemoveAt(0);
                if (!mb.destroyed) mb.Call("Start");
            }
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Sprite : Object { }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color green => new Color(0f, 1f, 0f);
        public static Color red => new Color(1f, 0f, 0f);
        public static Color white => new Color(1f, 1f, 1f);
        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public static class Resources
    {
        // Every asset in Resources/<path> beside the program: a JSON file naming its script class.
        public static Object[] LoadAll(string path)
        {
            string folder = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (!Directory.Exists(folder)) return new Object[0];
            var assets = new List<Object>();
            foreach (var file in Directory.GetFiles(folder, "*.json").OrderBy(f => f, StringComparer.Ordinal))
            {
                string json = File.ReadAllText(file);
                string script = JsonDocument.Parse(json).RootElement.GetProperty("m_Script").GetString();
                var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(script)).First(t => t != null);
                var asset = (Object)JsonSerializer.Deserialize(json, type, JsonUtility.options);
                asset.name = System.IO.Path.GetFileNameWithoutExtension(file);
                assets.Add(asset);
            }
            return assets.ToArray();
        }
    }

    public static class JsonUtility
    {
        internal static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class PlayerPrefs
    {
        static string File => System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, int> Read() => System.IO.File.Exists(File)
            ? JsonSerializer.Deserialize<Dictionary<string, int>>(System.IO.File.ReadAllText(File))
            : new Dictionary<string, int>();

        static void Write(Dictionary<string, int> prefs)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(prefs));
        }

        public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            var prefs = Read();
            prefs[key] = value;
            Write(prefs);
        }

        public static void DeleteAll() => Write(new Dictionary<string, int>());

        // Values are written as they are set.
        public static void Save() { }
    }

    public static class Application
    {
        public static string persistentDataPath =>
            System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "unity3d", "DefaultCompany", "Encounters");
        /// <summary>
        /// A fixed value; in Unity it comes from the player settings.
        /// </summary>
        public static string version => "1.0";
        public static void Quit() => Environment.Exit(0);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Mathf
    {
        public static float Floor(float f) => MathF.Floor(f);
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}
