/*
 * Saves an object to a file as XML and reads it back as T. Each call builds its own XmlSerializer
 * over a stream that is closed when the call returns.
 */
using System.Linq;

namespace Drabevex.KnowledgeTesting.Utils
{
    using System.IO;
    using System.Xml.Serialization;

    // Implements writing and reading data to and from a file using XML serialization.
    public static class XmlHelper<T> where T : class
    {
        public static void SaveToFile(T data, string filePath, bool append = false)
        {
            using (StreamWriter file = new StreamWriter(filePath, append))
            {
                // The serializer is built from the runtime type of data rather than T, so a
                // derived object's own members are written. Because of that GetType call, data
                // must not be null.
                XmlSerializer serializer = new XmlSerializer(data.GetType());

                serializer.Serialize(file, data);
            }
        }
        public static T LoadFromFile(string filePath)
        {
            using (StreamReader file = new StreamReader(filePath))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));

                // The as cast gives null instead of throwing when the deserialized object is not a
                // T.
                return serializer.Deserialize(file) as T;
            }
        }
    }
}
