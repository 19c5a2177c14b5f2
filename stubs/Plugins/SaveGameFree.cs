// Stand-in for the "Save Game Free" asset's Saver (SaveGameFree namespace): saves and loads objects as JSON files
// under Application.persistentDataPath through an ISerializer that hands the JSON to LitJson.
using System;
using System.IO;
using LitJson;
using UnityEngine;

namespace SaveGameFree
{
    public static class Saver
    {
        public static event Action<object> OnSaved;
        public static event Action<object> OnLoaded;

        private static ISerializer serializer = new JSONSerializer();

        // Only FormatType.JSON is asked for by the game.
        public static void Initialize(FormatType formatType)
        {
            serializer = new JSONSerializer();
        }

        public static void Save<T>(T obj, string fileName)
        {
            serializer.Serialize(obj, GetFilePath(fileName));
            if (OnSaved != null) OnSaved(obj);
        }

        // A missing file gives a new T.
        public static T Load<T>(string fileName) where T : new()
        {
            string filePath = GetFilePath(fileName);
            T obj = File.Exists(filePath) ? serializer.Deserialize<T>(filePath) : new T();
            if (OnLoaded != null) OnLoaded(obj);
            return obj;
        }

        private static string GetFilePath(string fileName)
        {
            return Path.Combine(Application.persistentDataPath, fileName + ".json");
        }
    }

    public class JSONSerializer : ISerializer
    {
        public void Serialize(object obj, string filePath)
        {
            File.WriteAllText(filePath, JsonMapper.ToJson(obj));
        }

        public T Deserialize<T>(string filePath)
        {
            return JsonMapper.ToObject<T>(File.ReadAllText(filePath));
        }
    }
}
