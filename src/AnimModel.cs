/*
 * Spins the object endlessly about its local Y axis at a steady linear rate.
 */
using DG.Tweening;
using UnityEngine;

public class AnimModel : MonoBehaviour
{
    void Start()
    {
        transform.DOLocalRotate(new Vector3(0, 30, 0), 1f).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
    }
}
