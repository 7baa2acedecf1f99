// Stand-in for the Unity engine: the members that src/ calls, and the player loop, input and contacts that a
// host (example/, tests/) drives. There is no physics, ray casting, rendering or animation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);
    public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
}

public struct Quaternion { public static Quaternion identity; }

public enum KeyCode { Mouse0, Mouse1 }

public class Object
{
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copies = new Dictionary<Object, Object>();
        var copy = Copy(original, null, copies);
        foreach (var component in copies.Values.OfType<Component>())
            foreach (var field in component.GetType().GetFields(Members))
                if (field.GetValue(component) is Object target && copies.TryGetValue(target, out var inside)) field.SetValue(component, inside);
        copy.transform.position = position;
        return copy;
    }

    static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
    {
        var copy = new GameObject(original.name) { tag = original.tag };
        copy.SetActive(original.activeSelf);
        copy.transform.SetParent(parent);
        copy.transform.localPosition = original.transform.localPosition;
        copies[original] = copy;
        copies[original.transform] = copy.transform;
        foreach (var component in original.components.Skip(1)) copies[component] = copy.Add((Component)component.MemberwiseClone());
        foreach (var child in original.transform.children) Copy(child.gameObject, copy.transform, copies);
        return copy;
    }

    internal static void Call(object target, string methodName, object value = null)
    {
        var method = target.GetType().GetMethod(methodName, Members);
        method?.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
    }
}

public class GameObject : Object
{
    public string name, tag = "Untagged";
    public bool activeSelf { get; private set; } = true;
    public readonly Transform transform;
    internal readonly List<Component> components = new();

    public GameObject(string name, params Type[] components)
    {
        this.name = name;
        transform = Add(new Transform());
        foreach (var type in components) Add((Component)Activator.CreateInstance(type));
        Engine.objects.Add(this);
    }

    public GameObject gameObject => this;
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name && o.activeInHierarchy);

    public void SendMessage(string methodName, object value)
    {
        foreach (var component in components.ToList()) Call(component, methodName, value);
    }

    internal T Add<T>(T component) where T : Component
    {
        component.gameObject = this;
        components.Add(component);
        if (component is MonoBehaviour script) Engine.scripts.Add(script);
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Transform parent { get; private set; }
    internal readonly List<Transform> children = new();
    public Vector3 localPosition;

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }

    public Transform GetChild(int index) => children[index];

    public void SetParent(Transform parent)
    {
        this.parent = parent;
        parent?.children.Add(this);
    }
}

public class Collider : Component { public bool enabled = true; }

public class CharacterController : Collider
{
    public void Move(Vector3 motion) => transform.position += motion;
}

public class Animator : Component
{
    Dictionary<string, bool> parameters;
    public void SetBool(string name, bool value) => (parameters ??= new())[name] = value;
    public void SetTrigger(string name) => SetBool(name, true);
    public bool GetBool(string name) => parameters?.GetValueOrDefault(name) ?? false;
}

public class MonoBehaviour : Component
{
    internal bool started;
    public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
}

public class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public static class Input
{
    // Set by the host for the coming frame: keys (KeyCode, or Unity's key names) and axes.
    public static readonly HashSet<object> held = new();
    public static readonly Dictionary<string, float> axes = new();
    internal static readonly HashSet<object> heldBefore = new();
    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyUp(KeyCode key) => heldBefore.Contains(key) && !held.Contains(key);
    public static bool GetKeyDown(string name) => held.Contains(name) && !heldBefore.Contains(name);
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
}

public static class Time { public static float deltaTime = 0.02f, time; }

public static class Physics { public static Vector3 gravity = new(0, -9.81f, 0); }

public static class Application
{
    public static bool quitRequested;
    public static void Quit() => quitRequested = true;
}

public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

// The engine's player loop, run by the host one frame at a time.
public static class Engine
{
    internal static readonly List<GameObject> objects = new();
    internal static readonly List<MonoBehaviour> scripts = new();
    static readonly List<(IEnumerator routine, float at)> waiting = new();
    // Set by the host: the triggers that toucher is inside, and the object the mouse is over.
    public static readonly HashSet<GameObject> touching = new();
    public static Collider toucher;
    public static GameObject mouseOver;
    static readonly HashSet<GameObject> touched = new();
    static GameObject mouseWasOver;

    public static void Frame()
    {
        Run(s => !s.started, "Start");
        foreach (var trigger in touching.Union(touched).ToList())
            if (trigger.GetComponent<Collider>().enabled)
                foreach (var message in !touching.Contains(trigger) ? ["OnTriggerExit"] : touched.Contains(trigger) ? ["OnTriggerStay"] : new[] { "OnTriggerEnter", "OnTriggerStay" })
                    trigger.SendMessage(message, toucher);
        touched.Clear();
        touched.UnionWith(touching);
        if (mouseWasOver != mouseOver) mouseWasOver?.SendMessage("OnMouseExit", null);
        mouseOver?.SendMessage("OnMouseOver", null);
        mouseWasOver = mouseOver;
        Run(s => s.started, "Update");
        foreach (var wait in waiting.Where(w => w.at <= Time.time).ToList())
        {
            waiting.Remove(wait);
            Resume(wait.routine);
        }
        Time.time += Time.deltaTime;
        Input.heldBefore.Clear();
        Input.heldBefore.UnionWith(Input.held);
    }

    static void Run(Func<MonoBehaviour, bool> due, string methodName)
    {
        for (int i = 0; i < scripts.Count; i++)
            if (due(scripts[i]) && scripts[i].gameObject.activeInHierarchy)
            {
                scripts[i].started = true;
                Object.Call(scripts[i], methodName);
            }
    }

    // Loads an empty scene: no objects, coroutines, input or time.
    public static void Clear()
    {
        objects.Clear();
        scripts.Clear();
        waiting.Clear();
        touching.Clear();
        touched.Clear();
        mouseOver = mouseWasOver = null;
        Input.held.Clear();
        Input.heldBefore.Clear();
        Input.axes.Clear();
        Time.time = 0;
        Application.quitRequested = false;
    }

    internal static void Resume(IEnumerator routine)
    {
        if (routine.MoveNext()) waiting.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
    }
}
