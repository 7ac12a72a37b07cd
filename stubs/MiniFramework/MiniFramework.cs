// Small working replacement for the MiniFramework game framework: only the members that src/ calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace MiniFramework;

public class Singleton<T> where T : class, new()
{
    static T instance;

    public static T Instance => instance ??= new T();
}

public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    public static T Instance => FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
}

public class EventManager : Singleton<EventManager>
{
    readonly Dictionary<string, Action<object[]>> events = new();

    public void Regist(string name, Action<object[]> action) => events[name] = events.GetValueOrDefault(name) + action;

    public void Dispatch(string name, params object[] param) => events.GetValueOrDefault(name)?.Invoke(param);
}

// There is no sound device: it logs what plays.
public class AudioManager : MonoSingleton<AudioManager>
{
    string music;

    public void PlaySound(string path) => Debug.Log("Sound: " + path);

    public void PlayMusic(string path) => Debug.Log("Music: " + (music = path));

    public void PlayMusic() => PlayMusic(music);

    public void StopMusic() => Debug.Log("Music stopped");
}

public class ResManager : MonoSingleton<ResManager>
{
    // A prefab that isn't there is missing art: a blank placeholder.
    public T Load<T>(string path) where T : class
    {
        string file = Path.Combine(AppContext.BaseDirectory, path);
        if (typeof(T) == typeof(TextAsset)) return new TextAsset(File.ReadAllText(file)) as T;
        GameObject root = File.Exists(file) ? Build(File.ReadAllLines(file)) : new GameObject(Path.GetFileNameWithoutExtension(path));
        root.SetActive(false);
        return root as T;
    }

    // A node a line, indented a space a level: its name ("-" first when inactive), then its components.
    // Fields are bound to the nodes of their name.
    static GameObject Build(string[] lines)
    {
        List<GameObject> nodes = new();
        List<Component> components = new();
        GameObject[] path = new GameObject[lines.Length];
        foreach (string line in lines)
        {
            string[] words = line.Trim().Split(' ');
            int depth = line.Length - line.TrimStart().Length;
            GameObject node = path[depth] = new GameObject(words[0].TrimStart('-'));
            node.SetActive(depth > 0 && words[0][0] != '-');
            if (depth > 0) node.transform.SetParent(path[depth - 1].transform);
            nodes.Add(node);
            components.AddRange(words.Skip(1).Select(type => node.AddComponent(typeof(GameObject).Assembly.GetTypes().First(t => t.Name == type))));
        }
        foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>())
            foreach (FieldInfo field in behaviour.GetType().GetFields())
            {
                GameObject node = nodes.Find(n => n.name == field.Name);
                if (node != null) field.SetValue(behaviour, field.FieldType == typeof(GameObject) ? node : node.GetComponent(field.FieldType));
            }
        return nodes[0];
    }
}

public class UIManager : MonoSingleton<UIManager>
{
    readonly Dictionary<string, GameObject> uis = new();

    public GameObject OpenUI(string name)
    {
        if (!uis.TryGetValue(name, out GameObject ui))
            uis[name] = ui = MonoSingleton<ResManager>.Instance.Load<GameObject>($"Assets/Prefabs/UI/{name}.prefab");
        ui.SetActive(true);
        return ui;
    }

    public GameObject GetUI(string name) => uis.GetValueOrDefault(name);
}

public static class RepeatAction
{
    public static Coroutine Excute(MonoBehaviour mono, float delay, float interval, int count, Action action, Action complete = null)
    {
        return mono.StartCoroutine(Repeat());

        IEnumerator Repeat()
        {
            yield return new WaitForSeconds(delay);
            for (int i = 0; count < 0 || i < count; i++)
            {
                if (i > 0) yield return new WaitForSeconds(interval);
                action();
            }
            complete?.Invoke();
        }
    }
}

public static class UnitConvert
{
    static readonly string[] units = { "", "K", "M", "B" };

    public static string LongConvert(long number)
    {
        int unit = 0;
        double value = number;
        for (; value >= 1000 && unit < units.Length - 1; unit++) value /= 1000;
        return (Math.Truncate(value * 10) / 10) + units[unit];
    }
}
