// Stand-in for Unity's scene management and social API. Scenes are the ones Engine.Start is given,
// in build order; there is no sign-in service, so signing in and reporting call back false.
using System;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static void Loaded() => sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);

        public static Scene GetActiveScene() => new Scene { name = Engine.scenes[Engine.active].name, buildIndex = Engine.active };

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.pending = sceneBuildIndex;

        public static void LoadScene(string sceneName)
        {
            int index = Engine.scenes.FindIndex(s => s.name == sceneName);
            if (index < 0) Debug.Log("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            else LoadScene(index);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback) => callback(false);
        }

        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback) => callback(false);

        public static void ShowLeaderboardUI() => Debug.Log("Leaderboard: not signed in");
    }
}
