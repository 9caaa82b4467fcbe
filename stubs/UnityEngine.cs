// Stand-in for the Unity engine (UnityEngine): game objects and components run frame by frame with
// Engine.Step. No rendering or sound; physics is rays against boxes and velocity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        internal static readonly List<(Object target, float time)> pending = new();

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // In this stub the copy keeps the original's name and is always made active. Unity
            // appends "(Clone)" to the name and keeps the original's active state.
            GameObject copy = Copy(original as GameObject, null);
            copy.SetActive(true);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy as T;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.SetActive(original.activeSelf);
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            foreach (Component c in original.components)
            {
                Component component = (Component)Activator.CreateInstance(c.GetType());
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (t != typeof(MonoBehaviour))
                            f.SetValue(component, f.GetValue(c));
                copy.Attach(component);
            }
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, copy.transform);
            return copy;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            if (obj)
                pending.Add((obj, Time.time + t));
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new();
        internal readonly List<Component> components = new();
        public Transform transform { get; }
        /// <summary>
        /// Any tag is accepted here, whereas Unity throws when a tag is not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            all.Add(this);
        }

        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes in this stub. Unity also calls OnEnable or OnDisable, and Awake on
        /// the first activation.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string value) => tag == value;
        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            // In this stub Awake and OnEnable run at once, even on an inactive object. Unity waits
            // until the object becomes active.
            component.gameObject = this;
            components.Add(component);
            (component as MonoBehaviour)?.Wake();
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
                if (b.Live)
                    b.Call(methodName, value);
        }

        /// <summary>
        /// No OnDisable or OnDestroy is sent to the object's scripts, unlike in Unity.
        /// </summary>
        internal override void DestroyNow()
        {
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.DestroyNow();
            foreach (Component c in components)
                c.destroyed = true;
            transform.SetParent(null);
            all.Remove(this);
            destroyed = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public bool CompareTag(string value) => gameObject.CompareTag(value);

        internal override void DestroyNow()
        {
            gameObject.components.Remove(this);
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;

        internal void Wake()
        {
            Call("Awake", null);
            Call("OnEnable", null);
        }

        internal void Call(string message, object value)
        {
            MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                SetParent(value);
                position = p;
                rotation = r;
            }
        }

        internal void SetParent(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Transform GetChild(int index) => children[index];
        public Vector3 TransformPoint(float x, float y, float z) => position + rotation * new Vector3(x, y, z);
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Transform target, Vector3 worldUp) => rotation = Quaternion.LookRotation(target.position - position, worldUp);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    // The host's entry point: it runs the scene one frame at a time.
    public static class Engine
    {
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && b.Live)
                {
                    b.started = true;
                    b.Call("Start", null);
                }
            // FixedUpdate runs exactly once per step in this stub. Unity runs it as many times as
            // fixed timesteps fit into the elapsed time.
            Send("FixedUpdate");
            foreach (GameObject g in GameObject.all.ToArray())
            {
                Rigidbody body = g.GetComponent<Rigidbody>();
                if (body && g.activeInHierarchy)
                    g.transform.position = g.transform.position + body.velocity * deltaTime;
            }
            // No LateUpdate follows, unlike Unity, which calls it after every Update.
            Send("Update");
            foreach (var p in Object.pending.ToArray())
                if (p.time <= Time.time)
                {
                    Object.pending.Remove(p);
                    p.target.DestroyNow();
                }
        }

        // Empties the scene and sets the clock back to 0, for a host that builds a new scene.
        public static void Clear()
        {
            GameObject.all.Clear();
            Object.pending.Clear();
            Time.time = 0;
            Time.frameCount = 0;
        }

        static MonoBehaviour[] Behaviours() => GameObject.all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();

        static void Send(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && b.Live)
                    b.Call(message, null);
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Vector3 point;
    }

    public static class Physics
    {
        /// <summary>
        /// The default mask of -1 includes the Ignore Raycast layer, which Unity's default mask
        /// leaves out.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = -1)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float nearest = maxDistance;
            foreach (GameObject g in GameObject.all.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0))
                foreach (Collider c in g.components.OfType<Collider>().Where(c => c.enabled))
                {
                    // Boxes are axis-aligned and sized by size alone, whereas Unity turns a
                    // BoxCollider with its object's rotation and scale.
                    float enter = Enter(origin, d, g.transform.position, c.size);
                    if (enter > 0 && enter <= nearest)
                    {
                        nearest = enter;
                        hitInfo = new RaycastHit { transform = g.transform, point = origin + d * enter };
                    }
                }
            return hitInfo.transform != null;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) =>
            Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);

        // Distance along the ray at which it enters the box, or -1 when it misses it or starts inside.
        static float Enter(Vector3 o, Vector3 d, Vector3 centre, Vector3 size)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            void Slab(float origin, float direction, float middle, float width)
            {
                float t1 = (middle - width / 2 - origin) / direction, t2 = (middle + width / 2 - origin) / direction;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            Slab(o.x, d.x, centre.x, size.x);
            Slab(o.y, d.y, centre.y, size.y);
            Slab(o.z, d.z, centre.z, size.z);
            return near <= far && near > 0 ? near : -1;
        }
    }

    public class Collider : Behaviour
    {
        public Vector3 size = Vector3.one;
    }

    public class BoxCollider : Collider
    {
    }

    public class CapsuleCollider : Collider
    {
    }

    // What the host hands to OnCollisionEnter: the other object's transform.
    public class Collision
    {
        public Transform transform;
    }

    public enum ForceMode
    {
        Impulse
    }

    // A body of mass 1: an impulse adds itself to the velocity, which Engine.Step moves it by.
    public class Rigidbody : Component
    {
        /// <summary>
        /// No gravity acts in this stub, while a Unity Rigidbody falls under gravity by default.
        /// </summary>
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity = velocity + force;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public EmissionModule emission { get; } = new EmissionModule();

        // A class, so that a rate set on a copy of emission is the system's.
        public class EmissionModule
        {
            public float rate;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        public bool mute;

        public void Play()
        {
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Here isPlaying turns true even with no clip and never turns false. Unity's Play needs a
        /// clip, and isPlaying turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// This does nothing here, whereas Unity sets the trigger parameter on the animator.
        /// </summary>
        public void SetTrigger(string name)
        {
        }
    }

    public class Camera : Behaviour
    {
    }

    public class HideInInspector : Attribute
    {
    }
}

namespace UnityEngine.Events
{
}
