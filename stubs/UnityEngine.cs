// Stand-in for the Unity engine (not rebuilt): what src/ calls, and Engine, which runs the frames.
using System.Collections;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine;

public static class Engine
{
    public static readonly List<GameObject> Objects = [];
    public static readonly List<Action> NextFrame = [];

    public static void Frame(float seconds)
    {
        Time.realtimeSinceStartup += seconds;
        Time.unscaledDeltaTime = seconds;
        Time.deltaTime = seconds * Time.timeScale;
        foreach (var action in NextFrame.ToArray()) { NextFrame.Remove(action); action(); }
        foreach (var obj in Objects.ToArray())
            foreach (var component in obj.GetComponents<MonoBehaviour>()) component.Tick();
    }

    // Sets the component's fields before it wakes, as the inspector does.
    public static T Create<T>(string name, Action<T> inspector = null) where T : Component, new()
    {
        var obj = new GameObject(name);
        obj.SetActive(false);
        var component = obj.AddComponent<T>();
        inspector?.Invoke(component);
        obj.SetActive(true);
        return component;
    }
}

/// <summary>
/// Unlike Unity, these change only when Engine.Frame sets them, so realtimeSinceStartup stands
/// still within a frame.
/// </summary>
public static class Time { public static float realtimeSinceStartup, deltaTime, unscaledDeltaTime, timeScale = 1; }

public static class Mathf { public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f); }

public static class Application { public static string identifier, productName; }

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 zero => default;
    public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) =>
        new(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
}

public record struct Keyframe(float time, float value);

public class AnimationCurve(params Keyframe[] keys)
{
    /// <summary>
    /// Interpolates linearly between keys, while Unity evaluates a Hermite curve from each key's
    /// tangents, so the values between keys differ.
    /// </summary>
    public float Evaluate(float time)
    {
        for (int i = 1; i < keys.Length; i++)
            if (time < keys[i].time)
                return keys[i - 1].value + (keys[i].value - keys[i - 1].value)
                    * Math.Max(0, time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
        return keys[^1].value;
    }
}

public class WaitForSecondsRealtime(float seconds) : IEnumerator
{
    readonly float end = Time.realtimeSinceStartup + seconds;
    public object Current => null;
    public bool MoveNext() => Time.realtimeSinceStartup < end;
    public void Reset() { }
}

public class GameObject
{
    public string name;
    public bool activeSelf = true;
    public readonly Transform transform;
    readonly List<Component> components = [];

    public GameObject(string name)
    {
        this.name = name;
        // Gives each object a RectTransform, where Unity's new GameObject gets a plain Transform.
        transform = AddComponent<RectTransform>();
        Engine.Objects.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        if (activeSelf) (component as MonoBehaviour)?.Wake();
        return component;
    }

    public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();

    /// <summary>
    /// Unlike Unity, this calls no OnEnable or OnDisable, and deactivating keeps the coroutines,
    /// which resume on reactivation.
    /// </summary>
    public void SetActive(bool value)
    {
        activeSelf = value;
        if (value) foreach (var component in GetComponents<MonoBehaviour>()) component.Wake();
    }
}

public class Component
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component { public Vector3 localPosition; }

public class RectTransform : Transform { }

public class MonoBehaviour : Component
{
    public bool enabled = true;
    bool awake, started;
    readonly List<IEnumerator> coroutines = [];

    internal void Wake()
    {
        if (!awake) Call("Awake");
        awake = true;
    }

    internal void Tick()
    {
        if (!enabled || !gameObject.activeSelf) return;
        var due = coroutines.ToArray();
        if (!started) Call("Start");
        started = true;
        Call("Update");
        foreach (var routine in due)
            if (!routine.MoveNext()) coroutines.Remove(routine);
    }

    void Call(string method) =>
        GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);

    public void StartCoroutine(IEnumerator routine)
    {
        var frames = Frames(routine);
        if (frames.MoveNext()) coroutines.Add(frames);
    }

    // A yielded IEnumerator runs inside until done.
    static IEnumerator Frames(IEnumerator routine)
    {
        while (routine.MoveNext())
            if (routine.Current is not IEnumerator inner) yield return null;
            else for (var steps = Frames(inner); steps.MoveNext();) yield return null;
    }

    public static void DontDestroyOnLoad(GameObject target) { } // There are no scene loads here.

    /// <summary>
    /// Removes and deactivates the object at once; Unity's destroy waits until the end of the
    /// frame.
    /// </summary>
    public static void DestroyObject(GameObject target)
    {
        Engine.Objects.Remove(target);
        target.SetActive(false);
    }
}

public class AudioSource : MonoBehaviour
{
    public bool isPlaying;
    public float time;
    void Awake() => Play();
    void Update() => time += isPlaying ? Time.unscaledDeltaTime : 0;
    public void Play() => (time, isPlaying) = (0, true);
    public void Pause() => isPlaying = false;
    public void UnPause() => isPlaying = true;
}

public static class PlayerPrefs
{
    static readonly Dictionary<string, int> ints = [];
    public static void SetInt(string key, int value) => ints[key] = value;
    public static int GetInt(string key) => ints.GetValueOrDefault(key);
}

public static class JsonUtility
{
    public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
}

public class WWWForm
{
    public readonly Dictionary<string, string> fields = [];
    public void AddField(string name, string value) => fields[name] = value;
}
