// Stand-in for the Unity engine's scene loading: a load destroys every object, then raises sceneLoaded.
using System;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name;
}

public enum LoadSceneMode { Single }

public static class SceneManager
{
    public static event Action<Scene, LoadSceneMode> sceneLoaded;

    public static void LoadScene(string sceneName)
    {
        foreach (GameObject obj in GameObject.all.ToArray()) obj.DestroyNow();
        sceneLoaded?.Invoke(new Scene { name = sceneName }, LoadSceneMode.Single);
    }
}
