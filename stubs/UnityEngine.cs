// Stand-in for the Unity engine, which can't be had here: a plain version of the objects,
// components, lifecycle, frames, time, transforms, resources and audio (printed lines) that the
// game's scripts use. Host is the stand-in's own entry: the example and the tests run frames with it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o)
        {
            return !(o is null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (!a || !b)
            {
                return !a && !b;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object o)
        {
            return ReferenceEquals(this, o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object o)
        {
            Host.destroyQueue.Add(o);
        }

        public static void DestroyImmediate(Object o)
        {
            o.destroy();
        }

        internal virtual void destroy()
        {
            destroyed = true;
        }

        /// <summary>
        /// Copies original's tree under parent, keeping its local values. Fields that point into the
        /// tree point into the copy; lists are copied; delegates are not.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = cloneTree(original, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    copyFields(pair.Key, pair.Value, map);
                }
            }
            copy.transform.setParent(parent);
            copy.refresh();
            return copy;
        }

        static GameObject cloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name) { activeSelf = original.activeSelf };
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component cc = (Component)Activator.CreateInstance(c.GetType());
                copy.attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in original.transform.children)
            {
                cloneTree(child.gameObject, map).transform.setParent(copy.transform);
            }
            return copy;
        }

        /// <summary>
        /// Copies every instance field, private and unserialized ones too, where Unity copies only
        /// serialized fields. Delegates are skipped, and lists are rebuilt with their references
        /// into the tree remapped.
        /// </summary>
        static void copyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            Func<object, object> mapped = v => v is Object o && map.ContainsKey(o) ? map[o] : v;
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour) || t == typeof(Component))
                {
                    continue;
                }
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(from);
                    if (v is Delegate)
                    {
                        continue;
                    }
                    if (v is IList list && !(v is Array))
                    {
                        IList copy = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in list)
                        {
                            copy.Add(mapped(e));
                        }
                        v = copy;
                    }
                    f.SetValue(to, mapped(v));
                }
            }
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public readonly Transform transform = new Transform();
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            attach(transform);
            Host.objects.Add(this);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelf != value)
            {
                activeSelf = value;
                refresh();
            }
        }

        /// <summary>
        /// Runs Awake, OnEnable and OnDisable over the tree where its state has changed.
        /// </summary>
        internal void refresh()
        {
            foreach (Component c in components.ToArray())
            {
                c.refresh();
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.refresh();
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            T c = Activator.CreateInstance<T>();
            attach(c);
            c.refresh();
            return c;
        }

        internal void attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                Host.behaviours.Add(b);
            }
        }

        /// <summary>
        /// Components on inactive objects are included here, unlike Unity, whose
        /// GetComponentsInChildren with no argument skips inactive objects.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        /// <summary>
        /// A message that no script answers does nothing here, where Unity by default logs an
        /// error.
        /// </summary>
        public void SendMessage(string method)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
            {
                b.send(method);
            }
        }

        /// <summary>
        /// The newest active object of that name.
        /// </summary>
        public static GameObject Find(string name)
        {
            // A name containing slashes is matched whole here, where Unity treats it as a path
            // through the hierarchy.
            return Host.objects.LastOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        internal override void destroy()
        {
            if (destroyed)
            {
                return;
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.destroy();
            }
            foreach (Component c in components.ToArray())
            {
                c.destroy();
            }
            transform.setParent(null);
            destroyed = true;
            Host.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go.transform; }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        internal virtual void refresh()
        {
        }

        internal override void destroy()
        {
            base.destroy();
            go.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                refresh();
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private bool awoken;
        internal bool started;
        internal bool live;

        internal override void refresh()
        {
            if (destroyed)
            {
                return;
            }
            if (!awoken && gameObject.activeInHierarchy)
            {
                awoken = true;
                send("Awake");
            }
            bool now = enabled && gameObject.activeInHierarchy;
            if (now != live)
            {
                live = now;
                send(now ? "OnEnable" : "OnDisable");
            }
        }

        /// <summary>
        /// Calls this script's method of that name, private ones too, where it has one.
        /// </summary>
        internal void send(string method)
        {
            MethodInfo m;
            if (!methods.TryGetValue((GetType(), method), out m))
            {
                for (Type t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(GetType(), method)] = m;
            }
            if (m != null)
            {
                m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }

        public void Invoke(string method, float seconds)
        {
            Host.invokes.Add((this, method, Time.time + seconds));
        }

        public void CancelInvoke(string method)
        {
            Host.invokes.RemoveAll(i => i.owner == this && i.method == method);
        }

        /// <summary>
        /// Runs the routine to its first yield at once; each yield resumes it on the next frame.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // Whatever the routine yields, it resumes on the next frame, whereas Unity honours
            // yielded instructions such as WaitForSeconds. Nothing is returned here, where Unity
            // returns a Coroutine.
            if (routine.MoveNext())
            {
                Host.coroutines.Add((this, routine));
            }
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// Setting the parent keeps the world position, rotation and scale.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                Vector3 s = lossyScale;
                setParent(value);
                Vector3 ps = value == null ? Vector3.one : value.lossyScale;
                localRotation = value == null ? r : Quaternion.Inverse(value.rotation) * r;
                localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
                localPosition = value == null ? p : value.InverseTransformPoint(p);
                gameObject.refresh();
            }
        }

        internal void setParent(Transform value)
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = value;
            if (value != null)
            {
                value.children.Add(this);
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
        }

        Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 d = Quaternion.Inverse(rotation) * (point - position);
            Vector3 s = lossyScale;
            return new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero
        {
            get { return new Vector2(0, 0); }
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3(float x, float y) : this(x, y, 0)
        {
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float f)
        {
            return new Vector3(a.x * f, a.y * f, a.z * f);
        }

        public static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * t;
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public override string ToString()
        {
            return FormattableString.Invariant($"({x:0.#}, {y:0.#}, {z:0.#})");
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity
        {
            get { return new Quaternion(0, 0, 0, 1); }
        }

        /// <summary>
        /// Rotates about z, then x, then y, as Unity does.
        /// </summary>
        public static Quaternion Euler(Vector3 degrees)
        {
            Func<float, double> half = d => d * Math.PI / 360;
            Quaternion qx = new Quaternion((float)Math.Sin(half(degrees.x)), 0, 0, (float)Math.Cos(half(degrees.x)));
            Quaternion qy = new Quaternion(0, (float)Math.Sin(half(degrees.y)), 0, (float)Math.Cos(half(degrees.y)));
            Quaternion qz = new Quaternion(0, 0, (float)Math.Sin(half(degrees.z)), (float)Math.Cos(half(degrees.z)));
            return qy * qx * qz;
        }

        public static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Each frame is a fixed 1/30 s and Time.time is the frame count times that, while in Unity
        /// both follow the real frame times.
        /// </summary>
        public const float deltaTime = 1f / 30;

        public static float time
        {
            get { return Host.frame * deltaTime; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class BoxCollider : Component
    {
    }

    public class Camera : Behaviour
    {
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;

        public void PlayOneShot(AudioClip clip)
        {
            // Prints a line naming the clip and the volume in place of playing sound.
            Console.WriteLine("[sound] " + clip.name + FormattableString.Invariant($" at volume {volume}"));
        }
    }

    public static class Resources
    {
        /// <summary>
        /// A blank clip for a sound, a prefab that the host registered, or a text file of the
        /// Resources folder beside the build.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(AudioClip))
            {
                // Any path gives a clip here, even one with no asset, where Unity's Load returns
                // null for a missing resource.
                return new AudioClip { name = path } as T;
            }
            if (Host.prefabs.ContainsKey(path))
            {
                return Host.prefabs[path] as T;
            }
            // Text is read at run time from a Resources folder beside the build, not from assets
            // packed into the build as in Unity.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } as T : null;
        }
    }

    /// <summary>
    /// The stand-in's own entry, in Unity's place: the scene's state, fixed frames of 1/30 s and the
    /// clicks that NGUI would deliver.
    /// </summary>
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        public static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static int frame;

        /// <summary>
        /// Drops the whole scene without running its scripts, for a fresh one.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject o in objects)
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            coroutines.Clear();
            prefabs.Clear();
            frame = 0;
        }

        public static IEnumerable<GameObject> roots
        {
            get { return objects.Where(o => o.transform.parent == null).ToList(); }
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--)
            {
                step();
            }
        }

        static void step()
        {
            frame++;
            foreach (MonoBehaviour b in behaviours.ToArray().Where(b => b.live && !b.started))
            {
                b.started = true;
                b.send("Start");
            }
            foreach (MonoBehaviour b in behaviours.ToArray().Where(b => b.live && b.started))
            {
                b.send("Update");
            }
            foreach (var due in invokes.Where(i => i.due <= Time.time + 0.001f).ToList())
            {
                invokes.Remove(due);
                if (due.owner)
                {
                    due.owner.send(due.method);
                }
            }
            foreach (var c in coroutines.ToArray())
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy || !c.routine.MoveNext())
                {
                    coroutines.Remove(c);
                }
            }
            foreach (Object o in destroyQueue.ToArray())
            {
                o.destroy();
            }
            destroyQueue.Clear();
            behaviours.RemoveAll(b => b.destroyed);
        }

        /// <summary>
        /// Delivers a click as NGUI would: to the newest active object of that name that has a
        /// collider. False where there is none.
        /// </summary>
        public static bool Click(string name)
        {
            GameObject go = objects.LastOrDefault(o => o.name == name && o.activeInHierarchy && o.GetComponent<BoxCollider>() != null);
            if (go == null)
            {
                return false;
            }
            go.SendMessage("OnClick");
            return true;
        }
    }
}
