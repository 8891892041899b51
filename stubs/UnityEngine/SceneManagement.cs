// Stand-in for the Unity engine: scenes, loaded on the next frame and built by the host in sceneLoaded.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static event Action<Scene> sceneLoaded;

        static string active = "";
        internal static string pending;
        static AsyncOperation operation;

        public static Scene GetActiveScene()
        {
            return new Scene { name = active };
        }

        public static void LoadScene(string sceneName)
        {
            LoadSceneAsync(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            pending = sceneName;
            operation = new AsyncOperation();
            return operation;
        }

        // Objects not kept by DontDestroyOnLoad go; the host builds the new scene.
        internal static void Load()
        {
            if (pending == null)
            {
                return;
            }
            foreach (GameObject g in Engine.objects.ToList())
            {
                if (g.transform.parent == null && !g.kept)
                {
                    Engine.Kill(g);
                }
            }
            active = pending;
            pending = null;
            sceneLoaded?.Invoke(GetActiveScene());
            operation.isDone = true;
        }
    }
}
