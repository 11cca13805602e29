// Stand-in for Unity's player loop: live objects, messages, the frame, Destroy and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> _live = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> _pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly HashSet<Object> _destroying = new HashSet<Object>();
        static readonly Dictionary<(Type, string), MethodInfo[]> _messages = new Dictionary<(Type, string), MethodInfo[]>();
        static double _fixedTimeLeft;

        // The host's scene builder: makes the live objects of the named scene.
        public static Action<string> sceneLoader;

        // Raised each frame before the Update messages.
        public static event Action beforeUpdate;

        public static IEnumerable<GameObject> liveObjects { get { return _live.ToArray(); } }

        //----- scenes

        public static void LoadScene(string name)
        {
            Application._pendingLevel = null;
            foreach (GameObject go in _live.ToArray())
                if (go.transform._parent == null && !go._keepOnLoad) DestroyNow(go);
            Application.loadedLevelName = name;
            Time._timeSinceLevelLoad = 0;
            Console.Out.WriteLine("[scene] " + name);
            sceneLoader?.Invoke(name);
        }

        //----- the frame

        public static void RunFrame(float deltaTime)
        {
            Time.BeginFrame(deltaTime);
            Input.BeginFrame();
            RunStarts();
            float dt = Time.deltaTime;
            _fixedTimeLeft += dt;
            while (Time.fixedDeltaTime > 0 && _fixedTimeLeft >= Time.fixedDeltaTime - 1e-6)
            {
                _fixedTimeLeft -= Time.fixedDeltaTime;
                Time._deltaTime = Time.fixedDeltaTime;
                SendToAll("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
            }
            Time._deltaTime = dt;
            RunStarts();
            try { beforeUpdate?.Invoke(); }
            catch (Exception e) { LogException(e); }
            SendToAll("Update");
            Coroutine.StepAll();
            SendToAll("LateUpdate");
            // OnGUI gets one call per frame here; Unity calls it several times per frame, once for
            // each GUI event such as layout and repaint.
            SendToAll("OnGUI");
            RunDestroys();
            string level = Application._pendingLevel;
            if (level != null)
            {
                // An asynchronous load is done by the end of the frame that asked for it, with no
                // progress in between; Unity loads it in the background over later frames.
                AsyncOperation operation = Application._pendingOperation;
                LoadScene(level);
                if (operation != null) operation.isDone = true;
            }
        }

        public static void Reset()
        {
            foreach (GameObject go in _live.ToArray())
                if (go.transform._parent == null) DestroyNow(go);
            _live.Clear();
            _pendingDestroy.Clear();
            Coroutine.Clear();
            _fixedTimeLeft = 0;
            Application._pendingLevel = null;
            Application.loadedLevelName = null;
            Application.isQuitRequested = false;
            Time.Reset();
            Input.Reset();
            Resources.ClearCache();
            PlayerPrefs.Reload();
        }

        static void RunStarts()
        {
            foreach (GameObject go in _live.ToArray())
                foreach (Component c in go._components.ToArray())
                    if (c is MonoBehaviour mb && !mb._started && mb._awoken && mb._enabled && !mb._destroyed && go.activeInHierarchy)
                    {
                        mb._started = true;
                        Call(mb, "Start", null);
                    }
        }

        static void SendToAll(string message)
        {
            foreach (GameObject go in _live.ToArray())
                foreach (Component c in go._components.ToArray())
                    if (c is MonoBehaviour mb && mb._started && mb._enabled && !mb._destroyed && go.activeInHierarchy)
                        Call(mb, message, null);
        }

        //----- live objects and their Awake/OnEnable/OnDisable

        // Registers the hierarchies as live (found by Find*, get messages), then wakes the active ones.
        internal static void MakeLive(IEnumerable<GameObject> roots)
        {
            GameObject[] list = roots.ToArray();
            foreach (GameObject root in list)
                foreach (GameObject go in Subtree(root))
                {
                    go._live = true;
                    _live.Add(go);
                }
            foreach (GameObject root in list) Refresh(root);
        }

        internal static void MakeLive(GameObject root) { MakeLive(new[] { root }); }

        // Brings the messages of a hierarchy in line with its active state.
        internal static void Refresh(GameObject root)
        {
            if (!root._live) return;
            foreach (GameObject go in Subtree(root))
                foreach (Component c in go._components.ToArray())
                    if (c is MonoBehaviour mb) Refresh(mb);
        }

        internal static void Refresh(MonoBehaviour mb)
        {
            GameObject go = mb.gameObject;
            if (go == null || !go._live || mb._destroyed) return;
            if (go.activeInHierarchy)
            {
                if (!mb._awoken)
                {
                    mb._awoken = true;
                    Call(mb, "Awake", null);
                }
                if (mb._enabled && !mb._onEnableSent && go.activeInHierarchy && !mb._destroyed)
                {
                    mb._onEnableSent = true;
                    Call(mb, "OnEnable", null);
                }
                else if (!mb._enabled) Disable(mb);
            }
            else
            {
                Coroutine.Stop(mb, null);
                Disable(mb);
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb._onEnableSent) return;
            mb._onEnableSent = false;
            Call(mb, "OnDisable", null);
        }

        static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
                foreach (Transform child in list[i].transform._children) list.Add(child.gameObject);
            return list;
        }

        //----- destroying

        internal static void ScheduleDestroy(Object obj, float time)
        {
            _pendingDestroy.Add(new KeyValuePair<Object, float>(obj, time));
        }

        static void RunDestroys()
        {
            float now = Time.time;
            var due = _pendingDestroy.FindAll(p => p.Value <= now);
            _pendingDestroy.RemoveAll(p => p.Value <= now);
            foreach (var pair in due) DestroyNow(pair.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed || !_destroying.Add(obj)) return;
            try
            {
                if (obj is GameObject root)
                {
                    List<GameObject> all = Subtree(root);
                    List<MonoBehaviour> scripts = all.SelectMany(g => g._components).OfType<MonoBehaviour>().ToList();
                    foreach (MonoBehaviour mb in scripts) Disable(mb);
                    foreach (MonoBehaviour mb in scripts) EndScript(mb);
                    root.transform.SetParentKeepLocal(null);
                    foreach (GameObject go in all)
                    {
                        _live.Remove(go);
                        foreach (Component c in go._components) c._destroyed = true;
                        go._destroyed = true;
                    }
                }
                else if (obj is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted.");
                }
                else if (obj is Component component)
                {
                    if (component is MonoBehaviour mb)
                    {
                        Disable(mb);
                        EndScript(mb);
                    }
                    component.gameObject?._components.Remove(component);
                    component._destroyed = true;
                }
                else obj._destroyed = true;
            }
            finally
            {
                _destroying.Remove(obj);
            }
        }

        static void EndScript(MonoBehaviour mb)
        {
            Coroutine.Stop(mb, null);
            if (mb._awoken && !mb._destroyed) Call(mb, "OnDestroy", null);
        }

        //----- messages

        // Sends a message to every script of an active live object; true when one had the method.
        internal static bool Send(GameObject go, string name, object value)
        {
            bool found = false;
            if (!go._live || !go.activeInHierarchy) return false;
            foreach (Component c in go._components.ToArray())
                if (c is MonoBehaviour mb && !mb._destroyed) found |= Call(mb, name, value);
            return found;
        }

        // Calls a message method; a returned IEnumerator runs as a coroutine, as in Unity.
        internal static bool Call(MonoBehaviour mb, string name, object value)
        {
            object result = Invoke(mb, name, value, out bool found);
            if (result is IEnumerator routine) mb.StartCoroutine(routine);
            return found;
        }

        internal static object Invoke(MonoBehaviour mb, string name, object value, out bool found)
        {
            MethodInfo method = FindMessage(mb.GetType(), name, value != null);
            found = method != null;
            if (method == null) return null;
            ParameterInfo[] ps = method.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { value ?? DefaultOf(ps[0].ParameterType) };
            try
            {
                return method.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                LogException(e);
            }
            return null;
        }

        static object DefaultOf(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }

        // The message is looked up on the most derived class first, public or not; a class that
        // declares the name hides its bases' methods of that name.
        static MethodInfo FindMessage(Type type, string name, bool withArgument)
        {
            if (!_messages.TryGetValue((type, name), out MethodInfo[] methods))
            {
                methods = new MethodInfo[0];
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    methods = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                        .OrderBy(m => m.GetParameters().Length).ToArray();
                    if (methods.Length > 0) break;
                }
                _messages[(type, name)] = methods;
            }
            if (methods.Length == 0) return null;
            return withArgument ? methods[methods.Length - 1] : methods[0];
        }

        internal static void LogException(Exception e)
        {
            Console.Out.WriteLine("[exception] " + e);
        }
    }
}
