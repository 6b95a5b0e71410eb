// Stand-in for Unity: objects, components, transforms and behaviours, as src/ and the example host use them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copia = original.Copy(null);
            copia.transform.position = position;
            copia.transform.rotation = rotation;
            return copia;
        }

        // The copy keeps the original's local position under the new parent
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return original.Copy(parent);
        }

        // Taken out of the scene at the end of the frame
        public static void Destroy(GameObject obj)
        {
            Engine.destruidos.Add(obj);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        private bool activo = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool active { get { return activo; } }
        public bool activeInHierarchy { get { return activo && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            activo = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T componente = new T();
            Attach(componente);
            return componente;
        }

        private void Attach(Component componente)
        {
            componente.gameObject = this;
            components.Add(componente);
            if (componente is MonoBehaviour comportamiento)
            {
                comportamiento.iniciado = false;
                Engine.nuevos.Add(comportamiento);
            }
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component componente in components)
            {
                if (componente is T buscado)
                {
                    return buscado;
                }
            }
            return null;
        }

        /// <summary>
        /// Inactive objects are searched here too, while Unity's GetComponentInChildren returns
        /// only components on active objects.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class
        {
            T buscado = GetComponent<T>();
            for (int i = 0; buscado == null && i < transform.GetChildCount(); i++)
            {
                buscado = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            }
            return buscado;
        }

        public T GetComponentInParent<T>() where T : class
        {
            T buscado = GetComponent<T>();
            return buscado != null || transform.parent == null ? buscado : transform.parent.gameObject.GetComponentInParent<T>();
        }

        // Clones the object with its components and children
        internal GameObject Copy(Transform parent)
        {
            // The copy keeps the name unchanged, while Unity's Instantiate appends "(Clone)".
            GameObject copia = new GameObject(name) { tag = tag, layer = layer, activo = activo };
            copia.transform.parent = parent;
            copia.transform.localPosition = transform.localPosition;
            copia.transform.localRotation = transform.localRotation;
            copia.transform.localScale = transform.localScale;
            foreach (Component componente in components)
            {
                if (!(componente is Transform))
                {
                    copia.Attach(componente.Copy());
                }
            }
            for (int i = 0; i < transform.GetChildCount(); i++)
            {
                transform.GetChild(i).gameObject.Copy(copia.transform);
            }
            return copia;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public T GetComponentInParent<T>() where T : class { return gameObject.GetComponentInParent<T>(); }
        public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }

        internal Component Copy()
        {
            // Fields are copied shallowly, so a reference to an object inside the original
            // hierarchy still points at the original. Unity's Instantiate redirects such
            // references to the copies.
            return (Component)MemberwiseClone();
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        private Transform padre;
        private readonly List<Transform> hijos = new List<Transform>();

        // Keeps the world position and rotation, as Unity does
        public Transform parent
        {
            get { return padre; }
            set
            {
                Vector3 posicion = position;
                Quaternion giro = rotation;
                padre?.hijos.Remove(this);
                padre = value;
                padre?.hijos.Add(this);
                position = posicion;
                rotation = giro;
            }
        }

        public Vector3 position
        {
            // localScale plays no part in position here, while Unity scales child offsets by the
            // parent's scale.
            get { return padre == null ? localPosition : padre.position + padre.rotation * localPosition; }
            set { localPosition = padre == null ? value : Quaternion.Inverse(padre.rotation) * (value - padre.position); }
        }

        public Quaternion rotation
        {
            get { return padre == null ? localRotation : padre.rotation * localRotation; }
            set { localRotation = padre == null ? value : Quaternion.Inverse(padre.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }

        public Transform GetChild(int index) { return hijos[index]; }
        public int GetChildCount() { return hijos.Count; }

        public void DetachChildren()
        {
            foreach (Transform hijo in hijos.ToArray())
            {
                hijo.parent = null;
            }
        }

        // Moves along the object's own axes
        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool iniciado;

        // Runs to the first yield now, then on the frames that Engine.Frame resumes it
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine rutina = new Coroutine { owner = this, rutina = routine };
            Engine.Seguir(rutina);
            return rutina;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator rutina;
        internal float hasta;
        internal int cuadro;
    }

    public class WaitForSeconds
    {
        internal readonly float segundos;

        public WaitForSeconds(float seconds)
        {
            segundos = seconds;
        }
    }

    // Time here is simulated, so real time is game time
    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float time) : base(time)
        {
        }
    }

    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The attribute does nothing here. Unity adds the required component when this one is
        /// added.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    public class CharacterController : Component
    {
    }

    public class AudioClip : Object
    {
    }

    public class Texture : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        private float inicio = float.NaN;

        // Seconds since Play while playing, else 0
        public float time { get { return float.IsNaN(inicio) ? 0 : Time.time - inicio; } }

        /// <summary>
        /// Play ignores clip, so time keeps growing until Stop. Unity's time is the playback
        /// position within the clip.
        /// </summary>
        public void Play() { inicio = Time.time; }
        public void Stop() { inicio = float.NaN; }
    }

    public class Light : Behaviour
    {
        public Color color;
    }

    // Looks straight down: a screen point is an offset in world units from the camera's x and z
    public class Camera : Behaviour
    {
        public Ray ScreenPointToRay(Vector3 pos)
        {
            return new Ray(transform.position + new Vector3(pos.x, 0, pos.y), new Vector3(0, -1, 0));
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
    }

    public class RawImage : Behaviour
    {
        public Texture texture;
    }
}

namespace UnityEngine.AI
{
    // Walks straight toward the destination at its speed, facing where it goes
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 destination { get; private set; }
        public bool hasPath { get; private set; }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        internal void Paso()
        {
            Vector3 falta = destination - transform.position;
            if (hasPath && falta.magnitude <= speed * Time.deltaTime)
            {
                transform.position = destination;
                hasPath = false;
            }
            else if (hasPath)
            {
                transform.rotation = Quaternion.LookRotation(falta);
                transform.position += falta.normalized * (speed * Time.deltaTime);
            }
        }
    }
}
