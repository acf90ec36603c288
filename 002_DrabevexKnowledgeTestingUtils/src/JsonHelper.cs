/*
 * Writes an object to a file as indented JSON and reads it back as T. Type names are written only
 * where an object's runtime type differs from its declared type, so derived objects survive the
 * round trip. On loading, every type name in the file is passed through the nested binder.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Drabevex.KnowledgeTesting.Utils
{
    public static class JsonHelper<T> where T : class
    {
        public static void SaveToFile(T data, string filePath, bool append = false)
        {
            var settings = new JsonSerializerSettings()
            {
                TypeNameHandling = TypeNameHandling.Auto
            };

            // The writer is disposed when the block ends, which flushes the text to the file. With
            // append false, an existing file is overwritten.
            using (StreamWriter file = new StreamWriter(filePath, append))
            {
                string json = JsonConvert.SerializeObject(data, Formatting.Indented, settings);
                file.Write(json);
            }
        }
        public static T LoadFromFile(string filePath)
        {
            var settings = new JsonSerializerSettings()
            {
                TypeNameHandling = TypeNameHandling.Auto,
                SerializationBinder = new OwnTypesBinder()
            };

            using (StreamReader file = new StreamReader(filePath))
            {
                return JsonConvert.DeserializeObject<T>(file.ReadToEnd(), settings);
            }
        }

        // Follows only the type names of T's own assembly, so a file can't make another program's type.
        private class OwnTypesBinder : DefaultSerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                var type = base.BindToType(assemblyName, typeName);
                // A type from any other assembly maps to null, so the deserializer refuses that
                // type name rather than creating an instance of it.
                return type.Assembly == typeof(T).Assembly ? type : null;
            }
        }
    }
}
