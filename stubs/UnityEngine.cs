// Stand-in for the Unity engine: what src/ calls, and a player loop that the host drives. No physics or rendering.
using System.Collections;
using System.Reflection;

namespace UnityEngine;

public record struct Vector3(float x, float y, float z)
{
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);
    public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
}

public record struct Vector2(float x, float y);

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
        // The rotation argument is ignored here, while Unity applies it to the copy.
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
    public string name, tag;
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

    public void SendMessage(string methodName, object value) => components.ToList().ForEach(c => Call(c, methodName, value));

    internal T Add<T>(T component) where T : Component
    {
        component.gameObject = this;
        components.Add(component);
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
    internal Transform parent;
    internal readonly List<Transform> children = new();
    public Vector3 localPosition;

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }

    public Transform GetChild(int index) => children[index];

    /// <summary>
    /// Unity's SetParent(parent) keeps the world position and removes the child from its old
    /// parent's list, but this stub keeps localPosition, so the world position moves with the new
    /// parent, and it never removes the child.
    /// </summary>
    public void SetParent(Transform parent) => (this.parent = parent)?.children.Add(this);
}

public class Collider : Component { public bool enabled = true; }

public class CharacterController : Collider
{
    /// <summary>
    /// Unity's CharacterController stops at solid colliders, but here the full motion is always
    /// applied.
    /// </summary>
    public void Move(Vector3 motion) => transform.position += motion;
}

public class Animator : Component
{
    Dictionary<string, bool> parameters;
    public void SetBool(string name, bool value) => (parameters ??= new())[name] = value;
    /// <summary>
    /// Unity resets a trigger once a transition consumes it, but here it stays true.
    /// </summary>
    public void SetTrigger(string name) => SetBool(name, true);
    public bool GetBool(string name) => parameters?.GetValueOrDefault(name) ?? false;
}

public class MonoBehaviour : Component
{
    internal bool started;
    public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
}

public class WaitForSeconds(float seconds) { internal readonly float seconds = seconds; }

public static class Input
{
    public static readonly HashSet<object> held = new();
    public static readonly Dictionary<string, float> axes = new();
    internal static readonly HashSet<object> heldBefore = new();
    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyUp(KeyCode key) => heldBefore.Contains(key) && !held.Contains(key);
    public static bool GetKeyDown(string name) => held.Contains(name) && !heldBefore.Contains(name);
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
}

/// <summary>
/// deltaTime is a fixed 0.02 s here, while Unity's changes from frame to frame.
/// </summary>
public static class Time { public static float deltaTime = 0.02f, time; }

public static class Physics { public static Vector3 gravity = new(0, -9.81f, 0); }

/// <summary>
/// Quit only records the request here, while Unity's Quit closes a built player.
/// </summary>
public static class Application { public static bool quitRequested; public static void Quit() => quitRequested = true; }

public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

public static class Engine
{
    internal static readonly List<GameObject> objects = new();
    static readonly List<(IEnumerator routine, float at)> waiting = new();
    // Set by the host.
    public static readonly HashSet<GameObject> touching = new();
    public static Collider toucher;
    public static GameObject mouseOver;
    static readonly HashSet<GameObject> touched = new();
    static GameObject mouseWasOver;

    public static void Frame()
    {
        Run(s => !s.started, "Start");
        foreach (var trigger in touching.Union(touched).Where(t => t.GetComponent<Collider>().enabled).ToList())
            trigger.SendMessage(touched.Add(trigger) ? "OnTriggerEnter" : touching.Contains(trigger) ? "OnTriggerStay" : "OnTriggerExit", toucher);
        touched.IntersectWith(touching);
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
        for (int i = 0; i < objects.Count; i++)
            foreach (var script in objects[i].components.OfType<MonoBehaviour>().Where(s => due(s) && s.gameObject.activeInHierarchy))
            {
                script.started = true;
                Object.Call(script, methodName);
            }
    }

    public static void Clear()
    {
        objects.Clear();
        waiting.Clear();
        touching.Clear();
        touched.Clear();
        mouseOver = mouseWasOver = null;
        Input.held.Clear();
        Input.heldBefore.Clear();
        Input.axes.Clear();
        Time.time = 0;
    }

    internal static void Resume(IEnumerator routine)
    {
        if (routine.MoveNext()) waiting.Add((routine, Time.time + ((WaitForSeconds)routine.Current).seconds));
    }
}
