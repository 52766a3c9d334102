// Stand-in for the Unity player loop: the host's part of the engine, not Unity API. Step runs one frame
// as Unity does and calls the scripts' messages by name. Its state is static like Unity's: one scene at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Engine
{
    public static readonly List<GameObject> objects = new List<GameObject>();
    public static bool quit;
    internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
    internal static readonly List<(Object target, float at)> destroys = new List<(Object, float)>();
    internal static (int index, AsyncOperation operation)? loading;
    internal static float time;
    private static HashSet<(Collider2D, Collider2D)> _touching = new HashSet<(Collider2D, Collider2D)>();

    // An empty scene whose build index is the given one.
    public static void Reset(int buildIndex = 1)
    {
        Clear();
        destroys.Clear();
        loading = null;
        time = 0f;
        quit = false;
        Input.Reset();
        SceneManager.activeIndex = buildIndex;
    }

    // A prefab is a template that takes no part in the scene.
    public static GameObject Prefab(GameObject template)
    {
        Remove(template);
        return template;
    }

    public static void Step(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        time += deltaTime;
        // Only Start is sent here; Unity also sends Awake and OnEnable before it, which this loop
        // never calls.
        foreach (var behaviour in All<MonoBehaviour>().Where(b => b.enabled && !b.started))
        {
            behaviour.started = true;
            Call(behaviour, "Start");
        }
        Send("FixedUpdate");
        foreach (var body in All<Rigidbody2D>())
        {
            // Bodies are moved straight by velocity with no collision response, so solid colliders
            // pass through each other, unlike Unity's physics.
            body.transform.position += (Vector3)(body.velocity * deltaTime);
        }
        Contacts();
        Send("Update");
        foreach (var coroutine in coroutines.ToList())
        {
            if (!objects.Contains(coroutine.owner.gameObject) || !coroutine.routine.MoveNext())
            {
                coroutines.Remove(coroutine);
            }
        }
        foreach (var source in All<AudioSource>())
        {
            source.Advance(deltaTime);
        }
        LoadScene();
        foreach (var destroy in destroys.Where(d => d.at <= time).ToList())
        {
            destroys.Remove(destroy);
            Remove(destroy.target as GameObject);
        }
        Input.keysDown.Clear();
    }

    internal static List<T> All<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

    private static void Send(string message)
    {
        foreach (var behaviour in All<MonoBehaviour>().Where(b => b.started && b.enabled && b.gameObject.activeInHierarchy))
        {
            Call(behaviour, message);
        }
    }

    private static void Call(MonoBehaviour behaviour, string message, object argument = null)
    {
        var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        var arguments = method?.GetParameters().Length == 1 ? new[] { argument } : null;
        method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
    }

    // Every pair of touching circles gets Enter, then Stay each frame, and Exit once they part.
    private static void Contacts()
    {
        var colliders = All<CircleCollider2D>().Where(c => c.enabled).ToList();
        var touching = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < colliders.Count; i++)
        {
            for (int j = i + 1; j < colliders.Count; j++)
            {
                var (a, b) = (colliders[i], colliders[j]);
                if (Vector3.Distance(a.transform.position, b.transform.position) <= a.radius + b.radius)
                {
                    touching.Add((a, b));
                    // Pairs get contact messages without either needing a Rigidbody2D, whereas
                    // Unity sends 2D collision and trigger messages only when at least one of them
                    // has one.
                    Contact(a, b, _touching.Contains((a, b)) ? "Stay2D" : "Enter2D");
                }
            }
        }
        foreach (var (a, b) in _touching.Where(pair => !touching.Contains(pair)))
        {
            Contact(a, b, "Exit2D");
        }
        _touching = touching;
    }

    private static void Contact(Collider2D a, Collider2D b, string phase)
    {
        var trigger = a.isTrigger || b.isTrigger;
        foreach (var (self, other) in new[] { (a, b), (b, a) })
        {
            object argument = trigger ? other : new Collision2D { gameObject = other.gameObject };
            foreach (var behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Call(behaviour, (trigger ? "OnTrigger" : "OnCollision") + phase, argument);
            }
        }
    }

    // An async load takes a few frames, its progress rising to 0.9 before the scene changes.
    private static void LoadScene()
    {
        if (loading is var (index, operation))
        {
            if (operation != null && operation.progress < 0.9f)
            {
                operation.progress = Math.Min(operation.progress + 0.3f, 0.9f);
                return;
            }
            Clear();
            loading = null;
            SceneManager.activeIndex = index;
            if (operation != null)
            {
                operation.progress = 1f;
                operation.isDone = true;
            }
        }
    }

    private static void Clear()
    {
        objects.Clear();
        coroutines.Clear();
        _touching.Clear();
    }

    private static void Remove(GameObject gameObject)
    {
        if (gameObject != null)
        {
            objects.Remove(gameObject);
            gameObject.transform.children.ForEach(c => Remove(c.gameObject));
        }
    }
}
