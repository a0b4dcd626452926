// Stand-in for the Unity player loop (no Unity here): the stand-in-only entry points the host drives (RunFrame, AddScene,
// RegisterPrefab, Reset) and the engine semantics behind UnityEngine.*: lifecycle messages by name, coroutines,
// deferred Destroy, scene loads at the end of the frame, Instantiate's deep copy and the scene-by-convention rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.05f;
        public static event Action OnFrame;
        public static event Action OnReset;

        internal static double now;
        internal static int frame;
        internal static bool makingAsset;
        static int pendingScene = -1, suppress;
        static bool sceneLoaded;   // before the first scene load nothing wakes (templates built by the host stay asleep)
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<Type, Type> concrete = new Dictionary<Type, Type>();
        static readonly string[] gameNamespaces = { "ZalviRix", "elmeria", "ES3Types", "ByteDance", "AntiAddiction", "GameAnalyticsSDK" };
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // ---------------------------------------------------------------- host entry points

        /// <summary>The root GameObjects of the loaded scene and the DontDestroyOnLoad ones, in order (a copy).</summary>
        public static List<GameObject> Roots { get { return roots.Where(r => !r.destroyed).ToList(); } }

        /// <summary>The name of the scene loaded last.</summary>
        public static string Scene { get; private set; }

        public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        /// <summary>Resources.Load of this path returns the template. Build it before the first scene load or inside a
        /// scene builder: it is taken out of the scene and never wakes (a prefab asset).</summary>
        public static void RegisterPrefab(string resourcesPath, GameObject template)
        {
            roots.Remove(template);
            template.isAsset = true;
            Resources.prefabs[resourcesPath] = template;
        }

        /// <summary>Calls a message (OnApplicationPause, OnApplicationQuit) on every awake script of an active object.</summary>
        public static void SendToAll(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in live.ToArray())
                if (!mb.destroyed && mb.go.activeInHierarchy) Send(mb, message, args);
        }

        public static void RunFrame()
        {
            frame++;
            now += FrameTime;
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in live.ToArray())
                    // As in Unity, a script starting gets OnApplicationPause(false) after Awake/OnEnable.
                    if (!mb.started && !mb.destroyed && mb.isActiveAndEnabled && Live(mb.go)) { mb.started = any = true; Send(mb, "OnApplicationPause", false); Send(mb, "Start"); }
                if (!any) break;
            }
            foreach (MonoBehaviour mb in live.ToArray())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Send(mb, "Update");
            TickRoutines();
            if (OnFrame != null)
                foreach (Action a in OnFrame.GetInvocationList()) RunCallback(a);
            foreach (KeyValuePair<Object, double> d in doomed.ToArray())
                if (d.Value <= now + 1e-6) { doomed.Remove(d); DestroyNow(d.Key); }
            if (pendingScene >= 0) LoadPendingScene();
            live.RemoveAll(mb => mb.destroyed);
        }

        public static void Reset()
        {
            foreach (GameObject r in roots.ToArray()) MarkDestroyed(r);
            foreach (GameObject p in Resources.prefabs.Values) MarkDestroyed(p);
            roots.Clear(); live.Clear(); routines.Clear(); doomed.Clear(); scenes.Clear();
            Resources.Clear();
            PlayerPrefs.Unload();
            now = 0; frame = 0; pendingScene = -1; suppress = 0; sceneLoaded = false;
            OnReset?.Invoke();
        }

        public static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            MethodBase at = new StackTrace(e).GetFrame(0)?.GetMethod();
            Console.Out.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + (at == null ? "" : " (at " + at.DeclaringType?.Name + "." + at.Name + ")"));
        }

        /// <summary>Runs game code called back by the engine or a library stand-in: an exception is logged and the
        /// caller goes on. False when it threw.</summary>
        public static bool RunCallback(Action callback)
        {
            try { callback(); return true; }
            catch (Exception e) { LogException(e); return false; }
        }

        // ---------------------------------------------------------------- scenes

        internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }
        internal static void RequestScene(int index, string asked)
        {
            if (index < 0 || index >= scenes.Count) Debug.LogError("Scene '" + asked + "' couldn't be loaded because it has not been added to the build settings");
            else pendingScene = index;
        }

        static void LoadPendingScene()
        {
            int index = pendingScene;
            pendingScene = -1;
            Scene = scenes[index].Key;
            foreach (GameObject r in roots.ToArray()) if (!r.dontDestroy) DestroyNow(r);
            suppress++;
            try { scenes[index].Value(); }
            catch (Exception e) { LogException(e); }
            finally { suppress--; }
            sceneLoaded = true;
            foreach (GameObject r in roots.ToArray()) if (r.active && !r.destroyed) Activate(r);
        }

        // ---------------------------------------------------------------- hierarchy and lifecycle

        internal static List<MonoBehaviour> Behaviours() { return live; }

        static GameObject RootOf(GameObject go) { Transform t = go.transform; while (!(t.parentT is null)) t = t.parentT; return t.gameObject; }
        // Objects wake only in a loaded scene, outside a scene builder, and never in a prefab template.
        static bool Live(GameObject go) { return suppress == 0 && sceneLoaded && !go.destroyed && !RootOf(go).isAsset; }
        static bool Running(GameObject go) { return Live(go) && go.activeInHierarchy; }

        internal static void NewGameObject(GameObject go)
        {
            Transform t = new RectTransform();
            t.go = go;
            go.components.Add(t);
            if (makingAsset) go.isAsset = true; else roots.Add(go);
        }

        internal static GameObject NewChild(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            MoveUnder(child.transform, parent.transform);
            return child;
        }

        static void MoveUnder(Transform t, Transform p)
        {
            if (t.parentT is null) roots.Remove(t.gameObject); else t.parentT.children.Remove(t);
            t.parentT = p;
            if (p is null) { if (!t.gameObject.isAsset) roots.Add(t.gameObject); }
            else p.children.Add(t);
        }

        static void Changed(GameObject go, bool wasAwake)
        {
            bool isAwake = Running(go);
            if (isAwake && !wasAwake) Activate(go);
            else if (!isAwake && wasAwake) Deactivate(go);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.active == value) return;
            bool was = Running(go);
            go.active = value;
            Changed(go, was);
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.enabledField == value) return;
            b.enabledField = value;
            if (!(b is MonoBehaviour mb) || !mb.awoken || mb.destroyed || !Running(mb.go)) return;
            if (value && !mb.onEnabled) { mb.onEnabled = true; Send(mb, "OnEnable"); }
            else if (!value && mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable"); }
        }

        internal static bool CanAdd(Type type) { return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters; }

        internal static Component AddComponent(GameObject go, Type type, bool wake)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            if (wake && c is MonoBehaviour mb && Running(go)) Wake(mb);
            return c;
        }

        // Awake (once, after Fill sets its null fields) and OnEnable when the script is enabled.
        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                List<KeyValuePair<FieldInfo, Object>> made = Fill(mb);
                mb.awoken = true;
                live.Add(mb);
                Send(mb, "Awake");
                // A field the script assigns itself in Awake keeps no object made for it.
                foreach (KeyValuePair<FieldInfo, Object> m in made)
                    if (!ReferenceEquals(m.Key.GetValue(mb), m.Value)) DestroyNow(m.Value as GameObject ?? ((Component)m.Value).go);
            }
            if (!mb.destroyed && mb.enabledField && !mb.onEnabled && Running(mb.go)) { mb.onEnabled = true; Send(mb, "OnEnable"); }
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && Running(go)) Wake(mb);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.active && Running(child.gameObject)) Activate(child.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable"); }
            foreach (Transform child in go.transform.children.ToArray()) Deactivate(child.gameObject);
        }

        // ---------------------------------------------------------------- messages

        /// <summary>The method of that name and number of parameters (private or public) on the most derived type that
        /// declares it, as Unity finds its messages; null when there is none.</summary>
        public static MethodInfo FindMessage(Type type, string name, int argc)
        {
            (Type, string, int) key = (type, name, argc);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(Declared).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc && !m.IsGenericMethod);
            return methods[key] = found;
        }

        internal static void Send(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMessage(mb.GetType(), name, args.Length);
            if (m != null) RunCallback(() => { if (m.Invoke(mb, args) is IEnumerator routine) StartRoutine(mb, routine); });
        }

        // ---------------------------------------------------------------- coroutines

        internal class Routine
        {
            internal MonoBehaviour owner;
            internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            internal int resumeFrame;
            internal double wakeAt;
            internal Coroutine waitFor;
            internal bool done;
        }

        internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator e)
        {
            if (e == null) return null;
            if (mb.destroyed || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Routine r = new Routine { owner = mb };
            r.stack.Push(e);
            Coroutine handle = new Coroutine { routine = r };
            Step(r);
            if (!r.done) routines.Add(r);
            return handle;
        }

        // Runs the routine to its next yield: null (or anything else) waits a frame, WaitForSeconds waits its time,
        // an IEnumerator runs nested, a Coroutine is waited for. An exception ends the routine and is logged.
        static void Step(Routine r)
        {
            while (true)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); r.done = true; return; }
                if (!more)
                {
                    r.stack.Pop();
                    if (r.stack.Count == 0) { r.done = true; return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
                r.resumeFrame = frame + 1;
                r.wakeAt = y is WaitForSeconds w ? now + w.seconds : 0;
                r.waitFor = y as Coroutine;
                return;
            }
        }

        static void TickRoutines()
        {
            foreach (Routine r in routines.ToArray())
            {
                if (r.done) continue;
                if (r.owner.destroyed || !r.owner.go.activeInHierarchy) { r.done = true; continue; }
                if (frame < r.resumeFrame || now + 1e-6 < r.wakeAt || (r.waitFor != null && !r.waitFor.routine.done)) continue;
                Step(r);
            }
            routines.RemoveAll(r => r.done);
        }

        // ---------------------------------------------------------------- destroy

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (Object.Alive(obj)) doomed.Add(new KeyValuePair<Object, double>(obj, now + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject go)
            {
                if (Running(go)) Deactivate(go);
                Transform t = go.transform;
                if (t.parentT is null) roots.Remove(go); else t.parentT.children.Remove(t);
                t.parentT = null;
                Bury(go);
            }
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) { if (mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable"); } if (mb.awoken) Send(mb, "OnDestroy"); }
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void Bury(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.children.ToArray()) Bury(child.gameObject);
            go.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
            go.destroyed = true;
        }

        internal static void DontDestroy(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.go;
            if (go is null) return;
            if (go.transform.parentT is null) go.dontDestroy = true;
            else Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
        }

        // ---------------------------------------------------------------- scene by convention

        // GameObject.Find: the first part names a root (or, alone, any active object); what is missing is created.
        internal static GameObject FindOrCreate(string path)
        {
            string[] parts = path.Trim('/').Split(new[] { '/' }, 2);
            GameObject root = Roots.OrderBy(r => r.active ? 0 : 1).FirstOrDefault(r => r.name == parts[0]);
            if (root is null && parts.Length == 1)
                foreach (GameObject r in Roots)
                {
                    GameObject hit = r.GetComponentsInChildren<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == parts[0]);
                    if (!(hit is null)) return hit;
                }
            if (root is null) root = new GameObject(parts[0]);
            return parts.Length == 1 ? root : root.transform.Find(parts[1]).gameObject;
        }

        /// <summary>Types of the engine and of the library stand-ins, as opposed to the game's own classes.</summary>
        internal static bool IsLibraryType(Type t)
        {
            string ns = t.Namespace;
            return ns != null && !gameNamespaces.Any(g => ns == g || ns.StartsWith(g + "."));
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsNotSerialized && !f.IsInitOnly &&
                (f.IsPublic || f.IsDefined(typeof(SerializeField), true) || f.GetCustomAttributes(true).Any(a => a.GetType().Name == "OdinSerializeAttribute"));
        }

        static Type Concrete(Type t)
        {
            if (!t.IsAbstract) return t;
            if (!concrete.TryGetValue(t, out Type c))
                concrete[t] = c = t.Assembly.GetTypes().FirstOrDefault(s => s.IsSubclassOf(t) && !s.IsAbstract && IsLibraryType(s));
            return c;
        }

        // Before Awake, null serialized fields typed GameObject or with an engine/library type are filled
        // (a component on a new child named after the field, a new child, a blank asset); lists and arrays get empty ones.
        static List<KeyValuePair<FieldInfo, Object>> Fill(MonoBehaviour mb)
        {
            List<KeyValuePair<FieldInfo, Object>> made = new List<KeyValuePair<FieldInfo, Object>>();
            for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (!IsSerialized(f) || f.IsDefined(typeof(HideInInspector), true) || f.GetValue(mb) != null) continue;
                    Type ft = f.FieldType;
                    object v = null;
                    if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
                    else if (ft == typeof(GameObject)) v = NewChild(mb.go, f.Name);
                    else if (typeof(Object).IsAssignableFrom(ft) && IsLibraryType(ft))
                    {
                        Type ct = Concrete(ft);
                        if (typeof(Component).IsAssignableFrom(ft)) { if (ct != null) v = NewChild(mb.go, f.Name).GetComponent(ct); }
                        else if (ct != null) v = Resources.Blank(ct, f.Name);
                    }
                    if (v != null) f.SetValue(mb, v);
                    if (v is GameObject || v is Component) made.Add(new KeyValuePair<FieldInfo, Object>(f, (Object)v));
                }
            return made;
        }

        // ---------------------------------------------------------------- Instantiate

        internal static Object Clone(Object original, Transform parent)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src is null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject top = CopyTree(src, map);
            foreach (KeyValuePair<object, object> kv in map.ToArray())
                if (kv.Key is Component c && !(c is Transform)) CopyFields(c, (Object)kv.Value, map);
            top.name = src.name + "(Clone)";
            if (!(parent is null)) MoveUnder(top.transform, parent);
            if (Running(top)) Activate(top);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.name) { active = src.active, tag = src.tag };
            go.transform.CopyFrom(src.transform);
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
                if (!(c is Transform) && !c.destroyed)
                {
                    Component copy = AddComponent(go, c.GetType(), false);
                    if (c is Behaviour b) ((Behaviour)copy).enabledField = b.enabledField;
                    map[c] = copy;
                }
            foreach (Transform child in src.transform.children) MoveUnder(CopyTree(child.gameObject, map).transform, go.transform);
            return go;
        }

        // Serialized fields (all fields of engine/library types), references into the copied tree remapped.
        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                     && t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool lib = IsLibraryType(t);
                foreach (FieldInfo f in t.GetFields(Declared))
                    if (!f.IsInitOnly && (lib || IsSerialized(f)) && CopyValue(f.GetValue(src), map, 0, out object v)) f.SetValue(dst, v);
            }
        }

        static bool CopyValue(object v, Dictionary<object, object> map, int depth, out object copy)
        {
            copy = v;
            if (v == null || v is string || v is ValueType) return true;
            if (v is Object o) { if (map.TryGetValue(o, out object m)) copy = m; return true; }
            if (v is Delegate) return false;
            Type t = v.GetType();
            if (v is Events.UnityEventBase) { copy = Activator.CreateInstance(t); return true; }
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth + 1, out object e) ? e : a.GetValue(i), i);
                copy = n;
                return true;
            }
            if (v is IList list && t.IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object e in list) n.Add(CopyValue(e, map, depth + 1, out object c) ? c : e);
                copy = n;
                return true;
            }
            if (v is IDictionary dict && t.IsGenericType)
            {
                IDictionary n = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict) n[e.Key] = CopyValue(e.Value, map, depth + 1, out object c) ? c : e.Value;
                copy = n;
                return true;
            }
            if (depth < 8 && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null)
            {
                object n = Activator.CreateInstance(t);
                for (Type k = t; k != null && k != typeof(object); k = k.BaseType)
                    foreach (FieldInfo f in k.GetFields(Declared))
                        if (!f.IsStatic && !f.IsInitOnly && CopyValue(f.GetValue(v), map, depth + 1, out object c)) f.SetValue(n, c);
                copy = n;
                return true;
            }
            return false;
        }
    }
}
