// Stand-in internals for Unity's serialization rules: which fields a script keeps, Unity's habit of
// never leaving a serialized list, array or [Serializable] class field null, and type lookup by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050 // the [Serializable]/[NonSerialized] flags are what Unity reads

namespace UnityEngine
{
    internal static class Serialization
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        // The engine's own bases whose fields are state of the stand-in, not of the script.
        static bool IsEngineBase(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(MonoBehaviour)
                || t == typeof(ScriptableObject) || t == typeof(Transform);
        }

        // Every instance field of the type and its bases (below the engine's own bases).
        internal static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> list;
            if (fieldCache.TryGetValue(type, out list))
                return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null; t = t.BaseType)
                if (!IsEngineBase(t))
                    list.AddRange(t.GetFields(Flags));
            fieldCache[type] = list;
            return list;
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            return (f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
        }

        // A class of the game's own marked [Serializable] (not an engine object, not a system type).
        internal static bool IsPlainSerializable(Type t)
        {
            return t.IsClass && IsMarkedSerializable(t) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && t != typeof(string) && !t.IsArray && !IsSystemType(t);
        }

        internal static bool IsMarkedSerializable(Type t)
        {
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        internal static bool IsSystemType(Type t)
        {
            return t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System."));
        }

        internal static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        internal static object NewInstance(Type t)
        {
            if (t.IsArray)
                return Array.CreateInstance(t.GetElementType(), 0);
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        // Fills null serialized fields of list, array and [Serializable] class types with empty instances.
        internal static void FillNullSerializedFields(object obj)
        {
            Fill(obj, 0);
        }

        static void Fill(object obj, int depth)
        {
            if (obj == null || depth > 7)
                return;
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (!IsSerialized(f))
                    continue;
                Type t = f.FieldType;
                bool fillable = t.IsArray || IsList(t) || (IsPlainSerializable(t) && !t.IsAbstract);
                if (!fillable)
                    continue;
                object value = f.GetValue(obj);
                if (value == null)
                {
                    value = NewInstance(t);
                    f.SetValue(obj, value);
                }
                if (IsPlainSerializable(t))
                    Fill(value, depth + 1);
            }
        }

        // A type by full or short name, from every loaded assembly.
        internal static Type FindType(string name)
        {
            Type found;
            if (typeCache.TryGetValue(name, out found))
                return found;
            found = Type.GetType(name);
            if (found == null)
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try
                    {
                        types = a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types;
                    }
                    foreach (Type t in types)
                        if (t != null && (t.FullName == name || (t.Name == name && found == null)))
                        {
                            found = t;
                            if (t.FullName == name)
                                break;
                        }
                    if (found != null && found.FullName == name)
                        break;
                }
            typeCache[name] = found;
            return found;
        }

        // A field (any visibility, also inherited) by name.
        internal static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Flags);
                if (f != null)
                    return f;
            }
            return null;
        }

        // A writable property (any visibility, also inherited) by name.
        internal static PropertyInfo FindProperty(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                PropertyInfo p = t.GetProperty(name, Flags);
                if (p != null && p.GetIndexParameters().Length == 0 && p.CanWrite)
                    return p;
            }
            return null;
        }
    }
}
