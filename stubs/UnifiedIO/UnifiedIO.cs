// Stand-in for UnifiedIO (cross-platform file access): files and folders on paths relative to Application.persistentDataPath.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnifiedIO
{
    public static class File
    {
        public static bool Exists(string path) { return System.IO.File.Exists(Directory.FullPath(path)); }
        public static void Delete(string path) { System.IO.File.Delete(Directory.FullPath(path)); }
        public static string ReadText(string path) { return System.IO.File.ReadAllText(Directory.FullPath(path), Encoding.UTF8); }
        public static byte[] ReadBytes(string path) { return System.IO.File.ReadAllBytes(Directory.FullPath(path)); }
        public static void WriteText(string path, string text) { System.IO.File.WriteAllText(Directory.FullPath(path), text, new UTF8Encoding(false)); }
        public static void WriteBytes(string path, byte[] bytes) { System.IO.File.WriteAllBytes(Directory.FullPath(path), bytes); }
    }

    public static class Directory
    {
        internal static string FullPath(string path)
        {
            return System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, path);
        }

        public static bool Exists(string path) { return System.IO.Directory.Exists(FullPath(path)); }
        public static void Create(string path) { System.IO.Directory.CreateDirectory(FullPath(path)); }

        // Bare file names (no folder), sorted: the caller joins them to the folder it asked about.
        public static IEnumerable<string> EnumerateFiles(string path)
        {
            return System.IO.Directory.EnumerateFiles(FullPath(path)).Select(p => System.IO.Path.GetFileName(p)).OrderBy(n => n, System.StringComparer.Ordinal).ToList();
        }
    }
}
