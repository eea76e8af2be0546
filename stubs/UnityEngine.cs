// Stand-in for the game engine's core API (namespace UnityEngine), which can't be had here. It is not
// the engine: it holds the members that the game's scripts call, plus what the host (example/) needs
// to build and run a scene. Engine.cs runs the frames, the plain physics step and the scene loading.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
    }

    public sealed class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Engine.Created(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Refresh();
        }

        public T AddComponent<T>() where T : Component, new() => Attach(new T());

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        internal IEnumerable<Component> Components => components;

        T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            if (component is Behaviour behaviour) Engine.Added(behaviour);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started, live;

        public bool enabled
        {
            get => isEnabled;
            set { isEnabled = value; Engine.Refresh(); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Calls the method of that name after the delay, in scaled game time.</summary>
        public void Invoke(string methodName, float time) => Engine.Schedule(this, methodName, time);

        /// <summary>Whether a call of that name is still waiting.</summary>
        public bool IsInvoking(string methodName) => Engine.Waiting(this, methodName);
    }

    /// <summary>Position is the parent's position plus the local one; a parent's rotation is not applied.</summary>
    public sealed class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Quaternion rotation { get; set; } = new Quaternion(0f, 0f, 0f, 1f);

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        /// <summary>Setting it keeps the world position, as the engine does.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var kept = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = kept;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void Translate(float x, float y, float z, Space relativeTo)
        {
            var move = new Vector3(x, y, z);
            if (relativeTo == Space.Self)
            {
                // v' = v + 2w(q × v) + 2q × (q × v), with q the rotation's vector part
                var q = new Vector3(rotation.x, rotation.y, rotation.z);
                var t = 2f * Cross(q, move);
                move = move + rotation.w * t + Cross(q, t);
            }
            position = position + move;
        }

        static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }

    public sealed class Rigidbody : Component
    {
        internal Vector3 force, acceleration;

        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }

        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z), ForceMode.Force);

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (mode == ForceMode.Force) this.force = this.force + force;
            else acceleration = acceleration + force;
        }
    }

    public class Collider : Component
    {
    }

    /// <summary>An axis-aligned box of the given size, centred on its object's position.</summary>
    public sealed class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);
        public bool isTrigger { get; set; }
    }

    /// <summary>Keeps whether it plays; no particle is drawn here.</summary>
    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => Play(true);
        public void Play(bool withChildren) => Set(true, withChildren);
        public void Stop(bool withChildren) => Set(false, withChildren);

        /// <summary>
        /// Emits nothing here, unlike the engine, which spawns that many particles at once.
        /// </summary>
        public void Emit(int count)
        {
        }

        void Set(bool playing, bool withChildren)
        {
            isPlaying = playing;
            if (!withChildren) return;
            for (int i = 0; i < transform.childCount; i++)
                transform.GetChild(i).GetComponent<ParticleSystem>()?.Set(playing, true);
        }
    }

    /// <summary>Animations are not run here.</summary>
    public sealed class Animator : Behaviour
    {
        public void Play(string stateName)
        {
        }
    }

    public sealed class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    /// <summary>Plays nothing aloud: the clips it plays are noted for the host's screen.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public void Play()
        {
            if (clip != null) Engine.Sound(clip.name);
        }

        /// <summary>
        /// Stops nothing here, because Play starts no sound; the engine stops the clip that is
        /// playing.
        /// </summary>
        public void Stop()
        {
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null) Engine.Sound(clip.name);
        }
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// The engine's Camera.main is the first enabled camera tagged MainCamera. Here no tag or
        /// enabled state is checked: whichever camera is made first becomes main.
        /// </summary>
        public Camera()
        {
            if (main == null) main = this;
        }

        /// <summary>The first camera made in the scene.</summary>
        public static Camera main { get; internal set; }
        public float fieldOfView { get; set; } = 60f;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        /// <summary>
        /// NextDouble stays below 1, so this stub never returns maxInclusive, whereas the engine's
        /// float Range can return it.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)source.NextDouble() * (maxInclusive - minInclusive);

        /// <summary>The upper bound is left out.</summary>
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive > minInclusive ? source.Next(minInclusive, maxExclusive) : minInclusive;
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    /// <summary>
    /// Kept in prefs.txt under persistentDataPath, one KEY=value a line, read on first use and written
    /// by Save.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                {
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        int split = line.IndexOf('=');
                        if (split > 0) values[line.Substring(0, split)] = line.Substring(split + 1);
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key) => GetInt(key, 0);

        public static int GetInt(string key, int defaultValue) =>
            Values.TryGetValue(key, out var text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;

        public static float GetFloat(string key, float defaultValue) =>
            Values.TryGetValue(key, out var text) && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);

        public static void SetFloat(string key, float value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);

        public static void Save() => File.WriteAllLines(FilePath, Values.Select(pair => pair.Key + "=" + pair.Value));

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        /// <summary>Forgets what was read, as a new launch of the program does.</summary>
        internal static void Unload() => values = null;
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>The folder PERSISTENT_DATA_PATH names, else save/ under the working folder; made when missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "save");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 here; the engine reports the real screen or window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Handheld
    {
        /// <summary>
        /// Does nothing here; the engine vibrates a handheld device.
        /// </summary>
        public static void Vibrate()
        {
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(float d, Vector3 a) => new Vector3(d * a.x, d * a.y, d * a.z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }

    public enum Space
    {
        World,
        Self,
    }

    public enum ForceMode
    {
        Force,
        Acceleration,
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is dropped here, so adding a script adds no other component, unlike the engine,
        /// which adds the required component along with it.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    public sealed class WaitForSeconds
    {
        /// <summary>
        /// The delay is dropped here; in the engine, a coroutine that yields this waits that many
        /// scaled seconds.
        /// </summary>
        public WaitForSeconds(float seconds)
        {
        }
    }
}
