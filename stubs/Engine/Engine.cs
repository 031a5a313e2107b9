// Stand-in for the game engine's player loop: object life (Awake, OnEnable/OnDisable, Start,
// Update, FixedUpdate, OnDestroy), coroutines, Instantiate, Destroy and level loading. Levels are
// code registered by name, built the way a scene would be; the host (the start, the tests) drives
// the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static List<GameObject> objects = new List<GameObject>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<Object> toDestroy = new List<Object>();
        static Dictionary<string, Action> levels = new Dictionary<string, Action>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int building;
        static string pendingLevel;
        static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

        static int frameCount;

        /// <summary>
        /// Registers the code that builds a level's objects, as a scene would hold them.
        /// </summary>
        public static void RegisterLevel(string name, Action build)
        {
            levels[name] = build;
        }

        /// <summary>
        /// Marks a built object as an asset (a prefab): it is not in the scene, gets no messages and
        /// outlives level loads; Instantiate makes live copies of it.
        /// </summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (GameObject o in Subtree(go))
            {
                o.isAsset = true;
                objects.Remove(o);
            }
            return go;
        }

        /// <summary>
        /// Loads a level at once: the current scene goes (but what is kept with DontDestroyOnLoad),
        /// the level's objects are built, woken and sent OnLevelWasLoaded.
        /// </summary>
        public static void LoadLevel(string name)
        {
            Action build;
            if (!levels.TryGetValue(name, out build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered");
                return;
            }
            foreach (GameObject root in Roots().Where(r => !r.persistent).ToList())
            {
                DestroyNow(root);
            }
            Application.loadedLevelName = name;
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            foreach (GameObject root in Roots().ToList())
            {
                Sync(root);
            }
            // Broadcast with a null value only finds a parameterless OnLevelWasLoaded, whereas
            // Unity calls OnLevelWasLoaded(int) with the level index.
            Broadcast("OnLevelWasLoaded", null);
        }

        internal static void RequestLevel(string name)
        {
            pendingLevel = name;
        }

        /// <summary>
        /// Keys held during the next frame (GetKey and GetKeyDown both see them).
        /// </summary>
        public static void PressKeys(params KeyCode[] keys)
        {
            Input.Press(keys);
        }

        /// <summary>
        /// The host going to the background (true) and coming back (false).
        /// </summary>
        public static void ApplicationPause(bool paused)
        {
            Broadcast("OnApplicationPause", paused);
        }

        static void Broadcast(string message, object value)
        {
            foreach (GameObject go in SceneObjects().Where(o => o.activeInHierarchy).ToList())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour && !c.destroyed)
                    {
                        Invoke(c, message, value);
                    }
                }
            }
        }

        /// <summary>
        /// One frame of 1/30 s: Start, FixedUpdate, Update, coroutines, then the destroys and the
        /// level load asked for during the frame.
        /// </summary>
        public static void Frame()
        {
            frameCount++;
            // Every frame lasts exactly 1/30 s, whereas Unity's frame time varies.
            Time.Advance(1f / 30f);
            foreach (Behaviour b in LiveBehaviours())
            {
                if (!b.started && IsLive(b))
                {
                    b.started = true;
                    Invoke(b, "Start", null);
                }
            }
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs exactly once per frame, and only while timeScale is above 0.
                // Unity runs it on its own fixed step (0.02 s by default), which may be zero or
                // several times per frame.
                Call("FixedUpdate");
                Triggers();
            }
            Call("Update");
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done)
                {
                    continue;
                }
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                }
                else if (co.waitingOn != null ? co.waitingOn.done : (frameCount >= co.readyFrame && Time.time >= co.readyTime))
                {
                    Step(co);
                }
            }
            coroutines.RemoveAll(c => c.done);
            foreach (Object o in toDestroy.ToList())
            {
                DestroyNow(o);
            }
            toDestroy.Clear();
            Input.EndFrame();
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadLevel(level);
            }
        }

        static void Call(string message)
        {
            foreach (Behaviour b in LiveBehaviours())
            {
                if (b.started && IsLive(b))
                {
                    Invoke(b, message, null);
                }
            }
        }

        /// <summary>
        /// The physics step: when two colliders' boxes come to overlap, each object's scripts get
        /// OnTriggerEnter with the other collider.
        /// </summary>
        static void Triggers()
        {
            // Neither isTrigger nor a Rigidbody is checked, while Unity needs a trigger collider
            // and a Rigidbody for trigger messages.
            List<Collider> colliders = SceneObjects().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).ToList();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Vector3 d = a.transform.position - b.transform.position;
                    Tuple<Collider, Collider> pair = Tuple.Create(a, b);
                    // Only the x and y sizes are compared, and z is ignored. Only OnTriggerEnter
                    // is ever sent, whereas Unity also sends OnTriggerStay and OnTriggerExit.
                    if (Mathf.Abs(d.x) * 2 >= a.size.x + b.size.x || Mathf.Abs(d.y) * 2 >= a.size.y + b.size.y)
                    {
                        touching.Remove(pair);
                    }
                    else if (touching.Add(pair))
                    {
                        a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => Invoke(m, "OnTriggerEnter", b));
                        b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => Invoke(m, "OnTriggerEnter", a));
                    }
                }
            }
        }

        static bool IsLive(Behaviour b)
        {
            return b != null && b.onEnabled && b.gameObject.activeInHierarchy;
        }

        static List<Behaviour> LiveBehaviours()
        {
            return SceneObjects().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Behaviour>()).Where(IsLive).ToList();
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        static IEnumerable<GameObject> Roots()
        {
            return objects.Where(o => o.transform.parent == null);
        }

        /// <summary>
        /// Every live object of the scene, parents before their children.
        /// </summary>
        public static List<GameObject> SceneObjects()
        {
            return Roots().SelectMany(Subtree).Where(o => !o.destroyed && !o.isAsset).ToList();
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
            {
                foreach (GameObject o in Subtree(child.gameObject))
                {
                    yield return o;
                }
            }
        }

        /// <summary>
        /// Brings each script of the object and its children to the state its activity asks for:
        /// Awake once when first active, OnEnable and OnDisable on each change.
        /// </summary>
        internal static void Sync(GameObject go)
        {
            if (building > 0 || go.isAsset || go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b == null || b.destroyed)
                {
                    continue;
                }
                if (go.activeInHierarchy && !b.awoken)
                {
                    b.awoken = true;
                    Invoke(b, "Awake", null);
                }
                bool want = go.activeInHierarchy && b.enabled;
                if (want && !b.onEnabled)
                {
                    b.onEnabled = true;
                    Invoke(b, "OnEnable", null);
                }
                else if (!want && b.onEnabled)
                {
                    b.onEnabled = false;
                    Invoke(b, "OnDisable", null);
                }
            }
            if (!go.activeInHierarchy)
            {
                coroutines.Where(c => c.owner != null && c.owner.gameObject == go).ToList().ForEach(c => c.done = true);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Sync(child.gameObject);
            }
        }

        /// <summary>
        /// Calls a script's message by name. A message takes no parameter or the one given; an
        /// exception in it is logged and the frame goes on, as the engine does.
        /// </summary>
        internal static bool Invoke(Component target, string name, object value)
        {
            MethodInfo method = Find(target.GetType(), name, value != null);
            if (method == null && value != null)
            {
                method = Find(target.GetType(), name, false);
            }
            if (method == null)
            {
                return false;
            }
            ParameterInfo[] ps = method.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { Convert(value, ps[0].ParameterType) };
            try
            {
                object result = method.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb)
                {
                    StartCoroutine(mb, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (in " + target.GetType().Name + "." + name + ")\n" + e.InnerException.StackTrace);
            }
            return true;
        }

        static MethodInfo Find(Type type, string name, bool withParameter)
        {
            string key = type.FullName + "." + name + (withParameter ? "/1" : "/0");
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (withParameter ? 1 : 0));
            }
            methods[key] = found;
            return found;
        }

        static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, (string)value);
            }
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.waitingOn = null;
            try
            {
                if (!co.routine.MoveNext())
                {
                    co.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                co.done = true;
                Debug.LogError(e.GetType().Name + ": " + e.Message + " (in a coroutine of " + co.owner.GetType().Name + ")\n" + e.StackTrace);
                return;
            }
            object current = co.routine.Current;
            // Any yielded value other than WaitForSeconds or a Coroutine just waits one frame. In
            // Unity, WaitForEndOfFrame and WaitForFixedUpdate have their own timing.
            co.readyFrame = frameCount + 1;
            co.readyTime = 0;
            if (current is WaitForSeconds wait)
            {
                co.readyTime = Time.time + wait.seconds;
            }
            else if (current is Coroutine inner)
            {
                co.waitingOn = inner;
            }
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co != null)
            {
                co.done = true;
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !obj.destroyPending)
            {
                obj.destroyPending = true;
                toDestroy.Add(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject go = (GameObject)obj;
            foreach (GameObject o in Subtree(go).Reverse().ToList())
            {
                foreach (Behaviour b in o.components.OfType<Behaviour>().ToList())
                {
                    Finish(b);
                }
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
                objects.Remove(o);
            }
            if (go.transform.parent != null)
            {
                go.transform.parent.children.Remove(go.transform);
            }
        }

        static void Finish(Behaviour b)
        {
            if (b.onEnabled)
            {
                b.onEnabled = false;
                Invoke(b, "OnDisable", null);
            }
            if (b.awoken)
            {
                Invoke(b, "OnDestroy", null);
            }
            coroutines.Where(c => c.owner == b).ToList().ForEach(c => c.done = true);
        }

        /// <summary>
        /// Copies an object with its children and scripts. The scripts' serialized fields are
        /// copied; references into the copied hierarchy point at the copies.
        /// </summary>
        internal static Object Clone(Object original, Vector3? position)
        {
            GameObject source = (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            building++;
            GameObject copy;
            try
            {
                copy = CopyTree(source, null, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToList())
                {
                    if (pair.Key is Component from && !(from is Transform))
                    {
                        CopyFields(from, (Component)pair.Value, map);
                    }
                }
            }
            finally
            {
                building--;
            }
            copy.transform.localPosition = position ?? source.transform.position;
            Sync(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null)
            {
                copy.transform.parent = parent;
            }
            copy.transform.localPosition = source.transform.localPosition;
            if (!source.activeSelf)
            {
                copy.SetActive(false);
            }
            foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                Component added = (Component)Activator.CreateInstance(c.GetType());
                added.gameObject = copy;
                copy.components.Add(added);
                if (c is Behaviour b)
                {
                    ((Behaviour)added).enabled = b.enabled;
                }
                map[c] = added;
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && (f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly;
                    if (serialized && Serializable(f.FieldType))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                    }
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.IsValueType && t.Namespace == "UnityEngine"))
            {
                return true;
            }
            if (t.IsArray)
            {
                return Serializable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Serializable(t.GetGenericArguments()[0]);
            }
            return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            object result = Activator.CreateInstance(value.GetType());
            foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && Serializable(f.FieldType))
                {
                    f.SetValue(result, CopyValue(f.GetValue(value), map));
                }
            }
            return result;
        }
    }
}
