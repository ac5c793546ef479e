// Stand-in for the Unity engine (not Unity): the value types, components and services the scripts call.
// Rigidbody only keeps velocity and the forces added to it; nothing moves it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => new Vector3(0, 0, 0);
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 Normalize(Vector3 v) => v.magnitude > 1e-5f ? v * (1 / v.magnitude) : zero;
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static Vector3 MoveTowards(Vector3 from, Vector3 to, float maxDistance) =>
        Distance(from, to) <= maxDistance ? to : from + Normalize(to - from) * maxDistance;
    public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
}

public struct Quaternion
{
    public static Quaternion identity => new Quaternion();
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
}

public static class Mathf
{
    public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
}

public static class Random
{
    static readonly System.Random rng = new System.Random();
    public static int Range(int min, int max) => rng.Next(min, max);
    public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
}

public static class Time
{
    public static float time, deltaTime;
}

public static class Application
{
    public static int targetFrameRate;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

/// <summary>The mouse as the host sets it; the button flags last one frame.</summary>
public static class Input
{
    public static Vector3 mousePosition;
    public static bool buttonDown, buttonUp;
    public static bool GetMouseButtonDown(int button) => buttonDown;
    public static bool GetMouseButtonUp(int button) => buttonUp;
}

/// <summary>No device: vibrations are counted.</summary>
public static class Handheld
{
    public static int vibrations;
    public static void Vibrate() => vibrations++;
}

/// <summary>Saved values, kept as JSON in the file at path.</summary>
public static class PlayerPrefs
{
    static Dictionary<string, string> prefs;
    static string file;

    static PlayerPrefs() { path = "PlayerPrefs.json"; }

    public static string path
    {
        get => file;
        set
        {
            file = value;
            prefs = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
        }
    }

    public static bool HasKey(string key) => prefs.ContainsKey(key);
    public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
    public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out string v) ? v : defaultValue;
    public static void SetInt(string key, int value) => SetString(key, value.ToString());

    public static void SetString(string key, string value)
    {
        prefs[key] = value;
        File.WriteAllText(file, JsonSerializer.Serialize(prefs));
    }
}

[AttributeUsage(AttributeTargets.Field)]
public class HideInInspector : Attribute { }

public class Sprite : Object { }

public class Material
{
    public Color color;
}

public class Renderer : Component
{
    Material own;
    public Material material => own ??= new Material();
    internal override Component Copy()
    {
        Renderer copy = (Renderer)base.Copy();
        copy.own = own == null ? null : new Material { color = own.color };
        return copy;
    }
}

public class SpriteRenderer : Renderer
{
    public Sprite sprite;
    public Color color = new Color(1, 1, 1);
}

public class Animator : Behaviour { }

public class ParticleSystem : Component
{
    MinMaxGradient color = new Color(1, 1, 1);
    public MainModule main => new MainModule { system = this };

    public struct MainModule
    {
        internal ParticleSystem system;
        public MinMaxGradient startColor { get => system.color; set => system.color = value; }
    }

    public struct MinMaxGradient
    {
        public Color color;
        public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient { color = c };
    }
}

public enum ForceMode { VelocityChange }

public class Rigidbody : Component
{
    public Vector3 velocity;
    public float mass = 1f;
    bool kinematic;

    // Turning kinematic on stops the body.
    public bool isKinematic
    {
        get => kinematic;
        set { kinematic = value; if (value) velocity = Vector3.zero; }
    }

    public void AddForce(Vector3 force, ForceMode mode) => velocity += force;

    // A push away from the explosion point, as one step of impulse over the body's mass.
    public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) =>
        velocity += Vector3.Normalize(transform.position - explosionPosition) * (explosionForce / mass);
}

public class Collider : Component { }

public struct ContactPoint
{
    public Vector3 point;
}

/// <summary>What the host hands to OnCollisionEnter/Exit: the other object and the contact.</summary>
public class Collision
{
    public GameObject gameObject;
    public ContactPoint[] contacts;
    public Collision(GameObject other, Vector3 point)
    {
        gameObject = other;
        contacts = new[] { new ContactPoint { point = point } };
    }
}
