// Stand-in for UnityEngine.SceneManagement (Unity engine): there is one scene; a load request is logged and
// recorded (LoadRequests, stand-in only) and finishes at once.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal Scene(int buildIndex) { this.buildIndex = buildIndex; }
        public int buildIndex { get; private set; }
    }

    public static class SceneManager
    {
        private static readonly List<int> requests = new List<int>();
        private static int active;

        // Stand-in only: the build indices asked for by LoadSceneAsync, in order (cleared by Engine.Reset).
        public static IReadOnlyList<int> LoadRequests { get { return requests; } }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            requests.Add(sceneBuildIndex);
            Debug.Log("LoadSceneAsync: scene " + sceneBuildIndex + " (" + mode + ")");
            return new AsyncOperation();
        }

        public static Scene GetSceneByBuildIndex(int buildIndex) { return new Scene(buildIndex); }

        public static bool SetActiveScene(Scene scene) { active = scene.buildIndex; return true; }

        internal static void Reset() { requests.Clear(); active = 0; }
    }
}
