// Stand-in for UnityEngine's Input, Touch, Screen, Time, Camera and EventSystems.EventSystem: input
// comes from the player program (Host.SetMouse), the screen is the 750 x 1334 design size and a
// frame lasts 1/30 s.
namespace UnityEngine
{
    public static class Input
    {
        internal static bool down, held, up;

        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount => 0;

        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static Touch GetTouch(int index) => new Touch();

        internal static void EndFrame() => down = up = false;
    }

    public struct Touch
    {
        public TouchPhase phase { get; internal set; }
        public int fingerId { get; internal set; }
    }

    public enum TouchPhase
    {
        Began
    }

    public static class Screen
    {
        public static int width => 750;
        public static int height => 1334;
    }

    public static class Time
    {
        public static float time => (float)Loop.now;
        public static float deltaTime => (float)Loop.dt;
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        // A plain linear map, 100 screen pixels per world unit with the screen centre at the origin:
        // x = (sx - width / 2) / 100, y = (sy - height / 2) / 100, z as given.
        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            new Vector3((position.x - Screen.width / 2f) / 100f, (position.y - Screen.height / 2f) / 100f, position.z);
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        public bool IsPointerOverGameObject() => false;
        public bool IsPointerOverGameObject(int pointerId) => false;
    }
}
