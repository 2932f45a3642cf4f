// Stand-in for Unity's UnityEngine.SceneManagement: scene loading by build index or name through the stand-in's loop.
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string m_Name;
        internal int m_BuildIndex;

        public string name => m_Name;
        public int buildIndex => m_BuildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { m_Name = Runtime.s_LoadedLevelName, m_BuildIndex = Runtime.s_LoadedLevel };
        public static void LoadScene(int sceneBuildIndex) => Runtime.RequestLoad(sceneBuildIndex, null);
        /// <summary>
        /// Only an exact name in Engine.SceneNames matches here. Unity also accepts a scene's path.
        /// </summary>
        public static void LoadScene(string sceneName) => Runtime.RequestLoad(-1, sceneName);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Runtime.RequestLoad(sceneBuildIndex, null);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Runtime.RequestLoad(-1, sceneName);
    }
}
