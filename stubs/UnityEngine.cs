// Stand-in for the Unity engine: what src/ calls, and Unity's player loop (Engine.Step).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public record struct Vector3(float x, float y, float z)
{
    public static float Distance(Vector3 a, Vector3 b) => new System.Numerics.Vector3(a.x - b.x, a.y - b.y, a.z - b.z).Length();
}

public struct Quaternion { }
public struct RaycastHit { }
public record struct Ray(Vector3 origin, Vector3 direction);
public enum SendMessageOptions { DontRequireReceiver }
public enum RigidbodyConstraints { None, FreezeAll }

public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

public record WaitForSeconds(float Seconds);

public class Object
{
    public string name;

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
        new GameObject(original.name) { transform = { position = position } };

    /// <summary>
    /// Removes the component at once, so Engine.Run stops its coroutines when they next come due,
    /// unlike Unity, which destroys it at the end of the frame.
    /// </summary>
    public static void Destroy(Component c) => c.gameObject.components.Remove(c);
}

public class AudioClip : Object { }

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
}

public class Transform
{
    public Vector3 position, forward = new(0, 0, 1);
    public Quaternion rotation;

    public void LookAt(Vector3 point)
    {
        var d = Vector3.Distance(point, position);
        forward = new((point.x - position.x) / d, (point.y - position.y) / d, (point.z - position.z) / d);
    }
}

public class Animator : Component
{
    Dictionary<string, bool> parameters = new();
    public void SetBool(string name, bool value) => parameters[name] = value;
    public void SetTrigger(string name) => parameters[name] = true;
    public bool GetBool(string name) => parameters.GetValueOrDefault(name);
}

public class SpriteRenderer : Component { public bool enabled = true; }
public class Rigidbody : Component { public RigidbodyConstraints constraints; }
public class Collider : Component { }

public class MonoBehaviour : Component
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine) => Engine.Run(routine, this);

    internal void Call(string method, params object[] args) =>
        GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
}

public class GameObject : Object
{
    public string tag;
    public Transform transform;
    internal List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform();
        Engine.Objects.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// Searches only this object, unlike Unity, which also searches its children.
    /// </summary>
    public T GetComponentInChildren<T>() => GetComponent<T>();

    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Objects.Where(o => o.tag == tag).ToArray();

    public void SendMessage(string method, object value) =>
        components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Call(method, value));

    /// <summary>
    /// Ignores options and reaches only this object, unlike Unity, which also calls the method on
    /// every ancestor.
    /// </summary>
    public void SendMessageUpwards(string method, object value, SendMessageOptions options) => SendMessage(method, value);
}

public static class Engine
{
    static float Time;
    internal static List<GameObject> Objects = new();
    internal static List<(IEnumerator Body, float Due, Component Owner)> Routines = new();

    public static void Reset() { Objects.Clear(); Routines.Clear(); }

    public static void Step(float seconds)
    {
        var scripts = Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        var fresh = scripts.Where(s => !s.started).ToList();
        // Awake waits for the next Step here, unlike Unity, which calls it as soon as the
        // component is added.
        foreach (var s in fresh) s.Call("Awake");
        foreach (var s in fresh) { s.Call("Start"); s.started = true; }
        foreach (var s in scripts) s.Call("Update");
        Time += seconds;
        foreach (var r in Routines.Where(r => r.Due <= Time).ToList())
        {
            Routines.Remove(r);
            Run(r.Body, r.Owner);
        }
    }

    internal static void Run(IEnumerator body, Component owner)
    {
        if (owner.gameObject.components.Contains(owner) && body.MoveNext())
            Routines.Add((body, Time + ((WaitForSeconds)body.Current).Seconds, owner));
    }
}
