// A plain stand-in for the Unity engine, which is not on this machine: values, time, keys, dice,
// console and the few components that only carry data. No drawing, no physics, no rotation maths.
namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        /// <summary>
        /// This compares exactly, unlike Unity's operator, which treats nearly equal vectors as
        /// equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && v == this;
        public override int GetHashCode() => (x, y, z).GetHashCode();

        /// <summary>
        /// Here t is not clamped, unlike Unity's Lerp, which clamps it to 0..1.
        /// </summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
    }

    public struct Vector4
    {
        public float x, y, z, w;
    }

    /// <summary>Carries only the angles it is given; a product adds them.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity => new Quaternion();
        public static Quaternion Euler(Vector3 angles) => new Quaternion { eulerAngles = angles };
        public static Quaternion Euler(float x, float y, float z) => Euler(new Vector3(x, y, z));
        public static Quaternion operator *(Quaternion a, Quaternion b) => Euler(a.eulerAngles + b.eulerAngles);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        static System.Random draws = new System.Random();

        public static void InitState(int seed) => draws = new System.Random(seed);
        public static int Range(int min, int max) => draws.Next(min, max);
    }

    public static class Input
    {
        public static bool GetKeyDown(string name) => Engine.keys.Contains(name);
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
        public static void LogError(object message) => System.Console.Error.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>Asks the host to stop; the process goes on.</summary>
        public static void Quit() => Engine.QuitRequested = true;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, unlike Unity, which gives null for a shader it cannot
        /// find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;

        public Material(Shader shader) => this.shader = shader;
        public Material(Material source) : this(source.shader) => name = source.name;
    }

    public class Renderer : Component
    {
        Material shared;
        bool own;

        // Reading it gives this renderer its own copy of the material it was given.
        public Material material
        {
            get
            {
                if (shared != null && !own)
                {
                    // The copy keeps the name as is, unlike Unity, where renderer.material names
                    // its copy with an added (Instance).
                    shared = new Material(shared);
                    own = true;
                }
                return shared;
            }
            set
            {
                shared = value;
                own = false;
            }
        }
    }

    public class Collider : Component { }

    public class Canvas : Component { }
}
