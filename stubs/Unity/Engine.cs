// Stand-in for Unity: the frames that the host runs, scenes, time, devices and the small services that src/ calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // What the engine does between frames; the host registers the scenes and runs the frames
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static bool quit;
        internal static string escena, siguiente;
        internal static readonly List<MonoBehaviour> nuevos = new List<MonoBehaviour>();
        internal static readonly List<GameObject> destruidos = new List<GameObject>();
        private static readonly List<Coroutine> rutinas = new List<Coroutine>();
        private static readonly Dictionary<string, Action> escenas = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> mensajes = new Dictionary<(Type, string), MethodInfo>();

        public static void Register(string name, Action build)
        {
            escenas[name] = build;
        }

        // The scene's objects go, and the scene registered under that name is built
        public static void Load(string name)
        {
            objects.Clear();
            nuevos.Clear();
            rutinas.Clear();
            Physics.contactos.Clear();
            escena = name;
            siguiente = null;
            Console.WriteLine("Scene " + name);
            escenas[name]();
        }

        // One frame: Awake and Start of new behaviours, Update, coroutines, physics and navigation, then time goes on
        public static void Frame()
        {
            MonoBehaviour[] llegados = nuevos.ToArray();
            nuevos.Clear();
            // Awake waits for the next Engine.Frame here and is sent even to behaviours on
            // inactive objects. Unity calls Awake inside AddComponent, and only once the object is
            // active.
            Array.ForEach(llegados, m => Send(m, "Awake"));
            foreach (MonoBehaviour comportamiento in llegados)
            {
                Send(comportamiento, "Start");
                comportamiento.iniciado = true;
            }
            foreach (GameObject objeto in objects.ToArray())
            {
                foreach (Component componente in objeto.components.ToArray())
                {
                    if (objeto.activeInHierarchy && componente is MonoBehaviour comportamiento && comportamiento.enabled && comportamiento.iniciado)
                    {
                        Send(comportamiento, "Update");
                    }
                }
            }
            foreach (Coroutine rutina in rutinas.ToArray())
            {
                if (rutina.cuadro < Time.frameCount && rutina.hasta <= Time.time)
                {
                    rutinas.Remove(rutina);
                    if (objects.Contains(rutina.owner.gameObject))
                    {
                        Seguir(rutina);
                    }
                }
            }
            Physics.Step();
            destruidos.ForEach(Quitar);
            destruidos.Clear();
            Input.keys.Clear();
            Input.mouse = false;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            if (siguiente != null)
            {
                Load(siguiente);
            }
        }

        private static void Quitar(GameObject objeto)
        {
            objects.Remove(objeto);
            for (int i = 0; i < objeto.transform.GetChildCount(); i++)
            {
                Quitar(objeto.transform.GetChild(i).gameObject);
            }
        }

        // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds that much game time
        internal static void Seguir(Coroutine rutina)
        {
            if (rutina.rutina.MoveNext())
            {
                // Any yielded value other than WaitForSeconds, a nested coroutine included, waits
                // one frame here. Unity waits for a nested coroutine to finish.
                rutina.hasta = Time.time + ((rutina.rutina.Current as WaitForSeconds)?.segundos ?? 0);
                rutina.cuadro = Time.frameCount;
                rutinas.Add(rutina);
            }
        }

        // Calls the behaviour's method of that name, as Unity sends its messages
        internal static void Send(Component componente, string mensaje, object argumento = null)
        {
            if (!mensajes.TryGetValue((componente.GetType(), mensaje), out MethodInfo metodo))
            {
                metodo = componente.GetType().GetMethod(mensaje, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                mensajes[(componente.GetType(), mensaje)] = metodo;
            }
            // An exception thrown in a message leaves Engine.Frame and ends the run. Unity logs it
            // and goes on.
            metodo?.Invoke(componente, BindingFlags.DoNotWrapExceptions, null, argumento == null ? null : new[] { argumento }, null);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        /// <summary>
        /// Every frame lasts exactly 0.02 seconds here, while Unity's deltaTime follows the real
        /// frame time.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
    }

    // A fixed seed, so that runs repeat
    public static class Random
    {
        private static readonly System.Random azar = new System.Random(1);

        public static float value { get { return (float)azar.NextDouble(); } }

        public static float Range(float minInclusive, float maxInclusive)
        {
            // NextDouble stays below 1, so maxInclusive is never returned. Unity's Random.value
            // and this Range include the maximum.
            return minInclusive + value * (maxInclusive - minInclusive);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    // Kept for the run
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> valores = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            return valores.TryGetValue(key, out int valor) ? valor : 0;
        }

        public static void SetInt(string key, int value)
        {
            valores[key] = value;
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    public static class SystemInfo
    {
        public static string deviceName { get { return Environment.MachineName; } }
        public static string deviceModel { get { return Environment.OSVersion.VersionString; } }
    }

    // Answers what the host fed for this frame
    public static class Input
    {
        public static readonly HashSet<string> keys = new HashSet<string>();
        public static bool mouse;
        public static Vector3 mousePosition;

        public static bool GetKeyDown(string name) { return keys.Contains(name); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouse; }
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
        // Takes effect at the end of the frame
        public static void LoadScene(string sceneName)
        {
            Engine.siguiente = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.escena };
        }
    }
}
