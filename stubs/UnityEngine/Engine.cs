// Stand-in for the Unity engine's player loop: the scene's objects, the messages Unity sends to
// scripts (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy,
// OnApplicationFocus), coroutines, Invoke/InvokeRepeating, deferred Destroy, Instantiate's copy and
// the filling of serialized fields that a scene would hold (DESIGN.md, "The scene's part"). Not a
// Unity API: the host drives it through Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the scene by hand: scripts join a flat list as they are added, and Frame walks that
    /// list for each message in a fixed order, then runs invokes and two coroutine passes and ends
    /// with the destroys that are due. Scripts added while loading is set wait for WakeScene, and
    /// Copy sets loading itself so that a clone is woken only once its fields are copied. Each
    /// coroutine keeps a stack of nested enumerators and resumes when Ready accepts what it last
    /// yielded. Fill fills the serialized fields a scene would hold with blank objects, arrays
    /// sized from sizes, and script references looked up in sceneScripts.
    /// </summary>
    internal static class Engine
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly Dictionary<Type, MonoBehaviour> sceneScripts = new Dictionary<Type, MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool loading;
        /// <summary>Whether the app has focus; it gains it at start and back from another activity the next frame.</summary>
        internal static bool focused;
        static int fillDepth;
        static float fixedTime;
        /// <summary>Array lengths the scene gives ("Script.field"); any other array holds 16.</summary>
        internal static readonly Dictionary<string, int> sizes = new Dictionary<string, int>();
        /// <summary>Values the scene gives ("Type.member"), set on each component of that type when it is made.</summary>
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float at, repeat;
        }

        internal static void Reset()
        {
            roots.Clear();
            behaviours.Clear();
            sceneScripts.Clear();
            coroutines.Clear();
            invokes.Clear();
            doomed.Clear();
            focused = false;
        }


        internal static void AddRoot(GameObject go) { if (!go.asset) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) => roots.Remove(go);

        internal static GameObject FindActive(string name)
        {
            foreach (GameObject root in roots.ToArray())
                foreach (Transform t in root.GetComponentsInChildren<Transform>())
                    if (t.name == name) return t.gameObject;
            return null;
        }

        // ---- messages ----

        /// <summary>Calls the message; one written as a coroutine is started, as Unity does.</summary>
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = MethodOf(b.GetType(), message, args.Length);
            if (m == null) return;
            try { if (m.Invoke(b, args) is IEnumerator routine) StartCoroutine(b, routine); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static MethodInfo MethodOf(Type type, string name, int arity = 0)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(Any | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == arity);
                methods[(type, name)] = m;
            }
            return m;
        }

        internal static Component AddComponent(GameObject go, Type type, bool fill)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return go.transform;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            foreach (var pair in values)
                if (pair.Key.StartsWith(type.Name + "."))
                {
                    string member = pair.Key.Substring(type.Name.Length + 1);
                    FieldInfo f = type.GetField(member, Any);
                    if (f != null) f.SetValue(c, pair.Value); else type.GetProperty(member).SetValue(c, pair.Value);
                }
            go.components.Add(c);
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (fill) Fill(c);
            if (c is MonoBehaviour b && go.activeInHierarchy && !loading) Wake(b);
            return c;
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Send(b, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.destroyed) continue;
                if (nowActive) Wake(b);
                else
                {
                    StopCoroutines(b);
                    if (b.enabled) Send(b, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, nowActive);
        }

        internal static void EnabledChanged(MonoBehaviour b, bool nowEnabled)
        {
            if (!nowEnabled) Send(b, "OnDisable");
            else Wake(b);
        }

        /// <summary>Awake and OnEnable for every script that a loaded scene holds, in its order.</summary>
        internal static void WakeScene()
        {
            loading = false;
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.gameObject.activeInHierarchy && !b.awoken) Wake(b);
        }

        // ---- the frame ----

        internal static void Frame()
        {
            Time.Advance();
            // Only the gaining of focus is sent, as OnApplicationFocus(true) to active and enabled
            // scripts; unlike Unity, losing focus sends no OnApplicationFocus(false).
            if (!focused)
            {
                focused = true;
                foreach (MonoBehaviour b in behaviours.ToArray())
                    if (b.isActiveAndEnabled) Send(b, "OnApplicationFocus", true);
            }
            // FixedUpdate runs once per whole fixedDeltaTime gathered, so zero or more times a
            // frame, and only for scripts already started, while Unity calls Start before a
            // script's first FixedUpdate; e.g. a step of 0.05 with fixedDeltaTime 0.02 gives two
            // calls and carries about 0.01 over.
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
                foreach (MonoBehaviour b in behaviours.ToArray())
                    if (b.started && b.isActiveAndEnabled) Send(b, "FixedUpdate");
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.started && b.awoken && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && b.isActiveAndEnabled) Send(b, "Update");
            RunInvokes();
            StepCoroutines(false);
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && b.isActiveAndEnabled) Send(b, "LateUpdate");
            // Coroutines waiting on WaitForEndOfFrame resume here, before OnGUI, unlike Unity,
            // which resumes them after OnGUI.
            StepCoroutines(true);
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && b.isActiveAndEnabled) Send(b, "OnGUI");
            GUI.pressed = null;
            Input.EndFrame();
            foreach (var d in doomed.ToArray())
                if (d.at <= Time.time)
                {
                    doomed.Remove(d);
                    DestroyNow(d.obj);
                }
        }

        // ---- Invoke ----

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat) =>
            invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + time, repeat = repeat });

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.at > Time.time || !invokes.Contains(i)) continue;
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (i.repeat > 0f) i.at += i.repeat;
                else invokes.Remove(i);
                MethodInfo m = MethodOf(i.owner.GetType(), i.method);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else
                {
                    try { m.Invoke(i.owner, null); }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == (object)owner) Finish(c);
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            switch (c.wait)
            {
                case null: return !endOfFrame;
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= c.waitUntil;
                case Coroutine inner: return inner.done;
                case CustomYieldInstruction custom: return !custom.keepWaiting;
                case AsyncOperation op: return op.isDone;
                default: return !endOfFrame;
            }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && Ready(c, endOfFrame)) Step(c);
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { c.stack.Push(nested); continue; }
                c.wait = y;
                if (y is WaitForSeconds w) c.waitUntil = Time.time + w.seconds;
                return;
            }
        }

        // ---- Destroy ----

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            doomed.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) ActiveChanged(go, false);
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                RemoveRoot(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b && b.isActiveAndEnabled) Send(b, "OnDisable");
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
                return;
            }
            obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b.awoken) Send(b, "OnDestroy");
                behaviours.Remove(b);
                StopCoroutines(b);
                CancelInvoke(b, null);
            }
            c.destroyed = true;
        }

        // ---- Instantiate ----

        internal static Object Copy(Object original, Transform parent)
        {
            GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            bool wasLoading = loading;
            loading = true;
            GameObject copy = CopyTree(source, parent, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform))
                {
                    Component to = (Component)pair.Value;
                    CopyFields(from, to, map, !IsUnity(from.GetType()));
                    if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
                    Fill(to);
                }
            copy.name = source.name + "(Clone)";
            loading = wasLoading;
            if (!loading && copy.activeInHierarchy) ActiveChanged(copy, true);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name);
            map[source] = go;
            go.tag = source.tag;
            go.layer = source.layer;
            go.SetActive(source.activeSelf);
            RectTransform from = (RectTransform)source.transform, to = (RectTransform)go.transform;
            map[from] = to;
            if (parent != null) to.SetParent(parent, false);
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            to.sizeDelta = from.sizeDelta;
            foreach (Component c in source.components)
                if (!(c is Transform)) map[c] = AddComponent(go, c.GetType(), false);
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, to, map);
            return go;
        }

        /// <summary>
        /// Copies the fields a scene would save (for the game's scripts, the serialized ones), pointing
        /// references inside the copied tree at their copies. Events start without listeners.
        /// </summary>
        static void CopyFields(object from, object to, Dictionary<object, object> map, bool serializedOnly)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Any | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || (serializedOnly && !Serialized(f))) continue;
                    if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out object mapped)) return mapped;
            if (value is Array a && a.GetType().GetElementType() is Type et && typeof(Object).IsAssignableFrom(et))
            {
                Array copy = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object o in list) copy.Add(Remap(o, map));
                return copy;
            }
            return value;
        }

        static bool Serialized(FieldInfo f) =>
            !f.IsStatic && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) &&
            !typeof(Delegate).IsAssignableFrom(f.FieldType) && (!f.FieldType.IsGenericType || f.FieldType.GetGenericTypeDefinition() == typeof(List<>));

        // ---- the scene's part: serialized fields a scene would fill ----

        static bool IsUnity(Type t) => t.Assembly == typeof(Engine).Assembly;
        static bool IsScript(Type t) => typeof(MonoBehaviour).IsAssignableFrom(t) && !IsUnity(t) && !t.IsAbstract;
        static bool IsAsset(Type t) => IsUnity(t) && typeof(Object).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject);

        /// <summary>
        /// Unity takes these fields from the saved scene or prefab; here each serialized field that
        /// is still null gets filled, and the depth cap of 3 stops arrays of scripts whose own
        /// fields hold further arrays of scripts from filling without end.
        /// </summary>
        internal static void Fill(Component c)
        {
            if (IsUnity(c.GetType()) || fillDepth > 3) return;
            fillDepth++;
            try
            {
                for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(Any | BindingFlags.DeclaredOnly))
                        if (Serialized(f) && f.GetValue(c) == null) f.SetValue(c, Make(c, f.FieldType, f.Name));
            }
            finally { fillDepth--; }
        }

        static object Make(Component owner, Type type, string name)
        {
            if ((type.IsArray && type.GetArrayRank() == 1) || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                if (!(IsScript(et) || (IsUnity(et) && typeof(Object).IsAssignableFrom(et)))) return null;
                // With no entry in sizes, e.g. for "Menu.buttons", the array or list gets 16 items
                // named buttons_0 to buttons_15, each a blank asset or a new child object under
                // the owner.
                if (!sizes.TryGetValue(owner.GetType().Name + "." + name, out int count)) count = 16;
                IList items = type.IsArray ? Array.CreateInstance(et, count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < count; i++)
                {
                    object item = MakeOne(owner, et, name + "_" + i);
                    if (type.IsArray) items[i] = item; else items.Add(item);
                }
                return items;
            }
            // A field of a script type gets the one script registered for that exact type in
            // sceneScripts, or null.
            if (IsScript(type)) return sceneScripts.TryGetValue(type, out MonoBehaviour found) ? found : null;
            if (IsUnity(type) && typeof(Object).IsAssignableFrom(type)) return MakeOne(owner, type, name);
            return null;
        }

        static object MakeOne(Component owner, Type type, string name)
        {
            if (IsAsset(type))
            {
                Object asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            GameObject child = new GameObject(name);
            child.transform.SetParent(owner.transform, false);
            if (type == typeof(GameObject)) return child;
            return AddComponent(child, type, true);
        }
    }
}
