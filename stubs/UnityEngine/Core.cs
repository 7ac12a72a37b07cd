// Stand-in for the Unity engine's value types and services.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine;

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;

    public static Vector3 zero => new(0, 0, 0);
    public static Vector3 one => new(1, 1, 1);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    public Vector3 eulerAngles;

    public static Quaternion Euler(float x, float y, float z) => Euler(new Vector3(x, y, z));
    public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
}

public static class Random
{
    static readonly System.Random random = new();

    public static int Range(int min, int max) => random.Next(min, max);
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

public static class Time
{
    internal static int frameCount;

    /// <summary>
    /// Unity's deltaTime varies from frame to frame, but here every frame lasts exactly 0.02 s, so
    /// time is frame count times 0.02.
    /// </summary>
    public static float deltaTime => 0.02f;
    public static float time => frameCount * deltaTime;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Application
{
    public static string persistentDataPath => Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "PersistentData")).FullName;
}

public static class JsonUtility
{
    static readonly JsonSerializerOptions options = new() { IncludeFields = true };

    public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
}

public class TextAsset(string text) : Object
{
    public string text = text;
}
