/*
 * Makes the object a trigger tagged Target; Anima then plays a scale shake, a sound and a
 * 1.5-second effect at EffectPos.
 */
using DG.Tweening;
using MiniFramework;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class AnimHouse : MonoBehaviour
{
    public bool isOK;
    public Vector3 EffectPos;
    void Start()
    {
        GetComponent<BoxCollider>().isTrigger = true;
        gameObject.tag = "Target";
        isOK = true;
    }
    public void  Anima()
    {
        // isOK rejects calls made during the 0.5-second shake, so the sound and effect cannot pile
        // up.
        if (isOK)
        {
            isOK = false;
            transform.DOShakeScale(0.5f, 0.8f, 10, 90)
  .OnComplete(() => { isOK = true; }); //完成容量动画后允许下次进入

            MonoSingleton<AudioManager>.Instance.PlaySound("Assets/Audios/EnterBuilding.wav");

            GameObject loadObj = MonoSingleton<ResManager>.Instance.Load<GameObject>("Assets/Effects/prefab/GameEndEffect.prefab");
            var effectObj = Instantiate(loadObj, EffectPos, Quaternion.Euler(-90, 0, 0));
            Destroy(effectObj, 1.5f);
        }
    }
}
