/*
 * Endlessly pulses the scale to 1.1 and back, one second each way.
 */
using DG.Tweening;
using UnityEngine;

public class AnimButton : MonoBehaviour
{
    void Start()
    {
        transform.DOScale(1.1f, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }
}
