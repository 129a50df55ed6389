// Stand-in for the Unity engine's value types, components and services, not the engine: only the
// members that src/, the example and the tests call. Sprite and AudioClip are blank placeholders.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static readonly Vector3 zero = new Vector3(0, 0), up = new Vector3(0, 1), down = new Vector3(0, -1),
            left = new Vector3(-1, 0), right = new Vector3(1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => a * (1 / d);
    }

    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static readonly Vector2 zero = new Vector2(0, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    }

    public struct Bounds {
        public Vector3 center, size;
    }

    public class Camera : Component {
        /// <summary>
        /// Unlike Unity, which looks for the enabled camera tagged MainCamera, this is the last
        /// camera to get OnEnable, whatever its tag.
        /// </summary>
        public static Camera main { get; private set; }
        public float aspect = 16f / 9;
        public float orthographicSize = 5;
        public int pixelHeight = 1080;

        void OnEnable() => main = this;

        /// <summary>Pixels across the orthographic view, y growing upwards.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position) {
            Vector3 view = (position - transform.position) / orthographicSize * (pixelHeight / 2f);
            // The z passes through unchanged, whereas Unity gives the distance from the camera in
            // world units.
            return new Vector3(view.x + aspect * pixelHeight / 2, view.y + pixelHeight / 2f, position.z);
        }
    }

    public class Rigidbody2D : Component {
        /// <summary>
        /// Only this velocity moves a body here, with no gravity, unlike Unity's default gravity
        /// scale of 1.
        /// </summary>
        public Vector2 velocity;
    }

    public class Collider2D : Component {
        public Bounds bounds => new Bounds { center = transform.position, size = ((BoxCollider2D)this).size };
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size;
    }

    public class Collision2D {
        public Transform transform;
    }

    public class Animator : Component {
        /// <summary>The trigger or state last given.</summary>
        public string state;
        public void SetTrigger(string name) => state = name;
        public void Play(string stateName) => state = stateName;
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class AudioSource : Component {
        /// <summary>
        /// This prints the clip's name instead of playing any sound.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => Debug.Log("Sound: " + clip.name);
    }

    public static class Random {
        private static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug {
        public static void Log(object message) => System.Console.WriteLine(message);
        public static void LogError(object message) => System.Console.WriteLine("Error: " + message);
    }

    /// <summary>Pairs kept in a file of the working folder, so they last from one run to the next.</summary>
    public static class PlayerPrefs {
        private const string Path = "PlayerPrefs.txt";

        private static Dictionary<string, string> Load() =>
            File.Exists(Path) ? File.ReadAllLines(Path).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();

        public static string GetString(string key) => Load().TryGetValue(key, out string value) ? value : "";

        public static void SetString(string key, string value) {
            Dictionary<string, string> pairs = Load();
            pairs[key] = value;
            File.WriteAllLines(Path, pairs.Select(p => p.Key + "\t" + p.Value));
        }

        public static void DeleteAll() => File.Delete(Path);
    }
}

namespace UnityEngine.UI {
    public class Image : Component {
        public Sprite sprite;
    }

    public class Text : Component {
        public string text;
    }
}

namespace UnityEngine.EventSystems {
    public class PointerEventData { }

    public interface IPointerDownHandler {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler {
        void OnPointerUp(PointerEventData eventData);
    }
}
