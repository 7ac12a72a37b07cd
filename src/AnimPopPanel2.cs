/*
 * On each enable the first child scales from zero to 1.1 then settles at 1; Close bulges to 1.1,
 * shrinks to 0, then deactivates the object.
 */
using DG.Tweening;
using UnityEngine;

public class AnimPopPanel2 : MonoBehaviour
{
    void OnEnable()
    {
        Transform bg = transform.GetChild(0);
        bg.localScale = Vector3.zero;
        bg.DOScale(1.1f, 0.3f).OnComplete(() =>
        {
            bg.DOScale(1, 0.3f);
        });
    }

    public void Close()
    {
        Transform bg = transform.GetChild(0);
        bg.DOScale(1.1f, 0.3f).OnComplete(() =>
        {
            bg.DOScale(0, 0.3f).OnComplete(() => { gameObject.SetActive(false); });
        });
    }
}
