// Stand-in for the Unity engine, the host program: not the app and not the engine's code. Objects, components,
// the transform hierarchy and the scene, with only what the scripts in src/ call, and Host for the example.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public virtual string name { get; set; }

        // Copies the tree with its components under parent, as a live object of the scene.
        public static GameObject Instantiate(GameObject original, Transform parent) {
            return original.Copy(parent, "(Clone)");
        }

        public static void Destroy(Object obj) {
            GameObject g = (GameObject)obj;
            g.transform.parent = null;
            g.Remove();
        }
    }

    public class GameObject : Object {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool destroyed, prefab;
        bool active = true;
        public string tag = "Untagged";

        public GameObject(string name) : this(name, true) { }

        GameObject(string name, bool withTransform) {
            this.name = name;
            all.Add(this);
            if (withTransform) AddComponent<Transform>();
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool live => !destroyed && activeInHierarchy && !Root.prefab;
        GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;

        public void SetActive(bool value) { active = value; }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T AddComponent<T>() where T : Component, new() {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) {
            return Host.Scene.Where(g => g.tag == tag).ToArray();
        }

        internal GameObject Copy(Transform parent, string suffix) {
            GameObject g = new GameObject(name + suffix, false) { tag = tag, active = active };
            foreach (Component c in components) g.components.Add(c.CopyTo(g));
            g.transform.children = new List<Transform>();
            g.transform.up = null;
            g.transform.parent = parent;
            foreach (Transform child in transform.children) child.gameObject.Copy(g.transform, "");
            return g;
        }

        internal void Remove() {
            destroyed = true;
            all.Remove(this);
            foreach (Transform child in transform.children) child.gameObject.Remove();
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        // A copy of this component for g, with its own copies of the lists, dictionaries and arrays it holds.
        internal Component CopyTo(GameObject g) {
            Component c = (Component)MemberwiseClone();
            c.gameObject = g;
            if (c is MonoBehaviour m) m.started = false;
            for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(c) is ICollection v) f.SetValue(c, CopyOf(v));
            return c;
        }

        static object CopyOf(ICollection v) {
            if (v is Array a) return a.Clone();
            object n = Activator.CreateInstance(v.GetType());
            if (n is IDictionary d) foreach (DictionaryEntry e in (IDictionary)v) d[e.Key] = e.Value;
            else foreach (object x in v) ((IList)n).Add(x);
            return n;
        }
    }

    // Position is the parent's position plus the local position; rotation and scale do not carry down.
    public class Transform : Component {
        internal Transform up;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;

        public Transform parent {
            get => up;
            set { up?.children.Remove(this); up = value; value?.children.Add(this); }
        }

        public Vector3 position {
            get => up == null ? localPosition : up.position + localPosition;
            set => localPosition = up == null ? value : value - up.position;
        }

        // Path "a/b/c" of child names; inactive children are found too.
        public Transform Find(string path) {
            Transform t = this;
            foreach (string n in path.Split('/')) {
                t = t.children.FirstOrDefault(c => c.name == n);
                if (t == null) return null;
            }
            return t;
        }

        public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }
        public void Translate(Vector3 v) { localPosition += v; }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;

        internal void Call(string method) {
            try {
                GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
            } catch (TargetInvocationException e) {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(e.InnerException);
            }
        }
    }

    // The host's side, for the example: scenes by name, the frame step with its touches, prefabs, quit.
    public static class Host {
        internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static bool quit;

        // The live objects of the scene, active and not prefabs, in creation order.
        public static IEnumerable<GameObject> Scene => GameObject.all.Where(g => g.live).ToArray();

        public static void Register(string scene, Action build) { scenes[scene] = build; }

        // Marks a root as a prefab: kept for Instantiate, outside the scene.
        public static void Prefab(GameObject root) { root.prefab = true; }

        // One frame with these touches: Start once for each new enabled script, then Update.
        public static void Frame(params Touch[] touches) {
            Input.now = touches;
            if (touches.Length > 0) Input.mousePosition = touches[0].position;
            MonoBehaviour[] scripts = Scene.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour s in scripts)
                if (s.enabled && !s.started && s.gameObject.live) { s.started = true; s.Call("Start"); }
            foreach (MonoBehaviour s in scripts)
                if (s.enabled && s.started && s.gameObject.live) s.Call("Update");
        }

        public static IEnumerable<KeyValuePair<Vector3Int, Tilemaps.Tile>> Cells(Tilemaps.Tilemap map) => map.tiles;
        // Where the cell's tile is placed: the map's anchor moved by the cell's transform.
        public static Vector3 Anchor(Tilemaps.Tilemap map, Vector3Int cell) =>
            map.tileAnchor + (map.matrices.TryGetValue(cell, out Matrix4x4 m) ? m.translation : default);
    }
}
