// Stand-in for UnityEngine.GameObject: name, tag, layer, active state with OnEnable/OnDisable
// propagation, its components, Find*, SendMessage/BroadcastMessage and the Unity 4 shortcuts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroyOnLoad;
        internal bool isTemplate;   // a loaded prefab: kept out of the scene
        bool activeSelfValue = true;
        Transform transformValue;

        /// <summary>
        /// A plain field: any string is accepted, while Unity throws when assigning a tag that is
        /// not defined.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is stored; Unity rejects layers outside 0 to 31 with an error.
        /// </summary>
        public int layer;
        public bool isStatic;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components)
                AddComponent(t);
        }

        internal GameObject(string name, bool template)
        {
            this.name = name;
            isTemplate = template;
            transformValue = new Transform();
            transformValue.AttachTo(this);
            components.Add(transformValue);
            if (!template)
                SceneRegistry.AddGameObject(this);
        }

        public Transform transform
        {
            get { return transformValue; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get { return !isTemplate && !destroyed && ActiveInTree; }
        }

        // Active by its own and its parents' flags (also inside a loaded prefab).
        internal bool ActiveInTree
        {
            get
            {
                Transform p = transformValue.parent;
                return activeSelfValue && (p == null || p.gameObject.ActiveInTree);
            }
        }

        // Unity 4: reading tells activeInHierarchy, writing sets the whole tree (we set this object).
        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        internal void SetActiveSilently(bool value)
        {
            activeSelfValue = value;
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value)
                return;
            bool before = activeInHierarchy;
            activeSelfValue = value;
            Lifecycle.ActiveChanged(this, before);
        }

        public Rigidbody rigidbody
        {
            get { return GetComponent<Rigidbody>(); }
        }

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public Camera camera
        {
            get { return GetComponent<Camera>(); }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        // --- components ---

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = AddComponentSilently(type);
            if (!isTemplate)
                c.OnAddedToGameObject();
            foreach (object a in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                RequireComponent r = (RequireComponent)a;
                foreach (Type req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (req != null && GetComponent(req) == null && !req.IsAbstract)
                        AddComponent(req);
            }
            Lifecycle.ComponentAdded(c);
            return c;
        }

        // Adds a component with its serialized fields filled, but no hook, requirement or message.
        internal Component AddComponentSilently(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.AttachTo(this);
            components.Add(c);
            Serialization.FillNullSerializedFields(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T && !c.destroyed)
                    return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                if (!c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type))
                    return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (c is T && !c.destroyed)
                    list.Add((T)(object)c);
            return list.ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    list.Add(c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public Component GetComponentInChildren(Type type)
        {
            foreach (Component c in ComponentsInChildren(type, false))
                return c;
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            foreach (Component c in ComponentsInChildren(typeof(T), includeInactive))
                list.Add((T)(object)c);
            return list.ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return ComponentsInChildren(type, includeInactive).ToArray();
        }

        internal List<Component> ComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            CollectInChildren(this, type, includeInactive, list);
            return list;
        }

        static void CollectInChildren(GameObject go, Type type, bool includeInactive, List<Component> list)
        {
            if (go.destroyed || (!includeInactive && !go.ActiveInTree))
                return;
            foreach (Component c in go.components)
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    list.Add(c);
            foreach (Transform child in go.transform.ChildList())
                CollectInChildren(child.gameObject, type, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            // Walks every parent whatever its active state; Unity's GetComponentInParent returns
            // components only from active GameObjects.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                    return c;
            }
            return default(T);
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                Component c = t.gameObject.GetComponent(type);
                if (c != null)
                    return c;
            }
            return null;
        }

        // --- messages ---

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = Messages.Send(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName)
        {
            SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessageUpwards(string methodName, object value)
        {
            SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessageUpwards(string methodName, SendMessageOptions options)
        {
            SendMessageUpwards(methodName, null, options);
        }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            for (Transform t = transform; t != null; t = t.parent)
                received |= Messages.Send(t.gameObject, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName)
        {
            BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            BroadcastMessage(methodName, null, options);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool received = Broadcast(this, methodName, parameter);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        static bool Broadcast(GameObject go, string methodName, object parameter)
        {
            if (!go.activeInHierarchy)
                return false;
            bool received = Messages.Send(go, methodName, parameter);
            foreach (Transform child in go.transform.ChildList())
                received |= Broadcast(child.gameObject, methodName, parameter);
            return received;
        }

        // --- find ---

        public static GameObject Find(string name)
        {
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject go in SceneRegistry.GameObjects())
                    if (go.name == name && go.activeInHierarchy)
                        return go;
                return null;
            }
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in SceneRegistry.GameObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1])
                    continue;
                Transform t = go.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = t != null && t.name == parts[i];
                }
                if (match && (!rooted || t.parent == null))
                    return go;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        /// <summary>
        /// An undefined tag simply finds nothing and gives null here (an empty array from
        /// FindGameObjectsWithTag), while Unity throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in SceneRegistry.GameObjects())
                if (go.tag == tag && go.activeInHierarchy)
                    return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in SceneRegistry.GameObjects())
                if (go.tag == tag && go.activeInHierarchy)
                    list.Add(go);
            return list.ToArray();
        }
    }
}
