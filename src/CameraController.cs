/*
 * Puts the camera at the current level's stored position on start and, on each MoveCamera event,
 * glides it to the passed position over 3 seconds.
 */
using DG.Tweening;
using MiniFramework;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    void Start()
    {
        Vector3 cameraPos = MonoSingleton<DataManager>.Instance.GetLevelInfo(MonoSingleton<DataManager>.Instance.playerData.curLevelId).cameraPos;
        transform.position = cameraPos;
        Singleton<EventManager>.Instance.Regist("MoveCamera", Move);
    }

    void Move(object[] param)
    {
        Vector3 cameraPos = (Vector3)param[0];
        transform.DOMove(cameraPos, 3).OnComplete
        (
            () =>
            {
                // Resetting the UI and level and restarting the music wait until the move
                // finishes.
                MonoSingleton<UIManager>.Instance.GetUI("UIGame").GetComponent<UIGame>().Reset();
                MonoSingleton<LevelController>.Instance.Reset();
                MonoSingleton<AudioManager>.Instance.PlayMusic();
            }
        );
    }
}
