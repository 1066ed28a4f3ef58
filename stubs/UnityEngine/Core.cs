// Stand-in for the Unity engine's object model (UnityEngine): objects, components, the scene and
// its frame loop. A plain replacement that lets the game's scripts run outside Unity; only the
// members that the scripts and the host call are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return this == other as Object;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            // Returns the bare name, whereas Unity adds the type in parentheses.
            return name;
        }

        internal virtual Object Clone()
        {
            return (Object) MemberwiseClone();
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            EngineLoop.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component) target).gameObject;
            go.dontDestroyOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject go = original as GameObject;
            if (go == null)
            {
                // Copies only the component itself, whereas Unity's Instantiate of a component
                // copies its whole GameObject and returns the copied component.
                T copy = (T) original.Clone();
                copy.destroyed = false;
                return copy;
            }
            return (T) (Object) EngineLoop.CloneTree(go);
        }

        /// <summary>Components on active scene objects only, in hierarchy order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineLoop.SceneObjects().SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroyOnLoad;
        private bool _activeSelf = true;

        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            EngineLoop.roots.Add(this);
        }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public bool active { get { return activeInHierarchy; } }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (EngineLoop.loading) return;
            if (!was && activeInHierarchy) EngineLoop.Activate(this, true);
            // Deactivating calls no OnDisable, unlike Unity; it only ends the coroutines of
            // objects that are now inactive.
            if (was && !activeInHierarchy) EngineLoop.StopInactiveCoroutines();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Calls neither Awake nor OnEnable, whereas Unity runs them at once on an active
            // object; a component added after a scene load is never awoken and so never gets Start
            // or Update.
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        /// <summary>This object and its children depth first, active ones only.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            return EngineLoop.Tree(this, true).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            return EngineLoop.SceneObjects().FirstOrDefault(g => g.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

        /// <summary>Lets a copied component drop the state that Instantiate does not copy.</summary>
        internal virtual void Copied(Func<object, object> remap)
        {
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.Euler(0, 0, 0);

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// worldPositionStays is ignored and the local scale and rotation stay as they are, whereas
        /// Unity, when it is true, changes the local values so the world ones stay the same.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (parent != null) parent.children.Remove(this);
            else EngineLoop.roots.Remove(gameObject);
            parent = newParent;
            if (parent != null) parent.children.Add(this);
            else EngineLoop.roots.Add(gameObject);
        }

        public void SetSiblingIndex(int index)
        {
            // Works only on a child: for a root object parent is null and this throws, whereas
            // Unity reorders root objects.
            List<Transform> siblings = parent.children;
            siblings.Remove(this);
            siblings.Insert(Math.Min(index, siblings.Count), this);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it calls no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        private static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            EngineLoop.coroutines.Add(coroutine);
            // A coroutine started during Start or Update runs once here and again in the same
            // frame's coroutine pass, whereas Unity resumes it only in the next frame.
            coroutine.Step();
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in EngineLoop.coroutines.Where(c => ReferenceEquals(c.owner, this))) coroutine.done = true;
        }

        /// <summary>Calls the script's own method of that name, public or not, if it has one.</summary>
        internal void SendMessage(string method)
        {
            string key = GetType().FullName + "." + method;
            MethodInfo info;
            if (!messages.TryGetValue(key, out info))
            {
                for (Type type = GetType(); info == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[key] = info;
            }
            if (info != null) EngineLoop.Run(() => info.Invoke(this, null));
        }

        internal override void Copied(Func<object, object> remap)
        {
            awoken = started = false;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        private float resumeAt;

        internal void Step()
        {
            if (done) return;
            if (Time.time < resumeAt) return;
            bool more = false;
            EngineLoop.Run(() => more = routine.MoveNext());
            if (!more)
            {
                done = true;
                return;
            }
            // Only WaitForSeconds delays the coroutine; any other yield, a Coroutine included,
            // resumes it on the next pass, whereas Unity waits for a yielded Coroutine to finish.
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            if (wait != null) resumeAt = Time.time + wait.seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public readonly string menuItem;

        public ContextMenu(string itemName)
        {
            menuItem = itemName;
        }
    }

    /// <summary>
    /// Unity's part that the host drives: the loaded scene, Awake/OnEnable/Start/Update,
    /// coroutines, animation events, Destroy at the end of the frame and scene loads.
    /// </summary>
    public static class EngineLoop
    {
        /// <summary>Builds a scene by its build index; set by the host.</summary>
        public static Action<int> BuildScene;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool loading;
        internal static int pendingScene = -1;

        /// <summary>As in Unity, a script's exception is logged and the frame goes on.</summary>
        internal static void Run(Action call)
        {
            try
            {
                call();
            }
            catch (Exception e)
            {
                Console.WriteLine(e is TargetInvocationException ? e.InnerException : e);
            }
        }

        /// <summary>A prefab is no scene object: nothing finds, starts or destroys it.</summary>
        public static void MakePrefab(GameObject prefab)
        {
            roots.Remove(prefab);
        }

        /// <summary>Destroys every object, DontDestroyOnLoad ones too, as when the program ends.</summary>
        public static void UnloadAll()
        {
            foreach (GameObject root in roots) Object.Destroy(root);
            ProcessDestroyQueue();
            pendingScene = -1;
        }

        /// <summary>Runs one frame of the given length in seconds.</summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> scripts = Object.FindObjectsOfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour script in scripts.Where(s => s.awoken && !s.started && Runs(s)))
            {
                script.started = true;
                script.SendMessage("Start");
            }
            foreach (MonoBehaviour script in scripts.Where(s => s.started && Runs(s))) script.SendMessage("Update");
            foreach (Coroutine coroutine in coroutines.ToList()) coroutine.Step();
            coroutines.RemoveAll(c => c.done);
            foreach (Animator animator in Object.FindObjectsOfType<Animator>()) animator.Step();
            Input.EndFrame();
            ProcessDestroyQueue();
            if (pendingScene >= 0)
            {
                int scene = pendingScene;
                pendingScene = -1;
                LoadNow(scene);
            }
        }

        private static bool Runs(MonoBehaviour script)
        {
            return !script.destroyed && script.enabled && script.gameObject.activeInHierarchy;
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return roots.ToList().SelectMany(r => Tree(r, true));
        }

        internal static IEnumerable<GameObject> Tree(GameObject go, bool activeOnly)
        {
            if (activeOnly && !go.activeSelf) return Enumerable.Empty<GameObject>();
            return new[] { go }.Concat(go.transform.children.ToList().SelectMany(c => Tree(c.gameObject, activeOnly)));
        }

        /// <summary>Awake (the first time) and OnEnable, depth first, on an object now active.</summary>
        internal static void Activate(GameObject go, bool enableAgain)
        {
            if (!go.activeSelf) return;
            foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToList())
            {
                bool first = !script.awoken;
                script.awoken = true;
                if (first) script.SendMessage("Awake");
                if (!go.activeSelf) return;
                if ((first || enableAgain) && script.enabled) script.SendMessage("OnEnable");
            }
            foreach (Transform child in go.transform.children.ToList()) Activate(child.gameObject, enableAgain);
        }

        internal static void StopInactiveCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.Where(c => !c.owner.gameObject.activeInHierarchy)) coroutine.done = true;
        }

        private static void ProcessDestroyQueue()
        {
            while (destroyQueue.Count > 0)
            {
                Object target = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (target.destroyed) continue;
                GameObject go = target as GameObject;
                if (go == null)
                {
                    target.destroyed = true;
                    continue;
                }
                List<GameObject> tree = Tree(go, false).ToList();
                foreach (MonoBehaviour script in tree.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(s => s.awoken).ToList())
                {
                    script.SendMessage("OnDestroy");
                }
                go.transform.SetParent(null);
                roots.Remove(go);
                foreach (GameObject dead in tree)
                {
                    dead.destroyed = true;
                    foreach (Component component in dead.components) component.destroyed = true;
                }
                foreach (Coroutine coroutine in coroutines.Where(c => c.owner.destroyed)) coroutine.done = true;
            }
        }

        private static void LoadNow(int scene)
        {
            foreach (GameObject root in roots.Where(r => !r.dontDestroyOnLoad)) Object.Destroy(root);
            ProcessDestroyQueue();
            HashSet<GameObject> before = new HashSet<GameObject>(roots);
            loading = true;
            BuildScene(scene);
            loading = false;
            foreach (GameObject root in roots.Where(r => !before.Contains(r)).ToList()) Activate(root, false);
        }

        /// <summary>
        /// Copies an object with its children and components; fields and button wiring that point
        /// inside the original point at the copy.
        /// </summary>
        internal static GameObject CloneTree(GameObject original)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(new SameObject());
            GameObject copy = CopyObject(original, null, map);
            copy.name = original.name + "(Clone)";
            Func<object, object> remap = o => o != null && map.ContainsKey(o) ? map[o] : o;
            foreach (Component component in map.Values.OfType<Component>())
            {
                for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        Object[] array = value as Object[];
                        if (array != null)
                        {
                            Array copied = (Array) array.Clone();
                            for (int i = 0; i < array.Length; i++) copied.SetValue(remap(array[i]), i);
                            field.SetValue(component, copied);
                        }
                        else if (value is Object)
                        {
                            field.SetValue(component, remap(value));
                        }
                    }
                }
                component.Copied(remap);
            }
            if (copy.activeSelf) Activate(copy, false);
            return copy;
        }

        private static GameObject CopyObject(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            copy.SetActive(original.activeSelf);
            if (parent != null) copy.transform.SetParent(parent);
            copy.transform.localScale = original.transform.localScale;
            copy.transform.rotation = original.transform.rotation;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                Component cloned = (Component) component.Clone();
                cloned.gameObject = copy;
                copy.components.Add(cloned);
                map[component] = cloned;
            }
            foreach (Transform child in original.transform.children) CopyObject(child.gameObject, copy.transform, map);
            return copy;
        }

        private sealed class SameObject : IEqualityComparer<object>
        {
            bool IEqualityComparer<object>.Equals(object a, object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }
    }
}
