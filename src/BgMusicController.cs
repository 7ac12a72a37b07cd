/*
 * On every scene load, plays one of two random tracks for the Game and Hall scenes and stops the
 * music in any other scene.
 */
using MiniFramework;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BgMusicController : MonoSingleton<BgMusicController>
{
    void Start()
    {
        SceneManager.sceneLoaded += SceneManager_sceneLoaded;
    }

    void SceneManager_sceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "Game")
        {
            // Integer Random.Range excludes its max, so index is 1 or 2.
            int index = Random.Range(1, 3);
            MonoSingleton<AudioManager>.Instance.PlayMusic($"Assets/Audios/音乐wav/战斗内音乐{index}.wav");
        }
        else if (scene.name == "Hall")
        {
            int index = Random.Range(1, 3);
            MonoSingleton<AudioManager>.Instance.PlayMusic($"Assets/Audios/音乐wav/合成界面音乐{index}.wav");
        }
        else
        {
            MonoSingleton<AudioManager>.Instance.StopMusic();
        }
    }
}
