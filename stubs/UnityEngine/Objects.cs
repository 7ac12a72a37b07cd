// Stand-in for the Unity engine's objects, messages, coroutines and a frame loop of its own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    public static GameObject Instantiate(GameObject original, Transform parent = null)
    {
        // Unity copies the original's whole hierarchy, but this clone is a new empty object
        // holding only the name and a Transform; no components or children are copied.
        GameObject obj = new GameObject(original.name + "(Clone)");
        obj.transform.SetParent(parent);
        return obj;
    }

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        GameObject obj = Instantiate(original);
        obj.transform.position = position;
        obj.transform.localEulerAngles = rotation.eulerAngles;
        return obj;
    }

    public static void Destroy(GameObject obj, float t = 0) => Engine.destroys.Add((obj, Time.time + t));

    /// <summary>
    /// This search also returns components on inactive objects, while Unity's FindObjectOfType
    /// skips them by default.
    /// </summary>
    public static T FindObjectOfType<T>() => GameObject.all.Select(obj => obj.GetComponent<T>()).FirstOrDefault(c => c != null);
}

public class GameObject : Object
{
    internal static readonly List<GameObject> all = new();
    readonly List<Component> components = new();
    public readonly Transform transform;
    public string tag = "Untagged";
    public bool activeSelf = true;

    public GameObject(string name)
    {
        this.name = name;
        all.Add(this);
        transform = AddComponent<Transform>();
    }

    internal bool activeInHierarchy => activeSelf && (transform.parent?.gameObject.activeInHierarchy ?? true);

    public static GameObject Find(string name) => all.Find(obj => obj.name == name && obj.activeInHierarchy);

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        foreach (RequireComponent require in type.GetCustomAttributes<RequireComponent>())
            if (GetComponent(require.type) == null) AddComponent(require.type);
        Component component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        components.Add(component);
        if (component is MonoBehaviour behaviour)
        {
            // Awake runs here even when the object is inactive, while Unity holds it back until
            // the object first becomes active.
            Send(behaviour, "Awake");
            if (activeInHierarchy) Send(behaviour, "OnEnable");
            Engine.starts.Add(behaviour);
        }
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
    /// <summary>
    /// Inactive children are searched too, while Unity's GetComponentInChildren skips them unless
    /// it is asked to include inactive ones.
    /// </summary>
    public T GetComponentInChildren<T>() => GetComponent<T>() ?? transform.children.Select(child => child.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

    /// <summary>
    /// Deactivating sends no OnDisable here, unlike Unity, which calls it on each active behaviour.
    /// </summary>
    public void SetActive(bool value)
    {
        bool enabling = value && !activeSelf;
        activeSelf = value;
        if (enabling && activeInHierarchy) Enable();
    }

    void Enable()
    {
        SendMessage("OnEnable");
        foreach (Transform child in transform.children.Where(child => child.gameObject.activeSelf)) child.gameObject.Enable();
    }

    public void SendMessage(string methodName, params object[] value)
    {
        foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>()) Send(behaviour, methodName, value);
    }

    internal static void Send(MonoBehaviour behaviour, string methodName, params object[] args) =>
        behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, args);

    internal void DestroyNow()
    {
        all.Remove(this);
        transform.SetParent(null);
        Engine.starts.RemoveAll(behaviour => behaviour.gameObject == this);
        Engine.coroutines.RemoveAll(coroutine => coroutine.owner.gameObject == this);
        foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    internal readonly List<Transform> children = new();
    public Vector3 localPosition, localEulerAngles, localScale = Vector3.one;
    public Transform parent { get; private set; }

    // Parents don't move their children here.
    public Vector3 position { get => localPosition; set => localPosition = value; }

    public void SetParent(Transform parent)
    {
        this.parent?.children.Remove(this);
        this.parent = parent;
        parent?.children.Add(this);
    }

    public Transform GetChild(int index) => children[index];
}

public class MonoBehaviour : Component
{
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        Coroutine coroutine = new Coroutine { owner = this, routine = routine };
        Engine.coroutines.Add(coroutine);
        coroutine.Step();
        return coroutine;
    }

    public void StopCoroutine(Coroutine routine) => Engine.coroutines.Remove(routine);
}

public class Collider : Component
{
    public bool isTrigger;
}

public class BoxCollider : Collider { }

public class RequireComponent(Type type) : Attribute
{
    public readonly Type type = type;
}

public class WaitForSeconds(float seconds)
{
    public readonly float seconds = seconds;
}

public class Coroutine
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    float wakeTime;

    internal void Step()
    {
        if (Time.time + 0.0001f < wakeTime) return;
        if (!routine.MoveNext()) Engine.coroutines.Remove(this);
        else wakeTime = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
    }
}

public static class Engine
{
    internal static readonly List<MonoBehaviour> starts = new();
    internal static readonly List<Coroutine> coroutines = new();
    internal static readonly List<(GameObject obj, float time)> destroys = new();

    // Plays frames for this long: Start, then coroutines, then timed destroys.
    public static void Play(float seconds)
    {
        for (int frame = (int)MathF.Round(seconds / Time.deltaTime); frame > 0; frame--)
        {
            Time.frameCount++;
            foreach (MonoBehaviour behaviour in starts.FindAll(behaviour => behaviour.gameObject.activeInHierarchy))
            {
                starts.Remove(behaviour);
                GameObject.Send(behaviour, "Start");
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
                if (coroutines.Contains(coroutine)) coroutine.Step();
            foreach (var destroy in destroys.FindAll(destroy => destroy.time <= Time.time + 0.0001f))
            {
                destroys.Remove(destroy);
                destroy.obj.DestroyNow();
            }
        }
    }
}
