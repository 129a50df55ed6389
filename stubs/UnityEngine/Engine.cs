// Stand-in for the Unity engine's scene and frame loop, not the engine: only what src/, the
// example and the tests call. Message methods are found by name, private ones too.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name;

        /// <summary>
        /// Only a GameObject fits here, since a component throws InvalidCastException, and no
        /// OnDestroy is sent, unlike Unity.
        /// </summary>
        public static void Destroy(Object obj) => Engine.destroyed.Add((GameObject)obj);

        /// <summary>An active copy of a prefab, its behaviours copied and bound to the copy.</summary>
        public static GameObject Instantiate(GameObject original) {
            // Unlike Unity, the copy gets no children and is always active, even when made from an
            // inactive prefab.
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = original.transform.position;
            foreach (Component c in original.components) {
                copy.Add((Component)c.MemberwiseClone());
            }
            return copy;
        }
    }

    public class Component : Object {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.Cast<Transform>().Select(t => t.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        internal void Send(string message, params object[] args) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    public class MonoBehaviour : Component {
        internal bool started;
    }

    public class Transform : Component, IEnumerable {
        private Transform _parent;
        private List<Transform> children = new List<Transform>();
        public Vector3 localPosition;

        public Transform parent {
            get => _parent;
            // Unlike Unity, which keeps the world position on reparenting, this keeps
            // localPosition.
            set { _parent?.children.Remove(this); _parent = value; value?.children.Add(this); }
        }

        public Vector3 position {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void Translate(Vector3 translation) => localPosition += translation;

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class GameObject : Object {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name) {
            this.name = name;
            transform = new Transform { gameObject = this };
            all.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component c) {
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy) {
                c.Send("OnEnable");
            }
            return c;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Only this object's own components hear OnEnable or OnDisable, even under an inactive
        /// parent, whereas Unity follows activeInHierarchy and reaches the children too.
        /// </summary>
        public void SetActive(bool value) {
            if (value != activeSelf) {
                activeSelf = value;
                Send(value ? "OnEnable" : "OnDisable");
            }
        }

        internal void Send(string message, params object[] args) => components.ToList().ForEach(c => c.Send(message, args));

        public void BroadcastMessage(string message) {
            if (activeInHierarchy) {
                Send(message);
                transform.Cast<Transform>().ToList().ForEach(t => t.gameObject.BroadcastMessage(message));
            }
        }

        public static GameObject Find(string name) => all.FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) => all.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);

        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
    }

    public static class Time {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    /// <summary>The engine's part: runs frames and empties the scene.</summary>
    public static class Engine {
        internal static HashSet<GameObject> destroyed = new HashSet<GameObject>();
        private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        public static void Clear() {
            GameObject.all.Clear();
            destroyed.Clear();
            contacts.Clear();
            Time.time = 0;
        }

        /// <summary>One frame: Start, FixedUpdate, physics, Update, then the destroyed objects go.</summary>
        public static void Frame(float deltaTime) {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => !b.started)) {
                b.started = true;
                b.Send("Start");
            }
            // FixedUpdate runs once per frame with the frame's deltaTime, not on Unity's fixed
            // step.
            Each("FixedUpdate");
            foreach (Rigidbody2D body in Active<Rigidbody2D>()) {
                body.transform.position += (Vector3)body.velocity * deltaTime;
            }
            Collide();
            Each("Update");
            foreach (GameObject g in destroyed) {
                g.transform.parent = null;
                GameObject.all.Remove(g);
            }
            destroyed.Clear();
        }

        private static List<T> Active<T>() => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToList();

        private static void Each(string message) {
            foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => b.gameObject.activeInHierarchy)) {
                b.Send(message);
            }
        }

        /// <summary>Contacts that begin this frame send OnCollisionEnter2D to both objects.</summary>
        private static void Collide() {
            // Only overlapping boxes are checked: bodies pass through each other, and no
            // OnCollisionStay2D or OnCollisionExit2D is sent.
            List<Collider2D> colliders = Active<Collider2D>();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++) {
                for (int j = i + 1; j < colliders.Count; j++) {
                    Collider2D a = colliders[i], b = colliders[j];
                    Bounds x = a.bounds, y = b.bounds;
                    if ((a.GetComponent<Rigidbody2D>() ?? b.GetComponent<Rigidbody2D>()) != null
                        && System.Math.Abs(x.center.x - y.center.x) * 2 < x.size.x + y.size.x
                        && System.Math.Abs(x.center.y - y.center.y) * 2 < x.size.y + y.size.y
                        && now.Add((a, b)) && !contacts.Contains((a, b))) {
                        a.gameObject.Send("OnCollisionEnter2D", new Collision2D { transform = b.transform });
                        b.gameObject.Send("OnCollisionEnter2D", new Collision2D { transform = a.transform });
                    }
                }
            }
            contacts = now;
        }
    }
}
