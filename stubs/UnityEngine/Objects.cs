// A stand-in for the Unity engine: objects, components and the frame loop that runs the
// scripts' Awake, Start and Update by reflection. Engine is the host's side of it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public static Object[] FindObjectsOfType(Type type)
    {
        Component[] found = Engine.ActiveObjects().SelectMany(o => o.components).Where(type.IsInstanceOfType).ToArray();
        Array typed = Array.CreateInstance(type, found.Length);
        Array.Copy(found, typed, found.Length);
        return (Object[])typed;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class Behaviour : Component { }

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started;

    internal void Call(string method, params object[] args) =>
        GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
}

public class Transform : Component
{
    public Vector3 position;
    public Vector3 localScale = new Vector3(1, 1, 1);
    public Transform parent;
}

public class RectTransform : Transform { }

public class GameObject : Object
{
    public string name;
    public Transform transform;
    internal readonly List<Component> components = new List<Component>();
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        Engine.objects.Add(this);
    }

    /// <summary>
    /// Only runs any pending Awake. Unity also calls OnEnable or OnDisable when an object is
    /// activated or deactivated, which this stub never does.
    /// </summary>
    public void SetActive(bool value)
    {
        activeSelf = value;
        Engine.AwakePending();
    }

    /// <summary>
    /// The transform is never in the component list, so GetComponent&lt;Transform&gt;() gives null
    /// here, unlike Unity, which returns the object's transform.
    /// </summary>
    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    /// <summary>A Transform takes the place of the object's transform, as a UI object's RectTransform does.</summary>
    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        if (component is Transform t)
        {
            t.parent = transform.parent;
            transform = t;
        }
        else
            components.Add(component);
        Engine.AwakePending();
        return component;
    }
}

/// <summary>The host's part: scenes registered by name, loading them and running the frames.</summary>
public static class Engine
{
    internal static readonly List<GameObject> objects = new List<GameObject>();
    public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
    internal static string pendingScene;
    static bool loading;
    public static bool QuitRequested;

    public static IEnumerable<GameObject> ActiveObjects() => objects.Where(o => o.activeInHierarchy).ToList();

    static List<MonoBehaviour> Behaviours() => ActiveObjects().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

    public static void LoadScene(string name)
    {
        objects.Clear();
        pendingScene = null;
        loading = true;
        Scenes[name]();
        loading = false;
        AwakePending();
    }

    internal static void AwakePending()
    {
        if (loading)
            return;
        foreach (MonoBehaviour b in Behaviours().Where(b => !b.awoken))
        {
            b.awoken = true;
            b.Call("Awake");
        }
    }

    /// <summary>A scene asked for in one frame loads before the next one runs.</summary>
    public static void Frame(float step)
    {
        if (pendingScene != null)
            LoadScene(pendingScene);
        Time.deltaTime = step * Time.timeScale;
        foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
        {
            b.started = true;
            b.Call("Start");
        }
        Rigidbody2D.Step();
        foreach (MonoBehaviour b in Behaviours())
            if (b.gameObject.activeInHierarchy)
                b.Call("Update");
    }
}
