/*
 * Brings the first child in on each enable by scaling from zero and sliding to local x 0; Close
 * reverses it and then deactivates the object.
 */
using DG.Tweening;
using UnityEngine;

public class AnimPopPanel : MonoBehaviour
{
    void OnEnable()
    {
        Transform bg = transform.GetChild(0);
        bg.localScale = Vector3.zero;
        bg.DOScale(1, 0.8f);
        bg.DOLocalMoveX(0, 0.5f).SetEase(Ease.InOutCubic);
    }

    public void Close()
    {
        Transform bg = transform.GetChild(0);
        bg.DOLocalMoveX(1000, 0.5f);
        bg.DOScale(0, 0.5f).SetEase(Ease.OutCubic).OnComplete(() => { gameObject.SetActive(false); });
    }
}
