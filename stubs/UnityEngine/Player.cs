// Stands in for the Unity engine, which can't run here: the player loop, scenes, input and the application.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // what the host drives: the live scene, the scenes it can build, and the frames
    public static class Player
    {
        public static readonly List<GameObject> scene = new List<GameObject>();
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string sceneName;
        internal static float time;
        internal static KeyCode[] keys = { };
        internal static readonly List<(Object obj, float due)> dying = new List<(Object, float)>();

        public static List<MonoBehaviour> Behaviours() => scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        static bool Live(MonoBehaviour b) => b && b.gameObject.activeInHierarchy;

        // one frame of the given length, with these keys pressed in it
        public static void Frame(float seconds, params KeyCode[] pressed)
        {
            keys = pressed;
            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
                if (Live(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (MonoBehaviour b in behaviours)
                if (Live(b) && b.started) Call(b, "FixedUpdate");
            foreach (MonoBehaviour b in behaviours)
                if (Live(b) && b.started) Call(b, "Update");
            keys = new KeyCode[0];
            time += seconds;
            foreach (var due in dying.Where(d => d.due <= time).ToList())
            {
                dying.Remove(due);
                Object.Destroy(due.obj);
            }
        }

        // calls a script's method by name, as the engine does, and logs what it throws
        public static void Call(MonoBehaviour b, string method)
        {
            try
            {
                b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }
    }

    public enum KeyCode { Delete, Insert }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Player.keys.Contains(key);
    }

    public static class Application
    {
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
        public static void OpenURL(string url) => Console.WriteLine("Opening " + url);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // ends the current scene's objects and builds the scene that the host registered
        public static void LoadScene(string sceneName)
        {
            if (!Player.scenes.TryGetValue(sceneName, out Action build))
            {
                Console.WriteLine("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Player.scene.ToList().ForEach(g => Object.Destroy(g));
            Player.sceneName = sceneName;
            build();
        }
    }
}
