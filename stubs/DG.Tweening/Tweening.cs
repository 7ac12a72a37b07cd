// Small working replacement for the DOTween tween library: each tween is a coroutine on a hidden object.
using System;
using System.Collections;
using UnityEngine;

namespace DG.Tweening;

public enum Ease { OutQuad, Linear, InOutCubic, OutCubic }

public enum LoopType { Yoyo, Incremental }

public class Tween(Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end, float duration, float shake)
{
    Ease ease;
    int loops = 1;
    LoopType loopType;
    float delay;
    Action onComplete;

    public Tween SetEase(Ease ease) { this.ease = ease; return this; }
    public Tween SetLoops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }
    public Tween SetDelay(float delay) { this.delay = delay; return this; }
    public Tween OnComplete(Action action) { onComplete = action; return this; }

    // Starts next frame, after the chain calls; takes its start value after the delay.
    internal IEnumerator Run()
    {
        float t = -delay;
        do yield return null;
        while ((t += Time.deltaTime) < 0);
        Vector3 from = get(), change = end(from) - from;
        for (; loops < 0 || t < duration * loops - 0.0001f; t += Time.deltaTime)
        {
            set(At(from, change, t / duration));
            yield return null;
        }
        set(At(from, change, loops));
        onComplete?.Invoke();
    }

    // The value after this many loops; a shake dies down over its one loop.
    Vector3 At(Vector3 from, Vector3 change, float done)
    {
        int loop = (int)done;
        float p = done - loop;
        p = ease switch
        {
            Ease.Linear => p,
            Ease.InOutCubic => p < 0.5f ? 4 * p * p * p : 1 - MathF.Pow(2 - 2 * p, 3) / 2,
            Ease.OutCubic => 1 - MathF.Pow(1 - p, 3),
            _ => 1 - (1 - p) * (1 - p),
        };
        if (shake > 0) return from + Vector3.one * (UnityEngine.Random.Range(-shake, shake) * (1 - done));
        return from + change * (loopType == LoopType.Incremental ? loop + p : loop % 2 == 1 ? 1 - p : p);
    }
}

public static class ShortcutExtensions
{
    class TweenRunner : MonoBehaviour { }

    static Tween Play(Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end, float duration, float shake = 0)
    {
        Tween tween = new Tween(get, set, end, duration, shake);
        (GameObject.FindObjectOfType<TweenRunner>() ?? new GameObject("[Tweens]").AddComponent<TweenRunner>()).StartCoroutine(tween.Run());
        return tween;
    }

    public static Tween DOScale(this Transform target, float endValue, float duration) =>
        Play(() => target.localScale, v => target.localScale = v, v => Vector3.one * endValue, duration);

    /// <summary>
    /// Here vibrato and randomness are ignored: every frame sets all three axes to one random
    /// offset within strength, fading over the duration, whereas DOTween shakes with vibrato and
    /// randomness.
    /// </summary>
    public static Tween DOShakeScale(this Transform target, float duration, float strength, int vibrato, float randomness) =>
        Play(() => target.localScale, v => target.localScale = v, v => v, duration, strength);

    public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration) =>
        Play(() => target.localEulerAngles, v => target.localEulerAngles = v, v => endValue, duration);

    public static Tween DOLocalMoveX(this Transform target, float endValue, float duration) =>
        Play(() => target.localPosition, v => target.localPosition = v, v => new Vector3(endValue, v.y, v.z), duration);

    public static Tween DOMove(this Transform target, Vector3 endValue, float duration) =>
        Play(() => target.position, v => target.position = v, v => endValue, duration);
}
