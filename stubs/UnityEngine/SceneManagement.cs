// Stand-in for the Unity engine's scene management: a scene's contents are built by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public record struct Scene(string name, int buildIndex);

    public static class SceneManager
    {
        // Host: the scenes in build order, each with the code that builds its contents
        public static List<(string name, Action build)> scenes = new List<(string name, Action build)>();
        static Scene active;
        static Scene? loading;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(int sceneBuildIndex)
        {
            loading = new Scene(scenes[sceneBuildIndex].name, sceneBuildIndex);
        }

        public static void LoadScene(string sceneName)
        {
            loading = new Scene(sceneName, scenes.FindIndex(s => s.name == sceneName));
        }

        // The load is done at the start of the next frame
        internal static void Load()
        {
            if (loading == null)
            {
                return;
            }
            active = loading.Value;
            loading = null;
            Engine.Clear();
            Time.levelLoadTime = Time.time;
            if (active.buildIndex >= 0)
            {
                scenes[active.buildIndex].build();
            }
        }
    }
}
