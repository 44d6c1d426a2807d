// Stand-in for the game engine (UnityEngine): frames, input, the GUI, resources, saved
// preferences, level loading and the Android Java calls. Engine is the host's side: the start
// program and the tests load scenes, run frames, tap and press keys through it, and everything
// that a player would see or hear is printed as one line, after Time.realtimeSinceStartup.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The host's scenes: builds the scene of that index and returns its name.</summary>
        public static Func<int, string> BuildScene;
        public static readonly List<string> Log = new List<string>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static int pendingLoad = -1;
        static float fixedTime;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static string lastScreen = "";
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Print(string text)
        {
            string line = $"{Time.realtimeSinceStartup:0.00} {text}";
            Log.Add(line);
            Console.WriteLine(line);
        }

        public static void Load(int index)
        {
            objects.Clear();
            touching.Clear();
            pendingLoad = -1;
            lastScreen = "";
            Application.loadedLevel = index;
            Application.loadedLevelName = BuildScene(index);
            Print($"load {index} {Application.loadedLevelName}");
        }

        public static void Frame()
        {
            Time.realtimeSinceStartup += 1f / 60;
            Time.deltaTime = Time.timeScale / 60;
            Time.time += Time.deltaTime;
            foreach (var behaviour in Active<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start", null);
            }
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
            {
                SendAll("FixedUpdate");
                Triggers();
            }
            SendAll("Update");
            GUI.drawn.Clear();
            SendAll("OnGUI");
            string screen = string.Join(" ", GUI.drawn);
            if (screen != lastScreen) Print("screen " + screen);
            lastScreen = screen;
            Input.touches.Clear();
            Input.key = null;
            GUI.click = null;
            if (pendingLoad >= 0) Load(pendingLoad);
        }

        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Frame();
        }

        /// <summary>A touch and a GUI click on the next frame, at pixels from the top left.</summary>
        public static void Tap(float x, float y)
        {
            // A touch lasts a single frame and only ever has phase Began, while Unity keeps
            // reporting a touch through later phases until the finger lifts.
            Input.touches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(x, Screen.height - y) });
            GUI.click = new Vector2(x, y);
        }

        public static void Key(KeyCode key) => Input.key = key;

        public static void Look()
        {
            foreach (var renderer in Active<Renderer>().Where(r => r.enabled))
                Print($"look {renderer.name} {renderer.transform.position.x:0.0} {renderer.transform.position.z:0.0} {renderer.material.color}");
        }

        internal static List<T> Active<T>() => objects.Where(o => o.active).SelectMany(o => o.components).OfType<T>().ToList();

        internal static void Send(GameObject target, string message, object argument)
        {
            if (!target.active) return;
            foreach (var behaviour in target.components.OfType<MonoBehaviour>().ToList())
                if (behaviour.enabled) Call(behaviour, message, argument);
        }

        static void SendAll(string message)
        {
            foreach (var target in objects.ToList()) Send(target, message, null);
        }

        static void Call(MonoBehaviour target, string message, object argument)
        {
            var key = (target.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                // As in the engine, a script's exception is reported and the frame goes on.
                Print($"error {target.name}.{message}: {e.InnerException.Message}");
            }
        }

        /// <summary>Exits are sent before enters, each to both objects of the pair.</summary>
        static void Triggers()
        {
            // Any two active colliders that overlap get trigger messages here, whereas Unity needs
            // one of them to be a trigger and one to carry a Rigidbody.
            var colliders = Active<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].Overlaps(colliders[j])) now.Add((colliders[i], colliders[j]));
            foreach (var (a, b) in touching.Except(now).ToList())
            {
                Send(a.gameObject, "OnTriggerExit", b);
                Send(b.gameObject, "OnTriggerExit", a);
            }
            foreach (var (a, b) in now.Except(touching).ToList())
            {
                Send(a.gameObject, "OnTriggerEnter", b);
                Send(b.gameObject, "OnTriggerEnter", a);
            }
            touching = now;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 and read-only, whereas Unity lets scripts set fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
    }

    public static class Screen
    {
        /// <summary>
        /// Always 1280 by 720, while Unity reports the size of the actual display.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public enum TouchPhase { Began }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public enum KeyCode { Escape, Home, Menu }

    public static class Input
    {
        internal static readonly List<Touch> touches = new List<Touch>();
        internal static KeyCode? key;
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        /// <summary>
        /// True only on the frame after Engine.Key, while Unity's GetKey stays true for as long as
        /// the key is held.
        /// </summary>
        public static bool GetKey(KeyCode code) => key == code;
    }

    public enum RuntimePlatform { Android }

    public static class Application
    {
        /// <summary>
        /// Always Android, while Unity reports the platform the game runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; }
        /// <summary>The scene is emptied and the host's scene built at the end of the frame.</summary>
        public static void LoadLevel(int index) => Engine.pendingLoad = index;
    }

    public enum TextAnchor { UpperLeft, MiddleCenter }

    public class GUIStyleState
    {
        public Color textColor;
        public Texture2D background;
    }

    public class GUIStyle
    {
        public Font font;
        public int fontSize;
        public TextAnchor alignment;
        public GUIStyleState normal = new GUIStyleState();
    }

    /// <summary>Records what a frame draws: label texts and [name] for each texture.</summary>
    public static class GUI
    {
        public static Color color = Color.white;
        internal static readonly List<string> drawn = new List<string>();
        internal static Vector2? click;

        public static void Label(Rect position, string text, GUIStyle style) => Draw(text, null);
        public static void Box(Rect position, string text, GUIStyle style) => Draw(text, style.normal.background);
        public static bool Button(Rect position, string text, GUIStyle style) => Draw(text, style.normal.background) && position.Contains(click.Value);
        public static bool Button(Rect position, Texture image, GUIStyle style) => Draw(null, image ?? style.normal.background) && position.Contains(click.Value);

        static bool Draw(string text, Texture image)
        {
            if (!string.IsNullOrEmpty(text)) drawn.Add(text);
            if (image != null) drawn.Add("[" + image.name + "]");
            return click.HasValue;
        }
    }

    /// <summary>Finds the placeholder file Resources/&lt;path&gt;.* next to the program.</summary>
    public static class Resources
    {
        public static Object Load(string path) => Load(path, null);

        /// <summary>
        /// The type argument is ignored, while Unity returns only an asset of the requested type.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string name = Path.GetFileName(path);
            if (!Directory.Exists(folder)) return null;
            foreach (var file in Directory.GetFiles(folder, name + ".*"))
                switch (Path.GetExtension(file))
                {
                    case ".png": return new Texture2D { name = name };
                    case ".wav": return new AudioClip { name = name };
                    case ".ttf": return new Font { name = name };
                }
            return null;
        }
    }

    /// <summary>Saved as key=value lines in PlayerPrefs.txt in the working folder.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, int> values, saved;

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(FileName))
                        foreach (var line in File.ReadAllLines(FileName))
                            values[line.Split('=')[0]] = int.Parse(line.Split('=')[1]);
                    saved = new Dictionary<string, int>(values);
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;

        public static void Save()
        {
            File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value));
            foreach (var p in Values.Where(p => !saved.TryGetValue(p.Key, out int old) || old != p.Value))
                Engine.Print($"prefs {p.Key}={p.Value}");
            saved = new Dictionary<string, int>(Values);
        }

        public static void DeleteAll()
        {
            values = null;
            File.Delete(FileName);
        }
    }

    /// <summary>There is no Java here: each call is printed with its class, method and arguments.</summary>
    public static class AndroidJNI
    {
        public static int AttachCurrentThread()
        {
            Engine.Print("java AttachCurrentThread");
            // Always 0 here, without attaching anything.
            return 0;
        }
    }

    public class AndroidJavaObject
    {
        protected string className;
        protected AndroidJavaObject() { }

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Engine.Print($"java new {className}({string.Join(", ", args)})");
        }

        public T GetStatic<T>(string field)
        {
            Engine.Print($"java {className}.{field}");
            // Returns a new object named after the field rather than the Java field's value, as
            // Unity would.
            return (T)(object)new AndroidJavaObject { className = field };
        }

        public void Call(string method, params object[] args) => Engine.Print($"java {className}.{method}({string.Join(", ", args)})");
        public override string ToString() => className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            this.className = className;
            Engine.Print($"java class {className}");
        }
    }
}
