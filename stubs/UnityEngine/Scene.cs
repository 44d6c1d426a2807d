// Stand-in for the game engine (UnityEngine): the scene's objects and their components, only the
// members that the scripts in src/ call. No renderer and no sound: what would be seen or heard is
// printed by Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
    }

    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool active = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        /// <summary>
        /// Inactive objects are searched too, while Unity returns a component only from an active
        /// GameObject.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform)
                found = found ?? child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (Transform child in transform) child.gameObject.SetActiveRecursively(state);
        }

        public Animation animation => GetComponent<Animation>();
        /// <summary>
        /// A message with no receiver does nothing here, while Unity's default logs an error.
        /// </summary>
        public void SendMessage(string message) => Engine.Send(this, message, null);
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.active && o.name == name);
        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.active && o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        // The engine's old alias of the object's active flag.
        public bool active { get => gameObject.active; set => gameObject.active = value; }
        public Renderer renderer => GetComponent<Renderer>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Animation animation => GetComponent<Animation>();
        public AudioSource audio => GetComponent<AudioSource>();
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public void SendMessage(string message) => gameObject.SendMessage(message);
    }

    /// <summary>World position and rotation only: moving a parent does not move its children.</summary>
    public class Transform : Component, IEnumerable
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.Euler(0, 0, 0);
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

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

        public Transform Find(string path)
        {
            Transform found = this;
            foreach (var part in path.Split('/'))
                found = found?.children.FirstOrDefault(c => c.name == part);
            return found;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class Rigidbody : Component
    {
        public Quaternion rotation => transform.rotation;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        // One colour stands for every colour property of the shader.
        public void SetColor(string property, Color value) => color = value;
        public void SetTexture(string property, Texture value) => mainTexture = value;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class Animation : Behaviour
    {
        /// <summary>How long every clip plays, in seconds of scaled time; the scene sets it.</summary>
        public float length;
        float end = -1;
        public bool isPlaying => Time.time < end;

        /// <summary>
        /// Any clip name plays for length seconds and nothing is returned, while Unity plays only a
        /// clip the component holds.
        /// </summary>
        public void Play(string clip)
        {
            Engine.Print($"animation {name} {clip}");
            end = Time.time + length;
        }
    }

    public class AudioClip : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Font : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        /// <summary>
        /// volume and AudioListener settings are ignored: the clip name is printed whatever they
        /// are.
        /// </summary>
        public void Play() => PlayClipAtPoint(clip, transform.position);

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            if (clip != null) Engine.Print("sound " + clip.name);
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
        public static bool pause;
    }

    /// <summary>Perspective, looking straight down (-y) from its position, screen up = +z.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>
        /// The camera's rotation and the pixel's z are ignored, while Unity builds the ray from the
        /// camera's orientation.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pixel)
        {
            float tan = (float)Math.Tan(fieldOfView * Math.PI / 360);
            var direction = new Vector3((pixel.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height, -1, (pixel.y / Screen.height * 2 - 1) * tan);
            return new Ray(transform.position, direction * (1 / (float)Math.Sqrt(Vector3.Dot(direction, direction))));
        }
    }

    /// <summary>An axis-aligned box of its size around its transform's position.</summary>
    public class Collider : Component
    {
        public Vector3 size;

        /// <summary>
        /// Rotation is ignored, so the box keeps the world axes whatever its yaw, unlike Unity's
        /// BoxCollider, which turns with its transform.
        /// </summary>
        internal bool Overlaps(Collider other)
        {
            for (int i = 0; i < 3; i++)
                if (Math.Abs(transform.position[i] - other.transform.position[i]) * 2 >= size[i] + other.size[i]) return false;
            return true;
        }

        /// <summary>The distance along the ray to the box, or -1 where the ray misses it.</summary>
        internal float Hit(Ray ray)
        {
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float low = transform.position[i] - size[i] / 2, high = low + size[i];
                float origin = ray.origin[i], step = ray.direction[i];
                if (step == 0)
                {
                    if (origin < low || origin > high) return -1;
                    continue;
                }
                float a = (low - origin) / step, b = (high - origin) / step;
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
                if (near > far) return -1;
            }
            // A ray starting inside a box hits it at distance 0 here, while Unity's Raycast skips
            // colliders it starts inside.
            return near;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
        {
            hit = default;
            foreach (var collider in Engine.Active<Collider>())
            {
                float t = collider.Hit(ray);
                if (t >= 0 && t <= distance)
                {
                    distance = t;
                    hit.collider = collider;
                }
            }
            return hit.collider != null;
        }
    }
}
