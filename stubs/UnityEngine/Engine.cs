// Stand-in for the Unity player loop (no engine on these machines): activation and the life-cycle messages,
// SendMessage, coroutines, deferred Destroy, Instantiate and LoadLevel. Internal; EngineHost is the host's door.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string levelToLoad;
        internal static int buildingAssets;
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<GameObject> pending = new List<GameObject>();
        static readonly List<string> sceneNames = new List<string> { "Main" };
        static readonly Dictionary<(Type, string), (MethodInfo m, Type arg)[]> receivers = new Dictionary<(Type, string), (MethodInfo, Type)[]>();
        static int suspended;

        internal static void Log(string line)
        {
            Action<string> sink = EngineHost.LogSink;
            if (sink != null) sink(line); else Console.WriteLine(line);
        }

        internal static void Reset()
        {
            // As when the app quits: every object gets OnDisable and OnDestroy.
            foreach (GameObject g in roots.ToArray()) Kill(g);
            roots.Clear(); behaviours.Clear(); startQueue.Clear(); coroutines.Clear(); toDestroy.Clear(); pending.Clear();
            scenes.Clear();
            sceneNames.RemoveRange(1, sceneNames.Count - 1);
            levelToLoad = null;
            buildingAssets = suspended = 0;
        }

        internal static int SceneIndex(string name)
        {
            if (!sceneNames.Contains(name)) sceneNames.Add(name);
            // Indices follow the order in which scene names were first loaded, with Main as 0, so
            // loadedLevel is not the build-settings index that Unity gives.
            return sceneNames.IndexOf(name);
        }

        internal static GameObject GameObjectOf(Object o) => o as GameObject ?? (o as Component)?.go;

        // ---- activation and life cycle ----

        // While suspended (a spawn, a scene build, an Instantiate), activation waits until every object and field is in place.
        internal static void Build(Action build)
        {
            suspended++;
            try { build(); }
            finally
            {
                if (--suspended == 0)
                {
                    GameObject[] list = pending.ToArray();
                    pending.Clear();
                    foreach (GameObject g in list) Activate(g);
                }
            }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (Object.Dead(go)) throw new InvalidOperationException("AddComponent on a destroyed GameObject");
            if (type == typeof(Transform)) return go.transform;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            Fields.InitSerialized(c, 0);
            if (c is MonoBehaviour mb && !go.asset)
            {
                behaviours.Add(mb);
                if (go.activeInHierarchy) { if (suspended > 0) pending.Add(go); else Wake(mb); }
            }
            return c;
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                // Counted as enabled during Awake, so deactivating there sends OnDisable (UI_PlayAgain relies on it).
                mb.live = mb.on;
                Send(mb, "Awake");
                if (!mb.live) return;
                mb.live = false;
            }
            if (!mb.destroyed && mb.on && !mb.live && mb.go.activeInHierarchy) Enable(mb);
        }

        static void Enable(MonoBehaviour mb)
        {
            mb.live = true;
            Send(mb, "OnEnable");
            if (!mb.started) startQueue.Add(mb);
        }

        static void Disable(MonoBehaviour mb)
        {
            mb.live = false;
            Send(mb, "OnDisable");
        }

        static void Activate(GameObject go)
        {
            if (suspended > 0) { pending.Add(go); return; }
            if (go.asset || go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is MonoBehaviour mb) Wake(mb);
            }
            foreach (Transform t in go.transform.children.ToArray()) if (t.go.self) Activate(t.go);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb) { StopCoroutines(mb); if (mb.live) Disable(mb); }
            foreach (Transform t in go.transform.children.ToArray()) if (t.go.self) Deactivate(t.go);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.self == value || go.destroyed) return;
            bool was = go.activeInHierarchy;
            go.self = value;
            HierarchyChanged(go, was);
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            if (go.asset || go.destroyed) return;
            bool now = go.activeInHierarchy;
            if (now && !wasActive) Activate(go);
            else if (wasActive && !now) Deactivate(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || mb.go == null || mb.go.asset || mb.destroyed || !mb.awoken || !mb.go.activeInHierarchy) return;
            if (mb.on && !mb.live) Enable(mb);
            else if (!mb.on && mb.live) Disable(mb);
        }

        // ---- messages ----

        // The most-derived type that declares the name decides (any access); base types only when none is found.
        static (MethodInfo m, Type arg)[] Receivers(Type type, string name)
        {
            if (receivers.TryGetValue((type, name), out var found)) return found;
            found = new (MethodInfo, Type)[0];
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                List<(MethodInfo, Type)> list = new List<(MethodInfo, Type)>();
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (m.Name == name && !m.IsGenericMethodDefinition && ps.Length <= 1) list.Add((m, ps.Length == 1 ? ps[0].ParameterType : null));
                }
                if (list.Count > 0) { found = list.ToArray(); break; }
            }
            return receivers[(type, name)] = found;
        }

        internal static bool Declares(Type type, string name) => Receivers(type, name).Length > 0;

        // A one-argument receiver when an argument fits, else a parameterless one (it also takes a one-arg message).
        internal static MethodInfo Receiver(Type type, string name, object arg, bool hasArg)
        {
            MethodInfo none = null;
            foreach ((MethodInfo m, Type p) in Receivers(type, name))
            {
                if (p == null) none = m;
                else if (hasArg && (arg == null ? !p.IsValueType : p.IsInstanceOfType(arg))) return m;
            }
            return none;
        }

        internal static bool Send(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
        {
            MethodInfo m = Receiver(mb.GetType(), name, arg, hasArg);
            if (m == null) return false;
            try
            {
                object r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                // Any message method that returns IEnumerator runs as a coroutine here, Awake and
                // Update included; Unity allows that only for Start and some event messages, and
                // reports a script error for methods such as Update.
                if (r is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (Exception e) { LogException(mb, name, e); }
            return true;
        }

        static void LogException(MonoBehaviour mb, string where, Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Log("Exception in " + mb.GetType().Name + "." + where + ": " + e);
        }

        internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            if (go.destroyed || go.asset || !go.activeInHierarchy) return;
            bool found = false;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) found |= Send(mb, name, value, hasValue);
            if (!found && options == SendMessageOptions.RequireReceiver) Log("Error: SendMessage " + name + " has no receiver!");
        }

        // To every awoken behaviour on an active scene object.
        internal static void Broadcast(string name, object arg)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.awoken && !mb.destroyed && mb.go.activeInHierarchy) Send(mb, name, arg, true);
        }

        // ---- frames ----

        internal static void Frame()
        {
            WWW.AwaitInFlight();
            Time.frameCount++;
            // Time advances by the fixed EngineHost.FrameTime each frame, not by measured time as
            // in Unity; with FrameTime 0.02, a WaitForSeconds(0.1) yielded in frame 10 (time 0.2)
            // resumes in frame 15 (time 0.3).
            Time.time = (float)(Time.frameCount * (double)EngineHost.FrameTime);
            // FixedUpdate runs exactly once per frame, before Update; Unity runs it zero or more
            // times per frame on its own fixed timestep.
            Dispatch("FixedUpdate");
            Dispatch("Update");
            foreach (Coroutine co in coroutines.ToArray()) if (!co.done && Ready(co)) Advance(co);
            Dispatch("LateUpdate");
            DestroyQueued();
            // Objects destroyed during the load (a duplicate singleton in its Awake) go before the next Start.
            if (levelToLoad != null) { string name = levelToLoad; levelToLoad = null; LoadNow(name); DestroyQueued(); }
        }

        static void DestroyQueued()
        {
            while (toDestroy.Count > 0)
            {
                Object[] list = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        static void Dispatch(string message)
        {
            while (startQueue.Count > 0)
            {
                MonoBehaviour[] queue = startQueue.ToArray();
                startQueue.Clear();
                foreach (MonoBehaviour mb in queue)
                    if (mb.live && !mb.started && !mb.destroyed) { mb.started = true; Send(mb, "Start"); }
            }
            behaviours.RemoveAll(b => b.destroyed);
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.live && mb.started && !mb.destroyed) Send(mb, message);
        }

        // Non-persistent objects go (OnDisable/OnDestroy), the loader builds the scene, then OnLevelWasLoaded.
        static void LoadNow(string name)
        {
            foreach (GameObject g in roots.ToArray()) if (!Persistent(g)) DestroyNow(g);
            Application.loadedLevelName = name;
            int index = Application.loadedLevel = SceneIndex(name);
            try
            {
                Build(() =>
                {
                    if (scenes.TryGetValue(name, out Action build)) build();
                    else EngineHost.DefaultSceneLoader?.Invoke(name);
                });
            }
            catch (Exception e) { Log("Exception while loading scene " + name + ": " + e); }
            Broadcast("OnLevelWasLoaded", index);
        }

        static bool Persistent(GameObject g)
        {
            if (g.persistent) return true;
            foreach (Transform t in g.transform.children) if (Persistent(t.go)) return true;
            return false;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) return null;
            if (mb.go == null || mb.go.asset || mb.destroyed || !mb.go.activeInHierarchy)
            {
                Log("Error: Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = mb, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.ranFrame = Time.frameCount;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { LogException(co.owner, "coroutine", e); more = false; }
            if (!more || co.done) { co.done = true; coroutines.Remove(co); return; }
            co.wait = co.routine.Current;
            if (co.wait is WaitForSeconds w) co.until = Time.time + w.seconds;
        }

        // Resumes in a later frame: after null/anything, once the seconds passed, the coroutine ended, or isDone (WWW).
        static bool Ready(Coroutine co)
        {
            if (co.ranFrame >= Time.frameCount) return false;
            object w = co.wait;
            if (w is WaitForSeconds) return Time.time >= co.until - 1e-4f;
            if (w is Coroutine c) return c.done;
            PropertyInfo isDone = w?.GetType().GetProperty("isDone");
            // Any other yielded object with a bool isDone property is polled until it is true;
            // Unity waits like this only for its own types, such as WWW and AsyncOperation, and
            // resumes after other objects in the next frame, as after null.
            return isDone == null || isDone.PropertyType != typeof(bool) || (bool)isDone.GetValue(w);
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in coroutines) if (ReferenceEquals(co.owner, mb)) co.done = true;
            coroutines.RemoveAll(co => co.done);
        }

        // ---- destruction ----

        internal static void Destroy(Object obj)
        {
            // Destroying a Transform is silently ignored here; Unity also refuses it, but logs an
            // error.
            if (Object.Dead(obj) || obj is Transform) return;
            if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.Dead(obj) || obj is Transform) return;
            if (obj is GameObject go)
            {
                Kill(go);
                Transform t = go.transform;
                if (t.parentT != null) t.parentT.children.Remove(t); else roots.Remove(go);
            }
            else if (obj is Component c) { Retire(c); c.go?.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void Kill(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Component c in go.components.ToArray()) Retire(c);
            foreach (Transform t in go.transform.children.ToArray()) Kill(t.go);
            go.destroyed = true;
        }

        static void Retire(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                if (mb.live) Disable(mb);
                if (mb.awoken) Send(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        // ---- Instantiate ----

        // Copies the hierarchy and its components' serialized values; references into the copy point at the copy.
        internal static Object Instantiate(Object original)
        {
            if (Object.Dead(original)) return null;
            GameObject src = GameObjectOf(original);
            if (src == null)
            {
                Object o = original.CloneObject();
                o.name = original.name + "(Clone)";
                return o;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            Build(() =>
            {
                GameObject copy = CloneTree(src, null, map);
                copy.name = src.name + "(Clone)";
                copy.transform.localPosition = src.transform.position;
                copy.transform.localRotation = src.transform.rotation;
                foreach (KeyValuePair<Object, Object> p in map)
                    if (p.Key is Component c && !(c is Transform)) Fields.Copy(c, (Component)p.Value, map);
                pending.Add(copy);
            });
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name, parent);
            g.self = src.self;
            Transform s = src.transform, t = g.transform;
            t.localPosition = s.localPosition;
            t.localRotation = s.localRotation;
            t.localScale = s.localScale;
            map[src] = g;
            map[s] = t;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                g.components.Add(n);
                if (n is Behaviour b) b.on = ((Behaviour)c).on;
                if (n is MonoBehaviour mb) behaviours.Add(mb);
                map[c] = n;
            }
            foreach (Transform child in s.children) CloneTree(child.go, t, map);
            return g;
        }

        // ---- queries ----

        internal static List<GameObject> SceneObjects()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject g in roots) Walk(g, all);
            return all;
        }

        internal static void Walk(GameObject g, List<GameObject> all)
        {
            if (g.destroyed) return;
            all.Add(g);
            foreach (Transform t in g.transform.children) Walk(t.go, all);
        }

        internal static List<Object> Collect(Type type, bool activeOnly, bool withAssets)
        {
            List<GameObject> all = SceneObjects();
            if (withAssets) foreach (GameObject g in Resources.AssetRoots()) Walk(g, all);
            List<Object> found = new List<Object>();
            foreach (GameObject g in all)
            {
                if (activeOnly && !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) found.Add(g);
                foreach (Component c in g.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            return found;
        }

        internal static GameObject FindPath(string path, bool activeOnly)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string[] parts = path.TrimStart('/').Split('/');
            foreach (GameObject g in SceneObjects())
            {
                GameObject r = Match(g.transform, parts, 0, activeOnly);
                if (r != null) return r;
            }
            return null;
        }

        static GameObject Match(Transform t, string[] parts, int i, bool activeOnly)
        {
            if (t.go.name != parts[i] || (activeOnly && !t.go.activeInHierarchy)) return null;
            if (i == parts.Length - 1) return t.go;
            foreach (Transform c in t.children)
            {
                GameObject r = Match(c, parts, i + 1, activeOnly);
                if (r != null) return r;
            }
            return null;
        }
    }
}
