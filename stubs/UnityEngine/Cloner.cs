// Stand-in for what Unity's Instantiate does: a deep clone of a GameObject tree with all its
// components. Every field Unity serializes of each script (every field of the stand-in's own
// components) is copied (lists, arrays, dictionaries and the game's [Serializable] classes deep);
// references to objects inside the cloned tree are remapped to their clones, references outside stay.
// Delegates and objects Unity would not serialize are not taken over (the clone keeps what its
// constructor gave). The clones wake (Awake/OnEnable) like new objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        class RefComparer : IEqualityComparer<object>
        {
            public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(object o) { return RuntimeHelpers.GetHashCode(o); }
        }

        static readonly MethodInfo memberwiseClone =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject;
            if (go == null && original is Component)
                go = ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(new RefComparer());
            if (go == null)
                return CloneAsset(original, map);

            GameObject root;
            Lifecycle.BeginDefer();
            try
            {
                List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
                root = CloneObjects(go, null, map, pairs);
                root.name = go.name + "(Clone)";
                Transform t = root.transform;
                t.localPosition = position.HasValue ? position.Value : go.transform.position;
                t.localRotation = rotation.HasValue ? rotation.Value : go.transform.rotation;
                t.localScale = go.transform.localScale;
                foreach (KeyValuePair<Component, Component> p in pairs)
                    CopyFields(p.Key, p.Value, map);
                foreach (KeyValuePair<Component, Component> p in pairs)
                {
                    p.Value.OnAddedToGameObject();
                    Lifecycle.ComponentAdded(p.Value);
                }
            }
            finally
            {
                Lifecycle.EndDefer();
            }
            return original is GameObject ? root : (Object)map[original];
        }

        // Creates the GameObjects and empty components of the tree, filling the map original -> clone.
        static GameObject CloneObjects(GameObject src, Transform parent, Dictionary<object, object> map,
            List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject dst = new GameObject(src.name);
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.isStatic = src.isStatic;
            dst.SetActiveSilently(src.activeSelf);
            map[src] = dst;
            map[src.transform] = dst.transform;
            if (parent != null)
            {
                dst.transform.SetParent(parent, false);
                dst.transform.localPosition = src.transform.localPosition;
                dst.transform.localRotation = src.transform.localRotation;
                dst.transform.localScale = src.transform.localScale;
            }
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.AttachTo(dst);
                dst.components.Add(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in src.transform.ChildList())
                if (!child.gameObject.destroyed)
                    CloneObjects(child.gameObject, dst.transform, map, pairs);
            return dst;
        }

        // A non-GameObject asset (ScriptableObject, material, ...): a copy of its fields.
        static Object CloneAsset(Object original, Dictionary<object, object> map)
        {
            Object copy;
            try
            {
                copy = (Object)Activator.CreateInstance(original.GetType(), true);
            }
            catch (MissingMethodException)
            {
                // A type with no parameterless constructor comes back as a shallow copy that keeps
                // the original's name, whereas Unity's Instantiate adds "(Clone)" to every clone's
                // name.
                return (Object)memberwiseClone.Invoke(original, null);
            }
            CopyFields(original, copy, map);
            copy.name = original.name + "(Clone)";
            ScriptableObject so = copy as ScriptableObject;
            if (so != null)
            {
                ScriptableObject.live.Add(so);
                Messages.Call(so, "Awake");
                Messages.Call(so, "OnEnable");
            }
            return copy;
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Serialization.Fields(src.GetType()))
            {
                // A script's field Unity does not serialize keeps what the clone's constructor gave it.
                if (f.DeclaringType.Assembly != typeof(Object).Assembly && !Serialization.IsSerialized(f))
                    continue;
                object value = f.GetValue(src);
                object copy;
                if (TryCopy(value, map, out copy))
                    f.SetValue(dst, copy);
            }
        }

        // The copy of a value; false for values the clone does not take over (delegates, system objects
        // other than collections), which keep what the clone's constructor gave them.
        static bool TryCopy(object value, Dictionary<object, object> map, out object copy)
        {
            copy = value;
            // A null stays null here, while Unity's serializer gives a null array, list or
            // [Serializable]-class field a new empty instance in the clone.
            if (value == null || value is string || value.GetType().IsValueType)
                return true;
            Object uo = value as Object;
            if (!ReferenceEquals(uo, null))
            {
                object mapped;
                if (map.TryGetValue(uo, out mapped))
                    copy = mapped;
                return true;
            }
            if (map.TryGetValue(value, out copy))
                return true;
            Type t = value.GetType();
            if (t.IsArray && (t.GetElementType().IsValueType || t.GetElementType() == typeof(string)))
            {
                copy = ((Array)value).Clone();
                map[value] = copy;
                return true;
            }
            if (t.IsArray)
            {
                Array src = (Array)value;
                Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
                map[value] = dst;
                for (int i = 0; i < src.Length; i++)
                {
                    object item;
                    TryCopy(src.GetValue(i), map, out item);
                    dst.SetValue(item, i);
                }
                copy = dst;
                return true;
            }
            if (value is IList && t.IsGenericType)
            {
                IList dst = (IList)Activator.CreateInstance(t);
                map[value] = dst;
                foreach (object item in (IList)value)
                {
                    object c;
                    TryCopy(item, map, out c);
                    dst.Add(c);
                }
                copy = dst;
                return true;
            }
            // Unity does not serialize dictionaries, so a Unity clone keeps what its constructor
            // made, but here they are copied with their keys and values remapped.
            if (value is IDictionary && t.IsGenericType)
            {
                IDictionary dst = (IDictionary)Activator.CreateInstance(t);
                map[value] = dst;
                foreach (DictionaryEntry e in (IDictionary)value)
                {
                    object k, v;
                    TryCopy(e.Key, map, out k);
                    TryCopy(e.Value, map, out v);
                    dst[k] = v;
                }
                copy = dst;
                return true;
            }
            if (value is Delegate || Serialization.IsSystemType(t) || !Serialization.IsMarkedSerializable(t))
            {
                copy = null;
                return false;
            }
            // The copy takes the value's runtime type, and the map keeps a shared or cyclic object
            // as a single copy; Unity serializes such classes by the field's declared type and
            // inline per field, so its clones split shared instances.
            object obj = Serialization.NewInstance(t);
            map[value] = obj;
            CopyFields(value, obj, map);
            copy = obj;
            return true;
        }
    }
}
