// Stand-in for UnityEngine.Resources: Load(path) reads <EngineLoop.ResourcesFolder>/<path>.json as a
// prefab (or another asset), <path>.txt as a TextAsset. Loaded objects are cached per path; a prefab
// is a template kept out of the scene (no Awake, not found by Find*); Instantiate clones it in.
//
// Prefab file (a GameObject tree):
//   { "name": "Database", "tag": "Database", "layer": 0, "active": true, "id": "root",
//     "position": [0,0,0], "rotation": [0,90,0] (euler), "scale": [1,1,1],        (local, optional)
//     "components": [ { "type": "BallGame.Engine.Database.Database", "id": "db", "enabled": true,
//                       "fields": { "TotalGameTime": 120, "Items": [ { "ref": "items0" } ] } } ],
//     "children": [ <GameObject>, ... ] }
//   Every key but "name" is optional. "type" is a full or short type name from any loaded assembly.
//   "fields" are set by field name (any visibility, also inherited; else a writable property).
// Asset file (a non-GameObject asset such as an AudioClip or Material):
//   { "asset": "UnityEngine.AudioClip", "name": "Main Menu", "fields": { ... } }
// Field values are JSON converted to the field's type:
//   numbers, strings, booleans; enums by name or number; lists and arrays as JSON arrays;
//   structs (Vector3, Color, ...) as [x, y, z] in field order or as { "x": 1, ... };
//   [Serializable] classes as objects of their fields;
//   { "ref": "<id>" }      a GameObject or component of this file by its "id" (a GameObject id given
//                          for a component field means the component of the field's type on it);
//   { "prefab": "<path>" } another resource loaded with Resources.Load (its GameObject, or the
//                          component of the field's type on it).
// Serialized lists, arrays and [Serializable] class fields left out are filled with empty instances.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        public static Object Load(string path)
        {
            Object loaded;
            if (cache.TryGetValue(path, out loaded))
                return loaded;
            string folder = EngineLoop.ResourcesFolder;
            if (folder == null)
                return null;
            string file = Path.Combine(folder, path);
            if (File.Exists(file + ".json"))
            {
                cache[path] = null;  // a prefab that refers back to itself sees null, not a loop
                loaded = new PrefabReader(path).Read(JObject.Parse(File.ReadAllText(file + ".json")));
            }
            else
                foreach (string ext in new[] { ".txt", ".xml", ".csv", ".bytes" })
                    if (File.Exists(file + ext))
                    {
                        loaded = new TextAsset(Path.GetFileName(path), File.ReadAllText(file + ext));
                        break;
                    }
            cache[path] = loaded;
            return loaded;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return PrefabReader.AsType(Load(path), systemTypeInstance);
        }

        public static void UnloadUnusedAssets()
        {
        }

        internal static void ClearCache()
        {
            cache.Clear();
        }
    }

    // Reads one prefab or asset file.
    internal class PrefabReader
    {
        readonly string path;
        readonly Dictionary<string, Object> ids = new Dictionary<string, Object>();
        readonly List<KeyValuePair<Object, JObject>> pendingFields = new List<KeyValuePair<Object, JObject>>();

        internal PrefabReader(string path)
        {
            this.path = path;
        }

        internal Object Read(JObject json)
        {
            Object result;
            if (json["asset"] != null)
            {
                Type type = Serialization.FindType((string)json["asset"]);
                if (type == null)
                    throw new Exception("Resources/" + path + ": unknown asset type " + json["asset"]);
                result = (Object)Serialization.NewInstance(type);
                result.name = (string)json["name"] ?? Path.GetFileName(path);
                Serialization.FillNullSerializedFields(result);
                if (json["fields"] is JObject)
                    pendingFields.Add(new KeyValuePair<Object, JObject>(result, (JObject)json["fields"]));
            }
            else
                result = ReadGameObject(json, null);
            foreach (KeyValuePair<Object, JObject> p in pendingFields)
                SetFields(p.Key, p.Value);
            return result;
        }

        GameObject ReadGameObject(JObject json, Transform parent)
        {
            GameObject go = new GameObject((string)json["name"] ?? Path.GetFileName(path), true);
            if (json["tag"] != null)
                go.tag = (string)json["tag"];
            if (json["layer"] != null)
                go.layer = (int)json["layer"];
            if (json["active"] != null)
                go.SetActiveSilently((bool)json["active"]);
            if (json["id"] != null)
                ids[(string)json["id"]] = go;
            Transform t = go.transform;
            if (parent != null)
                t.SetParent(parent, false);
            if (json["position"] != null)
                t.localPosition = (Vector3)Convert(json["position"], typeof(Vector3));
            if (json["rotation"] != null)
                t.localRotation = Quaternion.Euler((Vector3)Convert(json["rotation"], typeof(Vector3)));
            if (json["scale"] != null)
                t.localScale = (Vector3)Convert(json["scale"], typeof(Vector3));
            JArray components = json["components"] as JArray;
            if (components != null)
                foreach (JObject cj in components)
                {
                    string typeName = (string)cj["type"];
                    Type type = Serialization.FindType(typeName);
                    if (type == null || !typeof(Component).IsAssignableFrom(type))
                        throw new Exception("Resources/" + path + ": unknown component type " + typeName);
                    Component c = type == typeof(Transform) ? t : go.AddComponentSilently(type);
                    if (cj["id"] != null)
                        ids[(string)cj["id"]] = c;
                    if (cj["enabled"] != null && c is Behaviour)
                        ((Behaviour)c).enabled = (bool)cj["enabled"];
                    if (cj["fields"] is JObject)
                        pendingFields.Add(new KeyValuePair<Object, JObject>(c, (JObject)cj["fields"]));
                }
            JArray children = json["children"] as JArray;
            if (children != null)
                foreach (JObject child in children)
                    ReadGameObject(child, t);
            return go;
        }

        void SetFields(object target, JObject fields)
        {
            Type type = target.GetType();
            foreach (JProperty p in fields.Properties())
            {
                FieldInfo f = Serialization.FindField(type, p.Name);
                if (f != null)
                {
                    f.SetValue(target, Convert(p.Value, f.FieldType));
                    continue;
                }
                PropertyInfo prop = Serialization.FindProperty(type, p.Name);
                if (prop == null)
                    throw new Exception("Resources/" + path + ": " + type.Name + " has no field " + p.Name);
                prop.SetValue(target, Convert(p.Value, prop.PropertyType), null);
            }
        }

        object Convert(JToken token, Type type)
        {
            if (token == null || token.Type == JTokenType.Null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            JObject obj = token as JObject;
            if (obj != null && obj["ref"] != null)
            {
                Object target;
                if (!ids.TryGetValue((string)obj["ref"], out target))
                    throw new Exception("Resources/" + path + ": no object with id " + obj["ref"]);
                return AsType(target, type);
            }
            if (obj != null && obj["prefab"] != null)
                return AsType(Resources.Load((string)obj["prefab"]), type);
            if (type == typeof(object))
                return token.ToObject<object>();
            if (type.IsEnum)
            {
                if (token.Type == JTokenType.String)
                    return Enum.Parse(type, (string)token, true);
                return Enum.ToObject(type, (long)token);
            }
            if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal))
                return token.ToObject(type);
            if (type.IsArray)
            {
                JArray items = (JArray)token;
                Array array = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++)
                    array.SetValue(Convert(items[i], type.GetElementType()), i);
                return array;
            }
            if (Serialization.IsList(type))
            {
                IList list = (IList)Activator.CreateInstance(type);
                Type element = type.GetGenericArguments()[0];
                foreach (JToken item in (JArray)token)
                    list.Add(Convert(item, element));
                return list;
            }
            if (token is JValue)
                return FromImplicit(((JValue)token).Value, type);
            if (type.IsValueType && token is JArray)
            {
                object boxed = Activator.CreateInstance(type);
                List<FieldInfo> fieldList = Serialization.Fields(type).FindAll(f => !f.IsStatic);
                JArray items = (JArray)token;
                for (int i = 0; i < items.Count && i < fieldList.Count; i++)
                    fieldList[i].SetValue(boxed, Convert(items[i], fieldList[i].FieldType));
                return boxed;
            }
            if (obj != null && !typeof(Object).IsAssignableFrom(type))
            {
                object value = Serialization.NewInstance(type);
                Serialization.FillNullSerializedFields(value);
                SetFields(value, obj);
                return value;
            }
            throw new Exception("Resources/" + path + ": cannot read " + token + " as " + type.Name);
        }

        // A number or string given for a type with an implicit conversion (LayerMask from int, ...).
        static object FromImplicit(object value, Type type)
        {
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
            {
                if (m.Name != "op_Implicit" || m.ReturnType != type)
                    continue;
                Type from = m.GetParameters()[0].ParameterType;
                if (from == typeof(string) ? value is string : (from.IsPrimitive && !(value is string)))
                    return m.Invoke(null, new[] { System.Convert.ChangeType(value, from) });
            }
            throw new Exception("cannot read " + value + " as " + type.Name);
        }

        // The object itself, or the component of the asked type on it.
        internal static Object AsType(Object obj, Type type)
        {
            if (obj == null || type == null || type.IsInstanceOfType(obj))
                return obj;
            GameObject go = obj as GameObject;
            if (go == null && obj is Component)
                go = ((Component)obj).gameObject;
            if (go != null && type == typeof(GameObject))
                return go;
            if (go != null && (typeof(Component).IsAssignableFrom(type) || type.IsInterface))
                return go.GetComponent(type);
            return null;
        }
    }
}
