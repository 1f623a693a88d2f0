// Stand-in for the engine's scene manager (not the real library), written from the scripts that
// call it. Scene contents come from the builders the host registers with Engine.RegisterScene.
namespace UnityEngine.SceneManagement {
    public struct Scene {
        public string name { get; internal set; }
    }

    public static class SceneManager {
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex);
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
