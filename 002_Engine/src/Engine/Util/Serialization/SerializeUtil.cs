/*
 * Writes and reads objects with CommandsSerializer, either as files named name.bytes under
 * Application.persistentDataPath or as in-memory byte arrays. Every call creates a new serializer
 * and nothing is cached. Callers should check FileExists before calling DeserializeFile.
 */
using System.IO;
using ProtoBuf;
using UnityEngine;

namespace Engine.Util.Serialization
{
    public static class SerializeUtil
    {
        public static bool SerializeToFile<T>(T data, string name)
        {
            var serializer = new CommandsSerializer();
            // File.Create overwrites an existing file. True is returned only when nothing throws,
            // and any exception reaches the caller.
            using (var f = File.Create(Application.persistentDataPath + "/" + name + ".bytes"))
            {
                // Serialize the object into the file
                serializer.Serialize(f, data);
            }
            return true;
        }

        public static bool FileExists(string name)
        {
            return File.Exists(Application.persistentDataPath + "/" + name + ".bytes");
        }

        public static T DeserializeFile<T>(string name)
        {
            var serializer = new CommandsSerializer();
            // FileMode.Open throws when the file is missing.
            using (var f = File.Open(Application.persistentDataPath + "/" + name + ".bytes", FileMode.Open))
            {
                return (T)serializer.Deserialize(f, null, typeof(T));
            }
        }

        public static byte[] Serialize(object obj)
        {
            var serializer = new CommandsSerializer();
            using (MemoryStream ms = new MemoryStream())
            {
                serializer.Serialize(ms, obj);
                return ms.ToArray();
            }
        }

        public static object DeSerialize(byte[] bytes, System.Type type, bool isArray=false)
        {
            var serializer = new CommandsSerializer();
            using (MemoryStream ms = new MemoryStream(bytes))
            {
                return serializer.Deserialize(ms, null, type);
            }
        }

    }
}
