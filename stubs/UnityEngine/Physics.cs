// A stand-in for the Unity engine: time, the mouse, the camera and a plain 2D physics step.
using System;
using System.Linq;

namespace UnityEngine;

public static class Time
{
    public static float timeScale = 1;
    public static float deltaTime { get; internal set; }
}

public static class Input
{
    public static Vector3 mousePosition;
}

/// <summary>Orthographic, at the origin, on an 840 x 600 pixel screen at 40 pixels a unit.</summary>
public class Camera : Behaviour
{
    public Color backgroundColor;
    public static Camera main => (Camera)FindObjectsOfType(typeof(Camera)).FirstOrDefault();

    public Vector3 ScreenToWorldPoint(Vector3 screen) => new Vector3((screen.x - 420) / 40, (screen.y - 300) / 40, 0);
}

public class Collision2D { }

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public bool isKinematic;
    public bool simulated = true;
    Vector2? target;

    public Vector2 position
    {
        get => transform.position;
        set => transform.position = value;
    }

    public void MovePosition(Vector2 position) => target = position;

    /// <summary>
    /// Moves the simulated bodies by their velocity under gravity, or to their MovePosition; a
    /// dynamic body closer than one unit to another and moving toward it bounces back.
    /// </summary>
    internal static void Step()
    {
        float dt = Time.deltaTime;
        if (dt == 0)
            return;
        Rigidbody2D[] bodies = ((Rigidbody2D[])FindObjectsOfType(typeof(Rigidbody2D))).Where(b => b.simulated).ToArray();
        foreach (Rigidbody2D b in bodies)
        {
            if (b.target != null)
                b.position = b.target.Value;
            else if (!b.isKinematic)
            {
                b.velocity.y -= 9.81f * dt;
                b.position = new Vector2(b.position.x + b.velocity.x * dt, b.position.y + b.velocity.y * dt);
            }
            b.target = null;
        }
        foreach (Rigidbody2D a in bodies.Where(b => !b.isKinematic))
            foreach (Rigidbody2D other in bodies.Where(b => b != a))
            {
                float dx = a.position.x - other.position.x, dy = a.position.y - other.position.y;
                float distance = MathF.Sqrt(dx * dx + dy * dy), along = (a.velocity.x * dx + a.velocity.y * dy) / distance;
                if (distance >= 1 || !(along < 0))
                    continue;
                a.velocity.x -= 2 * along * dx / distance;
                a.velocity.y -= 2 * along * dy / distance;
                foreach (GameObject o in new[] { a.gameObject, other.gameObject })
                    foreach (MonoBehaviour m in o.components.OfType<MonoBehaviour>().ToList())
                        m.Call("OnCollisionEnter2D", new Collision2D());
            }
    }
}
