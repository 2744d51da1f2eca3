// A stand-in for the Unity engine: value types, maths, logging, stored preferences, the
// application, sound and canvas groups. No sound device here: a source only marks itself playing.
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 one => new Vector2(1, 1);
    public static Vector2 zero => new Vector2(0, 0);
    public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", x, y);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static Color white => new Color(1, 1, 1);

    public static Color Lerp(Color a, Color b, float t) =>
        new Color(Mathf.Lerp(a.r, b.r, t), Mathf.Lerp(a.g, b.g, t), Mathf.Lerp(a.b, b.b, t), Mathf.Lerp(a.a, b.a, t));

    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.000}, {1:0.000}, {2:0.000}, {3:0.000})", r, g, b, a);
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
    // Adding zero turns -0 into 0, which the engine's runtime prints as "0".
    public static float Ceil(float f) => MathF.Ceiling(f) + 0f;
    public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
}

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header) { }
}

public static class Debug
{
    /// <summary>
    /// Writes to standard output, where the tests capture it; Unity sends it to its console and
    /// log.
    /// </summary>
    public static void Log(object message) => Console.WriteLine(message);
}

/// <summary>Kept as key=value lines in a text file beside the program, so they last from one run to the next.</summary>
public static class PlayerPrefs
{
    public static readonly string File = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

    static string[] Lines() => System.IO.File.Exists(File) ? System.IO.File.ReadAllLines(File) : new string[0];

    public static float GetFloat(string key, float defaultValue)
    {
        string line = Lines().FirstOrDefault(l => l.StartsWith(key + "="));
        return line == null ? defaultValue : float.Parse(line.Substring(key.Length + 1), CultureInfo.InvariantCulture);
    }

    public static void SetFloat(string key, float value) =>
        System.IO.File.WriteAllLines(File, Lines().Where(l => !l.StartsWith(key + "=")).Append(key + "=" + value.ToString(CultureInfo.InvariantCulture)));
}

public static class Application
{
    /// <summary>
    /// Prints the address instead of opening it in a browser as Unity does.
    /// </summary>
    public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    /// <summary>
    /// Only sets a flag that Program.Run checks, while Unity's Quit closes the player.
    /// </summary>
    public static void Quit() => Engine.QuitRequested = true;
    public static void LoadLevel(string name) => Engine.pendingScene = name;
}

public class AudioClip { }

public class AudioSource : Behaviour
{
    public float volume = 1;
    public AudioClip clip;
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = true;
}

public class CanvasGroup : Component
{
    public float alpha = 1;
}
