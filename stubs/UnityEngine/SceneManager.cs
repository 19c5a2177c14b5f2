// Stand-in for Unity's SceneManagement: scenes are the builders the host registered with EngineHost.RegisterScene.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string m_Name;
        public string name { get { return m_Name; } }
    }

    public static class SceneManager
    {
        internal static string s_ActiveScene = "";

        // Inside a frame the load happens at the end of that frame, as in Unity; outside a frame at once.
        public static void LoadScene(string sceneName) { Runtime.RequestScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene { m_Name = s_ActiveScene }; }
    }
}
