// Stand-in for UnityEngine.Application, Debug, QualitySettings, AsyncOperation, LayerMask and UnityException
// (Unity engine): data folder, URL opening and quitting, logging to standard output.
using System;
using System.IO;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public class Application
    {
        private static string dataPath;

        // The folder for saves and PlayerPrefs: set by the player, else $GAME_DATA_DIR, else ./data.
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    dataPath = Path.GetFullPath(string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "data") : env);
                }
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value == null ? null : Path.GetFullPath(value); }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

        // Ends the player loop (Engine.QuitRequested).
        public static void Quit() { Engine.RequestQuit(); }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message) { Console.WriteLine(message ?? "Null"); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }

    public static class QualitySettings
    {
        private static int level = 1;
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = index; }
    }

    // Scene loads in the stand-in finish at once.
    public class AsyncOperation : YieldInstruction
    {
        internal AsyncOperation() { }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public bool allowSceneActivation { get; set; } = true;
    }

    public struct LayerMask
    {
        // The engine's built-in layers and the ones the game names.
        private static readonly string[] names =
        {
            "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
            "Body Pool", "Body Selection", "Vectrosity"
        };

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(names, layerName);
        }
    }
}
