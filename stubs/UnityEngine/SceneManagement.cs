// Stand-in for Unity's UnityEngine.SceneManagement, UnityEngine.Scripting and UnityEngine.Networking (no Unity here):
// scenes are the host's builders (Engine.AddScene); a load happens at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.RequestScene(Engine.SceneIndex(sceneName), sceneName); }
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex, "#" + sceneBuildIndex); }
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
