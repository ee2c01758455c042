// Stand-in for the Unity player loop. Engine is the host's entry: it loads scenes built in code and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due, repeat;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, float due)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static List<GameObject> loading;
        static bool inFrame;
        static string pendingScene;
        static float fixedAccumulator;

        /// <summary>Real seconds per frame.</summary>
        public static float frameTime = 1 / 60f;
        /// <summary>Called by LoadScene with the scene's name, inside Load, so the host can fill the new scene.</summary>
        public static Action<string> SceneFiller;
        /// <summary>Scene names in build order, for build indexes.</summary>
        public static List<string> BuildScenes = new List<string>();

        internal static IEnumerable<GameObject> Objects => objects.ToArray();

        public static void Reset()
        {
            while (objects.Count > 0)
                foreach (GameObject g in objects.ToArray())
                    DestroyNow(g);
            coroutines.Clear();
            invokes.Clear();
            doomed.Clear();
            loading = null;
            pendingScene = null;
            fixedAccumulator = 0;
            SceneFiller = null;
            Time.Reset();
            Device.Reset();
            Physics.Reset();
            Periphery.Reset();
            PlayerPrefs.DeleteAll();
            SceneManager.SetActive("Untitled", -1);
        }

        /// <summary>Builds a scene: objects made inside build wake (Awake, OnEnable) once it returns, as a loaded scene does.</summary>
        public static void Load(string sceneName, Action build)
        {
            SceneManager.SetActive(sceneName, BuildScenes.IndexOf(sceneName));
            Time.timeSinceLevelLoad = 0;
            var outer = loading;
            loading = new List<GameObject>();
            try { build?.Invoke(); }
            finally
            {
                var made = loading;
                loading = outer;
                foreach (GameObject g in made)
                    if (g && g.activeInHierarchy)
                        Wake(g, false);
            }
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
                Frame();
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += frameTime)
                Frame();
        }

        static void Frame()
        {
            inFrame = true;
            Time.BeginFrame(frameTime);
            Device.BeginFrame();
            foreach (Component c in Live())
                if (!c.startCalled && Runs(c))
                {
                    c.startCalled = true;
                    Call(c, "Start");
                }

            fixedAccumulator += Time.deltaTime;
            while (Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                foreach (Component c in Live())
                    if (c.startCalled && Runs(c))
                        Call(c, "FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }

            foreach (Component c in Live())
                if (c.startCalled && Runs(c))
                    Call(c, "Update");

            foreach (Invocation inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv) || inv.due > Time.time)
                    continue;
                if (inv.repeat >= 0)
                    inv.due += Math.Max(inv.repeat, 0.0001f);
                else
                    invokes.Remove(inv);
                if (inv.target)
                    Call(inv.target, inv.method);
            }
            invokes.RemoveAll(v => !v.target);

            ResumeCoroutines(y => y == null || y is WaitForSeconds w && Time.time >= w.seconds);

            foreach (Component c in Live())
                if (c.startCalled && Runs(c))
                    Call(c, "LateUpdate");

            ResumeCoroutines(y => y is WaitForEndOfFrame);

            foreach (var d in doomed.ToArray())
                if (d.due <= Time.time)
                {
                    doomed.Remove(d);
                    DestroyNow(d.obj);
                }

            Device.EndFrame();
            inFrame = false;
            if (pendingScene != null)
            {
                string s = pendingScene;
                pendingScene = null;
                LoadSceneNow(s);
            }
        }

        static IEnumerable<Component> Live() => objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToArray());

        static bool Runs(Component c) => c && c.awoken && c.go.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

        internal static void Register(GameObject g)
        {
            objects.Add(g);
            loading?.Add(g);
        }

        internal static void Added(Component c)
        {
            if (loading == null && c.go.activeInHierarchy)
                WakeComponent(c);
        }

        static void Wake(GameObject g, bool children = true)
        {
            foreach (Component c in g.components.ToArray())
                WakeComponent(c);
            if (children)
                foreach (Transform t in g.transform)
                    if (t.gameObject.activeSelf)
                        Wake(t.gameObject);
        }

        static void WakeComponent(Component c)
        {
            if (!c || !c.go.activeInHierarchy)
                return;
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (c && !c.enableCalled && (!(c is Behaviour b) || b.enabled) && c.go.activeInHierarchy)
            {
                c.enableCalled = true;
                Call(c, "OnEnable");
            }
        }

        static void Sleep(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
                SleepComponent(c);
            foreach (Transform t in g.transform)
                if (t.gameObject.activeSelf)
                    Sleep(t.gameObject);
            coroutines.RemoveAll(co => co.owner.go == g);
        }

        static void SleepComponent(Component c)
        {
            if (c.enableCalled)
            {
                c.enableCalled = false;
                Call(c, "OnDisable");
            }
        }

        internal static void ActiveChanged(GameObject g, bool active)
        {
            if (g.isAsset || loading != null && loading.Contains(g.transform.root.gameObject))
                return;
            if (active)
                Wake(g);
            else
                Sleep(g);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.go.activeInHierarchy || !b.awoken)
                return;
            if (b.enabled)
                WakeComponent(b);
            else
                SleepComponent(b);
        }

        internal static object Call(object target, string name, params object[] args)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                methods[(type, name)] = m;
            }
            if (m == null)
                return null;
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : args.Take(m.GetParameters().Length).ToArray());
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception ex) { Debug.LogException(ex); more = false; }
            if (!more)
            {
                coroutines.Remove(co);
                return;
            }
            object y = co.routine.Current;
            // A yield that is not null, WaitForSeconds or WaitForEndOfFrame, such as a nested
            // IEnumerator, a Coroutine or WaitForFixedUpdate, is stored as it is and neither
            // resume pass in Frame accepts it, so the routine stops there for good; Unity would
            // resume it once that instruction completes.
            co.waitingOn = y is WaitForSeconds w ? new WaitForSeconds(Time.time + w.seconds) : y;
        }

        static void ResumeCoroutines(Func<object, bool> ready)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (coroutines.Contains(co) && co.owner && ready(co.waitingOn))
                    Advance(co);
            coroutines.RemoveAll(co => !co.owner);
        }

        internal static void StopCoroutines(MonoBehaviour owner) => coroutines.RemoveAll(co => co.owner == owner);

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat) =>
            invokes.Add(new Invocation { target = target, method = method, due = Time.time + time, repeat = repeat });

        internal static void CancelInvoke(MonoBehaviour target, string method) =>
            invokes.RemoveAll(v => v.target == target && v.method == method);

        internal static void DestroyLater(Object obj, float t)
        {
            if (t <= 0 && !inFrame && !(obj is Component))
                DestroyNow(obj);
            else
                doomed.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
                return;
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform)
                    DestroyNow(child.gameObject);
                if (g.activeInHierarchy)
                    Sleep(g);
                foreach (Component c in g.components.ToArray())
                {
                    if (c.awoken)
                        Call(c, "OnDestroy");
                    c.destroyed = true;
                }
                g.transform.parent?.children.Remove(g.transform);
                objects.Remove(g);
                g.destroyed = true;
            }
            else if (obj is Component c)
            {
                // A Transform given to Destroy takes its whole GameObject down here, unlike Unity,
                // which refuses to destroy a Transform and logs an error instead.
                if (c is Transform)
                {
                    DestroyNow(c.go);
                    return;
                }
                SleepComponent(c);
                if (c.awoken)
                    Call(c, "OnDestroy");
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else
                obj.destroyed = true;
        }

        internal static void KeepOnLoad(Object obj)
        {
            GameObject g = obj is Component c ? c.go : obj as GameObject;
            if (g != null)
                g.transform.root.gameObject.keepOnLoad = true;
        }

        internal static void LoadScene(string name)
        {
            if (inFrame)
                pendingScene = name;
            else
                LoadSceneNow(name);
        }

        static void LoadSceneNow(string name)
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToArray())
                DestroyNow(g);
            Load(name, () => SceneFiller?.Invoke(name));
            SceneManager.RaiseLoaded();
        }

        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            if (!original)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is Component oc ? oc.go : original as GameObject;
            // An object that is neither a GameObject nor a Component comes back as a new default
            // instance of its type with none of its data copied, unlike Unity, which copies the
            // object's serialized data.
            if (source == null)
                return (T)Activator.CreateInstance(original.GetType());
            var map = new Dictionary<Object, Object>();
            var outer = loading;
            loading = new List<GameObject>();
            GameObject copy = CopyTree(source, map);
            loading = outer;
            foreach (Component c in map.Values.OfType<Component>())
                Remap(c, map);
            copy.name = source.name + "(Clone)";
            if (parent != null)
                copy.transform.SetParent(parent, false);
            if (position != null)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            if (copy.activeInHierarchy)
                Wake(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            map[source] = g;
            foreach (Component c in source.components)
            {
                Component n = c is Transform ? g.AddComponent(c.GetType()) : (Component)Activator.CreateInstance(c.GetType(), true);
                if (!(c is Transform))
                {
                    n.go = g;
                    g.components.Add(n);
                }
                CopyFields(c, n);
                map[c] = n;
            }
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRotation = source.transform.localRotation;
            g.transform.localScale = source.transform.localScale;
            foreach (Transform child in source.transform)
                CopyTree(child.gameObject, map).transform.SetParent(g.transform, false);
            if (!source.activeSelf)
                g.SetActive(false);
            return g;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsLiteral)
                        yield return f;
        }

        static void CopyFields(Component from, Component to)
        {
            if (from is Transform)
                return;
            // Every writable instance field is copied, public or private, serialized or not, so a
            // clone starts with the original's runtime state; Unity copies only serialized fields
            // and leaves the others as the new instance's initializers set them.
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                object v = f.GetValue(from);
                if (v is Array a)
                    v = a.Clone();
                else if (v is Events.UnityEventBase)
                    v = Activator.CreateInstance(v.GetType());
                else if (v is IList && v.GetType().IsGenericType)
                    v = Activator.CreateInstance(v.GetType(), v);
                f.SetValue(to, v);
            }
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            if (c is Transform)
                return;
            // Only direct Object fields and Object arrays are pointed at the copies; Object
            // references inside a List stay aimed at the original hierarchy, while Unity remaps
            // references in serialized lists too.
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                object v = f.GetValue(c);
                if (v is Object o && map.TryGetValue(o, out Object n))
                    f.SetValue(c, n);
                else if (v is Object[] arr)
                    for (int i = 0; i < arr.Length; i++)
                        if (arr[i] != null && map.TryGetValue(arr[i], out Object m))
                            arr[i] = m;
            }
        }
    }
}
