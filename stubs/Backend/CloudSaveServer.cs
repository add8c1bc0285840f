// Server stand-in for the studio's cloud-save server: JSON documents by save path, kept in a folder under persistentDataPath.
using System.IO;
using UnityEngine;

namespace Backend
{
    public static class CloudSaveServer
    {
        private static string Folder => Path.Combine(Application.persistentDataPath, "CloudSaveServer");

        public static void Upload(string path, string json)
        {
            var file = FileOf(path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, json);
        }

        /// <summary>The document saved under the path, or null.</summary>
        public static string Download(string path)
        {
            var file = FileOf(path);
            return File.Exists(file) ? File.ReadAllText(file) : null;
        }

        /// <summary>Deletes every document whose path starts with the folder path.</summary>
        public static void DeleteFolder(string folderPath)
        {
            var folder = Path.Combine(Folder, folderPath);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        private static string FileOf(string path) => Path.Combine(Folder, path + ".json");
    }
}
