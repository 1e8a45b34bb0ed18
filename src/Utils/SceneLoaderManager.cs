using UnityEngine.SceneManagement;

namespace Utils
{
    /// <summary>
    /// Loads the game's scenes.
    /// </summary>
    public static class SceneLoaderManager
    {
        public static void LoadScene(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
        }
    }
}
