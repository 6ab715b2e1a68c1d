// Stand-in for Unity's engine (UnityEngine), which does not run here: its frame loop, time,
// input, scene loading, PlayerPrefs and the console. The host program registers a loader that
// builds each scene by name; Engine.Frame runs one frame as Unity would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Builds the named scene's objects; set by the host program.</summary>
        public static Action<string> loader;
        public static readonly List<GameObject> scene = new List<GameObject>();
        public static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();
        public static bool quit;
        internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly List<Routine> routines = new List<Routine>();
        static string pendingLevel;
        static int framesSinceLoad;

        /// <summary>Empties the scene, builds the named one and starts its scripts.</summary>
        public static void Load(string level)
        {
            foreach (GameObject g in scene) g.destroyed = true;
            scene.Clear();
            destroys.Clear();
            routines.Clear();
            Physics.ignored.Clear();
            pendingLevel = null;
            framesSinceLoad = 0;
            Time.timeSinceLevelLoad = 0;
            Console.WriteLine("Loaded scene: " + level);
            loader(level);
            StartAll();
        }

        /// <summary>Takes an object and its children out of the scene, to serve as a prefab.</summary>
        public static void KeepOut(GameObject prefab)
        {
            scene.Remove(prefab);
            foreach (Transform child in prefab.transform.children) KeepOut(child.gameObject);
        }

        public static void Frame()
        {
            Time.frameCount++;
            framesSinceLoad++;
            // Time moves a fixed 1/60 s per Frame, so timeSinceLevelLoad is the number of frames
            // since load divided by 60 whatever time really passed; Unity uses the time that
            // really elapsed.
            Time.deltaTime = 1f / 60;
            Time.timeSinceLevelLoad = framesSinceLoad / 60f;
            StartAll();
            Physics.Step();
            foreach (MonoBehaviour behaviour in Behaviours())
                if (Alive(behaviour)) Call(behaviour, "Update");
            foreach (Routine routine in routines.ToList())
                if (routine.wakeTime <= Time.timeSinceLevelLoad && !routine.owner.gameObject.destroyed && !routine.Advance())
                    routines.Remove(routine);
            foreach (KeyValuePair<Object, float> destroy in destroys.ToList())
                if (destroy.Value <= Time.timeSinceLevelLoad)
                {
                    destroys.Remove(destroy);
                    Remove(destroy.Key);
                }
            if (pendingLevel != null) Load(pendingLevel);
        }

        public static List<MonoBehaviour> Behaviours()
        {
            return scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        static bool Alive(MonoBehaviour behaviour)
        {
            return behaviour.gameObject.active && !behaviour.gameObject.destroyed;
        }

        static void StartAll()
        {
            foreach (MonoBehaviour behaviour in Behaviours())
                if (Alive(behaviour) && !behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
        }

        internal static void Call(Component target, string method, params object[] args)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && m.GetParameters().Length == args.Length)
                m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            if (routine.Advance()) routines.Add(routine);
        }

        /// <summary>A running coroutine and the time its current WaitForSeconds ends.</summary>
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wakeTime;

            public bool Advance()
            {
                if (!body.MoveNext()) return false;
                WaitForSeconds wait = body.Current as WaitForSeconds;
                wakeTime = Time.timeSinceLevelLoad + (wait == null ? 0 : wait.seconds);
                return true;
            }
        }

        static void Remove(Object target)
        {
            target.destroyed = true;
            if (target is Component component)
            {
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject g = (GameObject)target;
            scene.Remove(g);
            foreach (Transform child in g.transform.children) Remove(child.gameObject);
        }

        internal static void LoadLater(string level)
        {
            pendingLevel = level;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float deltaTime = 1f / 60;
        public static float timeSinceLevelLoad;
        public static int frameCount;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKey(KeyCode key)
        {
            return Engine.heldKeys.Contains(key);
        }
    }

    public static class Application
    {
        /// <summary>Loads the scene at the end of the current frame.</summary>
        public static void LoadLevel(string name)
        {
            Engine.LoadLater(name);
        }

        public static void OpenURL(string url)
        {
            // This stub only prints the address; Unity opens it, for example in the browser.
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            // Besides printing, this only sets Engine.quit, which ends Program's input loop; in a
            // built player Unity's Quit closes the application.
            Engine.quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>Keys and values kept in a text file, one "key TAB value" a line, so they last
    /// between launches; set path to use another file.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in this text file under the working folder, unlike Unity, which keeps
        /// PlayerPrefs in the platform's own storage, such as the registry on Windows.
        /// </summary>
        public static string path = "PlayerPrefs.txt";
        static Dictionary<string, string> values;
        static string loadedPath;

        static Dictionary<string, string> Values()
        {
            if (loadedPath != path)
            {
                values = new Dictionary<string, string>();
                if (File.Exists(path))
                    foreach (string line in File.ReadAllLines(path))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                loadedPath = path;
            }
            return values;
        }

        public static string GetString(string key)
        {
            string value;
            return Values().TryGetValue(key, out value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            Values()[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values().Clear();
            Save();
        }

        static void Save()
        {
            File.WriteAllLines(path, values.Select(p => p.Key + "\t" + p.Value));
        }
    }
}
