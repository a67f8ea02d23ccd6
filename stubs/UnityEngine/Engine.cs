// Stand-in for the Unity engine (not Unity's code): the host's frame loop, time, input,
// coroutines, resources and logging, with the few calls the example needs to drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// The frame loop: Start, Update in the order the scripts woke, coroutines, drawing with
    /// OnWillRenderObject and OnRenderObject, then deferred destroys and the scene load.
    /// </summary>
    public static class Engine
    {
        public const float frameTime = 1f / 60f;
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> toDestroy = new List<Object>();
        internal static bool building;
        internal static int frameCount;
        static bool showing;

        /// <summary>
        /// Destroys every object, kept ones too, and sets time and input back to the start.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToList())
                DestroyNow(root);
            behaviours.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            Input.keysDown.Clear();
            SceneManager.pending = null;
            Time.time = 0;
            Time.timeScale = 1;
        }

        public static void Frame()
        {
            frameCount++;
            // Each frame advances a fixed 1/60 s scaled by timeScale in this stub, unlike Unity,
            // where deltaTime follows the real frame length.
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Running())
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            // Only Update is called in this stub; Unity also calls LateUpdate after every script's
            // Update, and FixedUpdate on its own fixed step.
            foreach (MonoBehaviour behaviour in Running())
                if (behaviour.started && IsRunning(behaviour))
                    Call(behaviour, "Update");
            foreach (Coroutine coroutine in coroutines.ToList())
                if (!coroutine.Step())
                    coroutines.Remove(coroutine);
            Draw();
            Input.keysDown.Clear();
            foreach (Object obj in toDestroy.ToList())
                DestroyNow(obj);
            toDestroy.Clear();
            SceneManager.LoadPending();
        }

        /// <summary>
        /// The next frame prints what it draws.
        /// </summary>
        public static void Show()
        {
            showing = true;
        }

        static void Draw()
        {
            List<GameObject> drawn = new List<GameObject>();
            foreach (GameObject root in roots)
                Collect(root, drawn);
            Camera.current = drawn.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
            foreach (GameObject obj in drawn.Where(o => o.GetComponent<Renderer>() != null))
                CallAll(obj, "OnWillRenderObject");
            if (showing)
            {
                foreach (GameObject obj in drawn)
                {
                    string line = Describe(obj);
                    if (line != "")
                        Console.WriteLine("  " + obj.name + " " + obj.transform.position + line);
                }
            }
            foreach (GameObject obj in drawn.Where(o => o.GetComponent<Renderer>() != null))
                CallAll(obj, "OnRenderObject");
            Camera.current = null;
            showing = false;
        }

        static void Collect(GameObject obj, List<GameObject> drawn)
        {
            if (!obj.activeSelf)
                return;
            drawn.Add(obj);
            foreach (Transform child in obj.transform.children)
                Collect(child.gameObject, drawn);
        }

        static string Describe(GameObject obj)
        {
            string line = "";
            Renderer renderer = obj.GetComponent<Renderer>();
            if (renderer is SpriteRenderer spriteRenderer)
                line += " sprite " + spriteRenderer.sprite?.name + " " + spriteRenderer.color;
            else if (renderer != null)
                line += " " + renderer.material.color;
            Text text = obj.GetComponent<Text>();
            if (text != null)
                line += " text \"" + text.text.Replace("\n", " | ") + "\" " + text.color;
            Image image = obj.GetComponent<Image>();
            if (image != null)
                line += " image " + (image.overrideSprite ?? image.sprite)?.name + " fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture);
            Button button = obj.GetComponent<Button>();
            if (button != null)
                line += button.interactable ? " button" : " button (disabled)";
            return line;
        }

        static List<MonoBehaviour> Running()
        {
            return behaviours.Where(IsRunning).ToList();
        }

        static bool IsRunning(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Awake and OnEnable, once the object is active in the loaded scene and no scene is being
        /// built.
        /// </summary>
        internal static void Wake(MonoBehaviour behaviour)
        {
            if (building || behaviour.awoken || !behaviour.gameObject.activeInHierarchy || !InScene(behaviour.gameObject))
                return;
            behaviour.awoken = true;
            behaviours.Add(behaviour);
            Call(behaviour, "Awake");
            Call(behaviour, "OnEnable");
        }

        internal static void Wake(GameObject obj, bool reenable)
        {
            if (building || !obj.activeInHierarchy || !InScene(obj))
                return;
            foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().ToList())
            {
                if (!behaviour.awoken)
                    Wake(behaviour);
                else if (reenable)
                    Call(behaviour, "OnEnable");
            }
            foreach (Transform child in obj.transform.children.ToList())
                Wake(child.gameObject, reenable);
        }

        static bool InScene(GameObject obj)
        {
            while (obj.transform.parent != null)
                obj = obj.transform.parent.gameObject;
            return roots.Contains(obj);
        }

        /// <summary>
        /// Destroying calls neither OnDisable nor OnDestroy in this stub, unlike Unity, which calls
        /// both on destroyed scripts.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject gameObject)
            {
                gameObject.transform.Detach();
                MarkDestroyed(gameObject);
            }
            else
            {
                obj.destroyed = true;
                ((Component)obj).gameObject.components.Remove((Component)obj);
                behaviours.Remove(obj as MonoBehaviour);
            }
        }

        static void MarkDestroyed(GameObject obj)
        {
            obj.destroyed = true;
            obj.transform.destroyed = true;
            foreach (Component component in obj.components)
            {
                component.destroyed = true;
                behaviours.Remove(component as MonoBehaviour);
            }
            foreach (Transform child in obj.transform.children)
                MarkDestroyed(child.gameObject);
        }

        static void CallAll(GameObject obj, string method)
        {
            foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToList())
                Call(behaviour, method);
        }

        /// <summary>
        /// A script's exception is printed as an error and the frame goes on, as in Unity.
        /// </summary>
        static void Call(MonoBehaviour behaviour, string method)
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                info?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode
    {
        Tab = 9,
        Return = 13,
        Escape = 27
    }

    public static class Input
    {
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// <summary>
        /// Settable here so the example can place the pointer, unlike Unity, where mousePosition is
        /// read-only.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        /// <summary>
        /// Stand-in call: the key is down in the next frame only.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }
    }

    public class Coroutine
    {
        MonoBehaviour owner;
        IEnumerator routine;
        float resumeAt;
        int lastFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        /// <summary>
        /// Runs to the next yield at most once a frame; false once the routine has ended or its
        /// object is gone.
        /// </summary>
        internal bool Step()
        {
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
                return false;
            if (Time.time < resumeAt || lastFrame == Engine.frameCount)
                return true;
            lastFrame = Engine.frameCount;
            try
            {
                if (!routine.MoveNext())
                    return false;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
            // Only WaitForSeconds delays the routine in this stub; any other yielded value resumes
            // it next frame, unlike Unity, which waits for a yielded Coroutine to finish.
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            resumeAt = wait == null ? 0 : Time.time + wait.seconds;
            return true;
        }
    }

    /// <summary>
    /// Waits in scaled time, so a paused game waits.
    /// </summary>
    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>
        /// Stand-in call: registers a prefab, sprite or clip under its path. A prefab leaves the
        /// scene, so Find does not see it and its scripts do not run until it is instantiated.
        /// </summary>
        public static void Add(string path, Object asset)
        {
            if (asset is GameObject prefab)
                Engine.roots.Remove(prefab);
            assets[path] = asset;
        }

        public static Object Load(string path)
        {
            return Load<Object>(path);
        }

        /// <summary>
        /// A TextAsset is read from the Resources folder beside the program, as path.xml.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (assets.TryGetValue(path, out Object asset))
                return asset as T;
            // A text asset is found only as path.xml in this stub, unlike Unity, which also loads
            // other text extensions such as .txt and .json.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml");
            return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } as T : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            MethodBase method = new StackTrace(exception).GetFrame(0)?.GetMethod();
            Console.WriteLine("Error: " + exception.GetType().Name + ": " + exception.Message + " (in " + method?.DeclaringType?.Name + "." + method?.Name + ")");
        }
    }

    public static class QualitySettings
    {
        /// <summary>
        /// Setting this changes nothing in this stub, unlike Unity, where it sets how many vertical
        /// syncs pass between frames.
        /// </summary>
        public static int vSyncCount { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pending;
        static Scene active;

        /// <summary>
        /// Stand-in call: the code that builds a scene stands in for the scene's file.
        /// </summary>
        public static void AddScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// At the end of the frame the loaded scene's objects are destroyed, but those kept with
        /// DontDestroyOnLoad, and the new scene is built and woken.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        internal static void LoadPending()
        {
            if (pending == null)
                return;
            string name = pending;
            pending = null;
            foreach (GameObject root in Engine.roots.ToList())
                if (!root.kept)
                    Engine.DestroyNow(root);
            active = new Scene { name = name };
            Engine.building = true;
            try
            {
                // A scene name that was never added throws here, unlike Unity, which logs an error
                // that the scene cannot be loaded and goes on.
                scenes[name]();
            }
            finally
            {
                Engine.building = false;
            }
            foreach (GameObject root in Engine.roots.ToList())
                Engine.Wake(root, false);
        }
    }
}
