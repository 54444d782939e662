// Stand-in internals of the engine: the live scene (GameObjects and scripts), message lookup by name,
// the script lifecycle (Awake/OnEnable/OnDisable/OnDestroy) and destruction at the end of the frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    internal static class SceneRegistry
    {
        static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();

        internal static void AddGameObject(GameObject go)
        {
            gameObjects.Add(go);
        }

        internal static List<GameObject> GameObjects()
        {
            return new List<GameObject>(gameObjects);
        }

        internal static List<MonoBehaviour> Behaviours()
        {
            return new List<MonoBehaviour>(behaviours);
        }

        // Live scene objects of a type: active GameObjects, or their components.
        internal static List<Object> FindAll(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in gameObjects)
            {
                if (!go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed)
                        found.Add(c);
            }
            foreach (ScriptableObject so in ScriptableObject.live)
                if (type.IsInstanceOfType(so) && !so.destroyed)
                    found.Add(so);
            return found;
        }

        internal static void ScheduleDestroy(Object obj, float at)
        {
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, at));
        }

        internal static void ProcessDestroys()
        {
            foreach (KeyValuePair<Object, float> p in pendingDestroys.ToArray())
            {
                if (p.Value > Time.time)
                    continue;
                pendingDestroys.Remove(p);
                DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
                return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            // Here destroying a Transform destroys its whole GameObject, where Unity refuses that
            // call with an error and leaves the object in place.
            if (go == null && comp is Transform)
                go = comp.gameObject;
            if (go != null)
            {
                List<GameObject> tree = new List<GameObject>();
                Collect(go, tree);
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                        Lifecycle.Disable(c as MonoBehaviour);
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                        Lifecycle.SendDestroy(c);
                go.transform.RemoveFromParent();
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    gameObjects.Remove(g);
                }
            }
            else if (comp != null)
            {
                Lifecycle.Disable(comp as MonoBehaviour);
                Lifecycle.SendDestroy(comp);
                comp.gameObject.components.Remove(comp);
            }
            else
            {
                obj.destroyed = true;
                ScriptableObject so = obj as ScriptableObject;
                if (so != null)
                {
                    Messages.Call(so, "OnDisable");
                    Messages.Call(so, "OnDestroy");
                    ScriptableObject.live.Remove(so);
                }
            }
        }

        internal static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.ChildList())
                Collect(child.gameObject, tree);
        }

        // Destroys every root that is not kept across loads (all of them when `all`).
        internal static void DestroyScene(bool all)
        {
            foreach (GameObject go in GameObjects())
                if (!go.destroyed && go.transform.parent == null && (all || !go.dontDestroyOnLoad))
                    DestroyNow(go);
            if (all)
                pendingDestroys.Clear();
        }
    }

    // Finds and calls methods by name, as Unity sends its messages.
    internal static class Messages
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The method `name` on the type (or a base) that takes no argument or one that fits `arg`.
        internal static MethodInfo FindMethod(Type type, string name, object arg)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                MethodInfo noArg = null;
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                        continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && arg != null && ps[0].ParameterType.IsInstanceOfType(arg))
                        return m;
                    if (ps.Length == 1 && arg == null && !ps[0].ParameterType.IsValueType)
                        return m;
                    if (ps.Length == 0)
                        noArg = m;
                }
                if (noArg != null)
                    return noArg;
            }
            return null;
        }

        // The parameterless method `name` (cached), used for the lifecycle messages.
        internal static MethodInfo FindNoArg(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!cache.TryGetValue(type, out byName))
                cache[type] = byName = new Dictionary<string, MethodInfo>();
            MethodInfo m;
            if (!byName.TryGetValue(name, out m))
            {
                for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                    m = t.GetMethod(name, Flags, null, Type.EmptyTypes, null);
                byName[name] = m;
            }
            return m;
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        // Calls a parameterless message; an exception is logged, as Unity does. True when found.
        internal static bool Call(object target, string name)
        {
            MethodInfo m = FindNoArg(target.GetType(), name);
            if (m == null)
                return false;
            try
            {
                object result = Invoke(m, target, null);
                MonoBehaviour mb = target as MonoBehaviour;
                if (result is System.Collections.IEnumerator && mb != null)
                    mb.StartCoroutine((System.Collections.IEnumerator)result);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return true;
        }

        // SendMessage to every script on an active GameObject. True when one received it.
        internal static bool Send(GameObject go, string name, object value)
        {
            if (!go.activeInHierarchy)
                return false;
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed)
                    received |= Send1(mb, name, value);
            }
            return received;
        }

        // Sends a message to one script; an exception is logged. True when it has the method.
        internal static bool Send1(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, value);
            if (m == null)
                return false;
            try
            {
                object result = Invoke(m, mb, m.GetParameters().Length == 0 ? null : new[] { value });
                if (result is System.Collections.IEnumerator)
                    mb.StartCoroutine((System.Collections.IEnumerator)result);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return true;
        }
    }

    // The script lifecycle: Awake and OnEnable when active, OnDisable, OnDestroy.
    internal static class Lifecycle
    {
        static int deferDepth;
        static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();

        // While deferred (a scene build or a clone), new scripts wait for Awake until EndDefer.
        internal static void BeginDefer()
        {
            deferDepth++;
        }

        internal static void EndDefer()
        {
            if (--deferDepth > 0)
                return;
            List<MonoBehaviour> list = new List<MonoBehaviour>(deferred);
            deferred.Clear();
            foreach (MonoBehaviour mb in list)
                Activate(mb);
        }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || c.gameObject.isTemplate)
                return;
            SceneRegistry.behaviours.Add(mb);
            if (deferDepth > 0)
                deferred.Add(mb);
            else
                Activate(mb);
        }

        // Awake once, then OnEnable, if the script's GameObject is active.
        internal static void Activate(MonoBehaviour mb)
        {
            if (mb == null || mb.destroyed || !mb.gameObject.activeInHierarchy)
                return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Call(mb, "Awake");
            }
            if (mb.enabled && !mb.enabledSent && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enabledSent = true;
                Messages.Call(mb, "OnEnable");
            }
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (mb == null || !mb.enabledSent)
                return;
            mb.enabledSent = false;
            Messages.Call(mb, "OnDisable");
        }

        internal static void SendDestroy(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.awoken)
                    Messages.Call(mb, "OnDestroy");
                mb.StopAllCoroutines();
                mb.invokes.Clear();
                SceneRegistry.behaviours.Remove(mb);
            }
            c.destroyed = true;
            c.OnDestroyedInternal();
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.gameObject == null || mb.gameObject.isTemplate || deferred.Contains(mb))
                return;
            if (b.enabled)
                Activate(mb);
            else
                Disable(mb);
        }

        // After a change of activeSelf or parent: Awake/OnEnable or OnDisable down the tree.
        internal static void ActiveChanged(GameObject go, bool before)
        {
            if (go.isTemplate || go.activeInHierarchy == before)
                return;
            List<GameObject> tree = new List<GameObject>();
            SceneRegistry.Collect(go, tree);
            bool now = go.activeInHierarchy;
            foreach (GameObject g in tree)
            {
                if (g.activeInHierarchy != now)
                    continue;
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || deferred.Contains(mb))
                        continue;
                    if (now)
                        Activate(mb);
                    else
                    {
                        Disable(mb);
                        mb.StopAllCoroutines();
                    }
                }
            }
        }

        internal static void Reset()
        {
            deferDepth = 0;
            deferred.Clear();
        }
    }
}
