using System.IO;
using Newtonsoft.Json;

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
                TypeNameHandling = TypeNameHandling.None
            };

            using (StreamReader file = new StreamReader(filePath))
            {
                return JsonConvert.DeserializeObject<T>(file.ReadToEnd(), settings);
            }
        }
    }
}
