using System.IO;
using Mokus.UnitySerialization;
using UnityEngine;

namespace Externals.Mokus.UnityUtils.Extensions
{
    // Settings of type T kept in a JSON file of their own in the application's data folder. Instance is
    // read from the file when first asked for (or made new when there is none); Save writes it back.
    public abstract class ConfigFile<T> where T : ConfigFile<T>, new()
    {
        private static T _instance;

        public static T Instance
        {
            get { return _instance ?? (_instance = Load()); }
        }

        public static bool FileExists
        {
            get { return File.Exists(FilePath); }
        }

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, typeof(T).Name + ".json"); }
        }

        public static void SetInstance(T instance)
        {
            _instance = instance;
        }

        public static void Save()
        {
            JsonUtil.Serialize(Instance, FilePath);
        }

        public static void Delete()
        {
            File.Delete(FilePath);
        }

        // Reads the instance again from the file.
        public static void Recreate()
        {
            _instance = Load();
        }

        private static T Load()
        {
            return FileExists ? JsonUtil.DeserializeFile<T>(FilePath) : new T();
        }
    }
}
