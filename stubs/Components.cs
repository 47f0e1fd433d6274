// Stand-in for the Unity engine's math types and the components that the scripts use: rendering,
// audio, 2D physics and UI hold their values only, since there is no renderer, sound device,
// physics world or UI raycaster here.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();

        public static float Distance(Vector3 a, Vector3 b) =>
            (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
    }

    public struct Color { }

    public class Sprite : Object { }

    public class Shader : Object { }

    public class AudioClip : Object { }

    public class Material : Object
    {
        public Material(Shader shader) { }
        public Color color { get; set; }
    }

    public class Camera : Component
    {
        public static Camera main { get; } = new Camera();

        /// <summary>The screen point as the world point: the host feeds world coordinates.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
    }

    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }
        public void Play() { }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    public class LineRenderer : Component
    {
        public float startWidth { get; set; }
        public float endWidth { get; set; }
        public Material material { get; set; }
        public int positionCount { get; set; }
        public bool useWorldSpace { get; set; } = true;
        public void SetPositions(Vector3[] positions) { }
    }

    public class Animation : Component
    {
        public void Play() { }
    }

    public class Collider2D : Component { }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; }
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale { get; set; } = 1;
    }

    /// <summary>No physics world: a line cast never hits a collider.</summary>
    public struct RaycastHit2D
    {
        public Collider2D collider => null;
    }

    public static class Physics2D
    {
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end) => default;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text { get; set; }
    }

    public class Image : Component
    {
        public float fillAmount { get; set; } = 1;
    }

    public class Button : Component
    {
        public bool interactable { get; set; } = true;
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>No UI raycasts: the pointer is never over a UI element.</summary>
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();
        public bool IsPointerOverGameObject() => false;
    }
}
