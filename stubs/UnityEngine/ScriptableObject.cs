// Stand-in for UnityEngine.ScriptableObject (a data asset; CreateInstance sends Awake/OnEnable),
// TextAsset (a loaded .txt resource) and AsyncOperation (the progress of an asynchronous level load).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        internal static readonly List<ScriptableObject> live = new List<ScriptableObject>();

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Serialization.FillNullSerializedFields(so);
            live.Add(so);
            Messages.Call(so, "Awake");
            Messages.Call(so, "OnEnable");
            return so;
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(string className)
        {
            // An unknown name makes this throw, where Unity logs a warning and returns null.
            return CreateInstance(Serialization.FindType(className));
        }
    }

    public class TextAsset : Object
    {
        string content;

        public TextAsset()
        {
        }

        internal TextAsset(string name, string text)
        {
            this.name = name;
            content = text;
        }

        public string text
        {
            get { return content; }
        }

        public byte[] bytes
        {
            get { return System.Text.Encoding.UTF8.GetBytes(content ?? ""); }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;

        public bool isDone
        {
            get { return done; }
        }

        public float progress
        {
            // Only 0 or 1 here; Unity also reports values in between while a load runs.
            get { return done ? 1f : 0f; }
        }

        public bool allowSceneActivation = true;
        public int priority;
    }
}
