// Stand-in for the Unity engine: the built-in components, physics, camera, screen and input, done plainly.
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Position is the transform's x and y; velocity moves the body each fixed step, and
    /// MovePosition moves it at the next one.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        private Vector2? target;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public void MovePosition(Vector2 position)
        {
            target = position;
        }

        internal void Step(float deltaTime)
        {
            position = target ?? position + velocity * deltaTime;
            target = null;
        }
    }

    /// <summary>
    /// A box of the given size around the object, scaled with it.
    /// </summary>
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        internal bool Overlaps(Collider2D other)
        {
            return Bounds.Around(transform, size).Overlaps(Bounds.Around(other.transform, other.size));
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    /// <summary>
    /// A box for rays, such as the touch areas.
    /// </summary>
    public class BoxCollider : Component
    {
        public Vector3 size = Vector3.one;
    }

    /// <summary>
    /// A blank placeholder sprite of a set size.
    /// </summary>
    public class SpriteRenderer : Component
    {
        public Vector2 size = new Vector2(1, 1);

        public Bounds bounds
        {
            get { return Bounds.Around(transform, size); }
        }
    }

    /// <summary>
    /// An orthographic camera looking straight ahead; orthographicSize is half the screen's
    /// height in world units.
    /// </summary>
    public class Camera : Component
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get { return GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>(); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            return new Vector3(transform.position.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                transform.position.y + (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(position), Vector3.forward);
        }
    }

    public static class Physics
    {
        /// <summary>
        /// True when an active object on a layer of the mask has a box collider holding the ray's
        /// x and y.
        /// </summary>
        public static bool Raycast(Ray ray, float maxDistance, int layerMask)
        {
            Bounds point = new Bounds(ray.origin, new Vector3(0, 0, 0));
            return Engine.Active<BoxCollider>().Any(box => ((layerMask >> box.gameObject.layer) & 1) != 0
                && Bounds.Around(box.transform, box.size).Overlaps(point));
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>
    /// One finger at most, set by the host through Engine.Touch.
    /// </summary>
    public static class Input
    {
        public static int touchCount
        {
            get { return Engine.touch == null ? 0 : 1; }
        }

        public static Touch GetTouch(int index)
        {
            return Engine.touch.Value;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
    }

    /// <summary>
    /// Waits in game time, so it stalls while timeScale is 0.
    /// </summary>
    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
