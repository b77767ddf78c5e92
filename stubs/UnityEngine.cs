// A plain stand-in for the Unity engine, not the engine: only what the scripts, the start and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        const float step = 0.02f;
        internal static List<GameObject> scene = new List<GameObject>();
        internal static List<AsyncOperation> loads = new List<AsyncOperation>();
        static double clock;

        /// <summary>
        /// Runs frames: Start once before a script's first Update, Update, LateUpdate, then coroutines.
        /// </summary>
        public static void frame(int count = 1)
        {
            for (int i = 0; i < count; i++)
            {
                Time.deltaTime = step * Time.timeScale;
                Time.time = (float)(clock += Time.deltaTime);
                foreach (AsyncOperation load in loads.ToArray()) load.advance();
                foreach (MonoBehaviour s in scripts()) if (s.live && !s.started) { s.started = true; s.call("Start"); }
                foreach (MonoBehaviour s in scripts()) if (s.live && s.started) s.call("Update");
                foreach (MonoBehaviour s in scripts()) if (s.live && s.started) s.call("LateUpdate");
                foreach (MonoBehaviour s in scripts())
                    foreach (IEnumerator routine in s.routines.ToArray())
                        if (s.live && (!(routine.Current is WaitForSeconds wait) || Time.time >= wait.until) && !routine.MoveNext()) s.routines.Remove(routine);
            }
        }

        static List<MonoBehaviour> scripts()
        {
            return scene.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }
    }

    public class Object
    {
        /// <summary>
        /// A copy in the scene; fields that point into the original point into the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.components.Clear();
            Dictionary<object, object> map = new Dictionary<object, object> { [original] = copy };
            foreach (Component c in original.components)
            {
                Component k = (Component)c.MemberwiseClone();
                if (k is MonoBehaviour b)
                {
                    b.started = false;
                    b.routines = new List<IEnumerator>();
                }
                copy.components.Add(k);
                map[c] = k;
            }
            foreach (Component k in copy.components)
                foreach (FieldInfo f in k.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (f.GetValue(k) is object v && map.TryGetValue(v, out object n)) f.SetValue(k, n);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Only a GameObject is removed, and at once; Unity destroys objects at the end of the
            // frame and also removes a component passed here, which this stub ignores.
            if (obj is GameObject g) Engine.scene.Remove(g);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        internal List<Component> components = new List<Component>();

        /// <summary>
        /// A new object in the scene; with inScene false, a prefab that only Instantiate sees.
        /// </summary>
        public GameObject(bool inScene = true)
        {
            AddComponent<Transform>();
            if (inScene) Engine.scene.Add(this);
        }

        public Transform transform => (Transform)components[0];

        /// <summary>
        /// Only the flag changes, whereas Unity would also call OnEnable or OnDisable on the
        /// object's scripts.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        /// <summary>
        /// Only this object's own components are searched, unlike Unity, which also looks in
        /// children.
        /// </summary>
        public T GetComponentInChildren<T>() { return components.OfType<T>().FirstOrDefault(); }

        /// <summary>
        /// A method name that no script has is passed over silently; Unity by default logs an error
        /// when a message finds no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour s in components.OfType<MonoBehaviour>().ToList()) s.call(methodName, value);
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.scene.Where(g => g.activeSelf && g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        internal bool live => gameObject.activeSelf && Engine.scene.Contains(gameObject);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        internal List<IEnumerator> routines = new List<IEnumerator>();

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) routines.Add(routine);
        }

        internal void call(string methodName, object value = null)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null) m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;

        float yaw => rotation.y * Mathf.Deg2Rad;
        public Vector3 forward => new Vector3(Mathf.Sin(yaw), 0, (float)Math.Cos(yaw));

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            rotation.y = (float)Math.Atan2(d.x, d.z) / Mathf.Deg2Rad;
        }

        public void Translate(Vector3 translation)
        {
            Vector3 right = new Vector3(forward.z, 0, -forward.x);
            position = position + right * translation.x + new Vector3(0, translation.y, 0) + forward * translation.z;
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) { Vector3 d = a - b; return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }
    }

    /// <summary>
    /// A turn of y degrees about the vertical axis, the only one the stand-in keeps.
    /// </summary>
    public struct Quaternion
    {
        public float y;
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { y = y };
    }

    public struct Color
    {
        public float a;
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)Math.PI / 180;
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Clamp01(float value) => Math.Clamp(value, 0, 1);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, float> floats = new Dictionary<string, float>();
        /// <summary>
        /// Values live in memory for this run only, unlike Unity, which keeps them between runs.
        /// </summary>
        public static float GetFloat(string key) => floats.GetValueOrDefault(key);
        public static void SetFloat(string key, float value) { floats[key] = value; }
    }

    public static class Time
    {
        public static float time, deltaTime, timeScale = 1;
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class AudioSource : Component
    {
        public float maxDistance = 500;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Once set, isPlaying stays true; in Unity it turns false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class Collider : Component { }

    public class Material
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) => floats.GetValueOrDefault(name);
    }

    public static class RenderSettings
    {
        public static Material skybox = new Material();
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    public class SerializeField : Attribute { }

    public class WaitForSeconds
    {
        internal float until;
        public WaitForSeconds(float seconds) { until = Time.time + seconds; }
    }

    public class AsyncOperation
    {
        public float progress;
        public bool isDone;
        internal string sceneName;

        internal void advance()
        {
            if (progress < 0.9f) progress = Math.Min(progress + 0.3f, 0.9f);
            else
            {
                Engine.loads.Remove(this);
                SceneManager.LoadScene(sceneName);
                isDone = true;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static Scene active;

        public static void LoadScene(string sceneName)
        {
            // Objects are cleared and the name changes at once; Unity replaces the scene on the
            // next frame.
            Engine.scene.Clear();
            active.name = sceneName;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation load = new AsyncOperation { sceneName = sceneName };
            Engine.loads.Add(load);
            return load;
        }

        public static Scene GetActiveScene() => active;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Slider : Component
    {
        public float value;
    }

    public class Image : Component
    {
        public Color color;
    }
}
