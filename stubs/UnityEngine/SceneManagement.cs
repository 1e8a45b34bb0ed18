// Stand-in for the Unity engine: scene loads. A load happens at the end of the frame: the scene's
// objects are destroyed, then sceneLoaded is raised for the host to build the new scene's objects.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static Scene active;
        private static string pending;

        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName)
        {
            Console.WriteLine("[Scene] Load " + sceneName);
            pending = sceneName;
        }

        internal static void LoadPendingScene()
        {
            if (pending != null)
            {
                active = new Scene { name = pending };
                pending = null;

                foreach (var gameObject in Object.FindObjectsOfType<GameObject>().Where(g => g.parent == null && !g.persistent))
                    Object.Destroy(gameObject);

                sceneLoaded?.Invoke(active);
            }
        }
    }
}
