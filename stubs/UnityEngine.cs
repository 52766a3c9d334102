// Stand-in for the Unity engine: the members of UnityEngine that src/ calls, written from those calls.
// There is no renderer: sprites and audio clips are blank placeholders that the host makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);

    public float magnitude => MathF.Sqrt(x * x + y * y);
    public Vector2 normalized => magnitude > 0 ? this * (1 / magnitude) : this;
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z = 0f) => (this.x, this.y, this.z) = (x, y, z);

    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : this;
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
}

public struct Quaternion
{
    public static Quaternion identity => new Quaternion();
}

public struct Color
{
    public float r, g, b;
    public static Color red => new Color { r = 1 };
    public static Color green => new Color { g = 1 };
}

public static class Mathf
{
    public const float Rad2Deg = 180f / MathF.PI;
    public static float Atan2(float y, float x) => MathF.Atan2(y, x);
    public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
}

public static class Random
{
    private static readonly System.Random _random = new System.Random();

    public static int Range(int minInclusive, int maxExclusive) => _random.Next(minInclusive, maxExclusive);

    public static Vector3 insideUnitSphere => new Vector3(Unit(), Unit(), Unit()).normalized * MathF.Cbrt(Unit() / 2 + 0.5f);

    private static float Unit() => (float)_random.NextDouble() * 2f - 1f;
}

public static class Time
{
    public static float deltaTime { get; internal set; }
}

public enum KeyCode
{
    Escape = 27
}

public static class Input
{
    private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
    internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
    internal static readonly HashSet<int> buttons = new HashSet<int>();

    public static float GetAxisRaw(string axisName) => _axes.GetValueOrDefault(axisName);
    public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    public static bool GetMouseButton(int button) => buttons.Contains(button);

    // The host's side: what the player presses. A key is down for the next frame only.
    public static void SetAxis(string axisName, float value) => _axes[axisName] = value;
    public static void PressKey(KeyCode key) => keysDown.Add(key);

    public static void HoldMouseButton(int button, bool held) => _ = held ? buttons.Add(button) : buttons.Remove(button);

    internal static void Reset()
    {
        _axes.Clear();
        keysDown.Clear();
        buttons.Clear();
    }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
}

public static class Application
{
    public static void Quit() => Engine.quit = true;
}

public class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max) { }
}

public struct LayerMask
{
    // Unity's built-in layers, and this project's user layer "Enemy" (its tag and layer setting).
    private static readonly string[] _layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Enemy" };

    /// <summary>
    /// A name not in the list gives Array.IndexOf -1 and adds 1 &lt;&lt; -1, the sign bit, where
    /// Unity leaves names that are not defined out of the mask.
    /// </summary>
    public static int GetMask(params string[] layerNames) => layerNames.Sum(name => 1 << Array.IndexOf(_layers, name));
}

/// <summary>
/// There is no == overload, so a destroyed object still compares unequal to null, unlike Unity,
/// which reports it as null.
/// </summary>
public class Object
{
    public string name;

    public override string ToString() => name;

    /// <summary>
    /// Components are copied shallowly, so a field that points at the template or its children
    /// still points there, whereas Unity redirects such references to the copy.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => original.Clone(position);

    /// <summary>
    /// Only a GameObject target is ever removed; destroying a component here does nothing, unlike
    /// Unity.
    /// </summary>
    public static void Destroy(Object obj, float t = 0f) => Engine.destroys.Add((obj, Engine.time + t));
}

public class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    public string tag = "Untagged";
    public int layer;

    public GameObject(string name = "New Game Object")
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public Transform transform { get; }
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

    internal GameObject Clone(Vector3 position)
    {
        var copy = new GameObject(name + "(Clone)") { tag = tag, layer = layer, activeSelf = activeSelf };
        copy.transform.position = position;
        copy.transform.localScale = transform.localScale;
        foreach (var component in components.Where(c => c != transform))
        {
            var clone = component.Copy();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        foreach (var child in transform.children)
        {
            child.gameObject.Clone(position + child.localPosition).transform.SetParent(copy.transform);
        }
        return copy;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    /// <summary>
    /// Inactive children are searched too, unlike Unity's default, which skips inactive objects.
    /// </summary>
    public T GetComponentInChildren<T>() => GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

    internal Component Copy() => (Component)MemberwiseClone();
}

public class Transform : Component
{
    internal readonly List<Transform> children = new List<Transform>();
    public Vector3 localPosition;
    public Vector3 localScale = new Vector3(1, 1, 1);
    public Vector3 eulerAngles;

    public Transform parent { get; private set; }

    // A child keeps its offset from its parent.
    public Vector3 position
    {
        // Parent rotation and scale are not applied, so a flipped parent (localScale.x -1) does
        // not mirror its children, unlike Unity.
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }

    public void SetParent(Transform newParent)
    {
        var worldPosition = position;
        parent?.children.Remove(this);
        parent = newParent;
        newParent?.children.Add(this);
        position = worldPosition;
    }
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    // Runs to the first yield now; each `yield return null` waits a frame.
    public void StartCoroutine(IEnumerator routine)
    {
        // The value a routine yields is never read, so even a WaitForSeconds resumes next frame,
        // unlike Unity.
        if (routine.MoveNext())
        {
            Engine.coroutines.Add((this, routine));
        }
    }
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
}

public class Collider2D : Behaviour
{
    public bool isTrigger;
}

public class CircleCollider2D : Collider2D
{
    public float radius = 0.5f;
}

public class Collision2D
{
    public GameObject gameObject;
}

public struct RaycastHit2D
{
    public Collider2D collider;
    public Transform transform => collider?.transform;
}

public static class Physics2D
{
    // The nearest collider on a layer in the mask that the ray meets; one that holds the origin is hit at once.
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
    {
        var hit = new RaycastHit2D();
        var dir = direction.normalized;
        foreach (var c in Engine.All<CircleCollider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0))
        {
            var centre = c.transform.position;
            float dx = centre.x - origin.x, dy = centre.y - origin.y;
            var along = dx * dir.x + dy * dir.y;
            var inside = c.radius * c.radius - (dx * dx + dy * dy - along * along);
            var at = dx * dx + dy * dy <= c.radius * c.radius ? 0f : along - MathF.Sqrt(Math.Max(inside, 0f));
            if (inside >= 0 && at >= 0 && at <= distance)
            {
                hit.collider = c;
                distance = at;
            }
        }
        return hit;
    }
}

public class Sprite : Object
{
}

public class SpriteRenderer : Component
{
    public Sprite sprite;
    public bool flipX;
}

public class AudioClip : Object
{
    public AudioClip(string name, float length) => (this.name, this.length) = (name, length);

    public float length { get; }
}

public class AudioSource : Behaviour
{
    private float _volume = 1f;
    public AudioClip clip;
    public float time;

    public bool isPlaying { get; private set; }

    public float volume
    {
        get => _volume;
        set => _volume = Mathf.Clamp01(value);
    }

    public void Play() => isPlaying = true;

    public void Stop()
    {
        isPlaying = false;
        time = 0f;
    }

    internal void Advance(float deltaTime)
    {
        if (isPlaying)
        {
            time += deltaTime;
            if (time >= clip.length)
            {
                Stop();
            }
        }
    }
}

public class AsyncOperation
{
    public float progress { get; internal set; }
    public bool isDone { get; internal set; }
}
