// Stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement): a scene is a name; loading
// one destroys every object not kept by DontDestroyOnLoad and raises sceneLoaded, where the host builds
// the new scene's objects.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        private static Scene _active;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return _active; }

        public static void LoadScene(string sceneName)
        {
            foreach (GameObject go in GameObject.All.Where(g => g.transform.parent == null && !g.keep).ToArray())
                go.DestroyTree();
            _active = new Scene { name = sceneName };
            if (sceneLoaded != null) sceneLoaded(_active, LoadSceneMode.Single);
        }
    }
}
