// Stand-in for the Unity engine: objects, components, coroutines and the frame loop that the host (example/) drives.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<GameObject> destroyed = new List<GameObject>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        // Host: a prefab is kept out of the scene; only its clones run
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            objects.Remove(prefab);
            return prefab;
        }

        // Host: one frame at the real time `now`, in seconds
        public static void Frame(float now)
        {
            SceneManager.Load();
            Time.Advance(now);
            foreach (var behaviour in Behaviours())
            {
                if (behaviour.enabled && !behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            foreach (var behaviour in Behaviours())
            {
                if (behaviour.enabled)
                {
                    behaviour.Send("Update");
                }
            }
            foreach (var coroutine in coroutines.ToArray())
            {
                coroutine.Step();
            }
            // Unity runs physics and trigger messages in its fixed step before Update; here they
            // follow Update and the coroutines, once per frame.
            Physics();
            foreach (var gameObject in destroyed)
            {
                objects.Remove(gameObject);
                coroutines.RemoveAll(c => c.owner.gameObject == gameObject);
            }
            destroyed.Clear();
            Input.pressed.Clear();
        }

        internal static void Clear()
        {
            objects.Clear();
            coroutines.Clear();
            touching.Clear();
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void Physics()
        {
            var active = objects.Where(o => o.activeSelf).ToList();
            foreach (var body in active.SelectMany(o => o.components.OfType<Rigidbody2D>()))
            {
                body.velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
                body.transform.position += body.velocity * Time.deltaTime;
            }
            var colliders = active.SelectMany(o => o.components.OfType<Collider2D>()).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Vector3 pa = a.transform.position, pb = b.transform.position;
                    // Overlap is tested on axis-aligned boxes with rotation ignored, and only
                    // OnTriggerEnter2D is sent, where Unity also sends Stay and Exit messages.
                    if (Mathf.Abs(pa.x - pb.x) * 2 < a.size.x + b.size.x && Mathf.Abs(pa.y - pb.y) * 2 < a.size.y + b.size.y
                        && (a.isTrigger || b.isTrigger) && (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null))
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                        {
                            a.gameObject.SendToAll("OnTriggerEnter2D", b);
                            b.gameObject.SendToAll("OnTriggerEnter2D", a);
                        }
                    }
                }
            }
            touching = now;
        }
    }

    public class Object
    {
        public string name;

        public static void Destroy(GameObject obj)
        {
            Engine.destroyed.Add(obj);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The clone is always active and gets none of the original's children, whereas Unity
            // copies the active state and the whole hierarchy.
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => components.OfType<T>()
            .Concat(transform.children.Where(t => t.gameObject.activeSelf).SelectMany(t => t.gameObject.GetComponentsInChildren<T>()))
            .ToArray();

        public void SetActive(bool value)
        {
            // Only this object changes: here, children of an inactive parent keep running, where
            // Unity stops them.
            activeSelf = value;
        }

        internal void SendToAll(string message, params object[] args)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>())
            {
                behaviour.Send(message, args);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 up => new Vector3(-Mathf.Sin(rotation.eulerAngles.z * Mathf.Deg2Rad), Mathf.Cos(rotation.eulerAngles.z * Mathf.Deg2Rad), 0f);

        public Transform GetChild(int index) => children[index];
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        // Message methods are private in the scripts and found by name, as Unity does
        internal void Send(string message, params object[] args)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal System.Func<bool> done;

        public bool isDone => done();
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        int nextFrame;
        float wakeTime;

        internal void Step()
        {
            if (Time.frameCount < nextFrame || Time.time < wakeTime || routine.Current is AsyncOperation operation && !operation.isDone)
            {
                return;
            }
            if (!routine.MoveNext())
            {
                Engine.coroutines.Remove(this);
                return;
            }
            nextFrame = Time.frameCount + 1;
            if (routine.Current is WaitForSeconds wait)
            {
                wakeTime = Time.time + wait.seconds;
            }
        }
    }
}
