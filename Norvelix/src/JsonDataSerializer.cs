/*
 * Saves any value JsonUtility can serialize as indented JSON text at a file path, and loads it
 * back from that path. Exists and Delete are plain file checks.
 */
using System.IO;
using UnityEngine;

namespace Norvelix
{
    public class JsonDataSerializer : IDataSerializer
    {
        public void Save<T>(T data, string path)
        {
            string jsonData = JsonUtility.ToJson(data, true);
            // CreateText replaces any file already at the path.
            var writer = File.CreateText(path);
            writer.Write(jsonData);
            writer.Close();
        }

        public T Load<T>(string path)
        {
            if (Exists(path))
            {
                return JsonUtility.FromJson<T>(File.ReadAllText(path));
            }

            // A missing file gives default(T), which is null for reference types, instead of an
            // exception.
            return default(T);
        }

        public bool Exists(string path)
        {
            return File.Exists(path);
        }

        public void Delete(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
    }
}
