// Stand-in for Unity's camera, sprite, audio, particle and input components (see Object.cs). Nothing is
// drawn or played: they hold the values the scripts set. Input holds the host's clicks.
using System.Linq;

namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
    }

    public class ParticleSystem : Component
    {
        internal bool emissionEnabled;

        public EmissionModule emission => new EmissionModule(this);

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) => this.system = system;

            public bool enabled
            {
                get => system.emissionEnabled;
                set => system.emissionEnabled = value;
            }
        }
    }

    /// <summary>An orthographic camera: orthographicSize world units fill half the screen's height.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => EngineHost.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

        float PixelsPerUnit => Screen.height / (2 * orthographicSize);

        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(
            transform.position.x + (position.x - Screen.width / 2f) / PixelsPerUnit,
            transform.position.y + (position.y - Screen.height / 2f) / PixelsPerUnit,
            transform.position.z + position.z);

        public Vector3 WorldToScreenPoint(Vector3 position) => new Vector3(
            Screen.width / 2f + (position.x - transform.position.x) * PixelsPerUnit,
            Screen.height / 2f + (position.y - transform.position.y) * PixelsPerUnit,
            position.z - transform.position.z);
    }

    public enum TouchPhase
    {
        Began
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>The host's click is a mouse press at a screen point, down for one frame; there is no touch.</summary>
    public static class Input
    {
        internal static int mouseDownFrame = -1;

        public static Vector3 mousePosition { get; internal set; }

        public static int touchCount => 0;

        public static Touch GetTouch(int index) => default;

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDownFrame == EngineHost.frameCount;
    }
}
