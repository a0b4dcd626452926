// Stand-in for Unity's UnityEngine.SceneManagement, UnityEngine.Scripting and UnityEngine.Networking (no Unity here):
// scenes are the host's builders (Engine.AddScene); a load happens at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int index;
        public int buildIndex { get { return index; } }
        public string name { get { return Engine.SceneName(index); } }
        public GameObject[] GetRootGameObjects() { return Engine.Roots.ToArray(); }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.RequestScene(Engine.SceneIndex(sceneName), sceneName); }
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex, "#" + sceneBuildIndex); }
        public static Scene GetActiveScene() { return new Scene { index = Engine.currentScene }; }
    }
}

namespace UnityEngine.Scripting
{
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class PreserveAttribute : Attribute { }
}

// Only named by `using` in the game (AudioManager, DataManager); nothing is taken from it.
namespace UnityEngine.Networking
{
    internal static class NamespaceInUse { }
}
