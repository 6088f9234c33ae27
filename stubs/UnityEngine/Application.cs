// Stand-ins for UnityEngine.Application and Resources (see README.md).
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        private static readonly Lazy<string> DataPath = new Lazy<string>(() =>
            Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "game-data-" + Guid.NewGuid().ToString("N"))).FullName);

        /// <summary>
        /// A new empty folder for each process, so every run starts with no saves.
        /// </summary>
        public static string persistentDataPath
        {
            get { return DataPath.Value; }
        }
    }

    public static class Resources
    {
        /// <summary>
        /// The stand-in holds no asset files: a prefab is a game object carrying the script of the
        /// same name, found among the loaded assemblies.
        /// </summary>
        public static Object Load(string path)
        {
            Type type = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.Name == path && typeof(Component).IsAssignableFrom(t));
            if (type == null)
            {
                return null;
            }
            var prefab = new GameObject(path);
            prefab.AddComponent(type);
            GameObject.All.Remove(prefab);
            return prefab;
        }
    }
}
