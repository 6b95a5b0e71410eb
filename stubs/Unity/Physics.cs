// Stand-in for Unity: plain physics. Each collider is an axis-aligned box around its object's position.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool isTrigger;

        // Half the box's size on each axis
        internal abstract Vector3 Medida { get; }

        internal bool Toca(Collider otro)
        {
            Vector3 distancia = transform.position - otro.transform.position;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(distancia[i]) >= Medida[i] + otro.Medida[i])
                {
                    return false;
                }
            }
            return true;
        }

        // Distance along the ray to where it enters the box, or infinity
        internal float Cruce(Vector3 origen, Vector3 direccion)
        {
            float entra = 0, sale = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float desde = transform.position[i] - Medida[i] - origen[i], hasta = transform.position[i] + Medida[i] - origen[i];
                if (Math.Abs(direccion[i]) < 1e-6f)
                {
                    if (desde > 0 || hasta < 0)
                    {
                        return float.PositiveInfinity;
                    }
                    continue;
                }
                entra = Math.Max(entra, Math.Min(desde / direccion[i], hasta / direccion[i]));
                sale = Math.Min(sale, Math.Max(desde / direccion[i], hasta / direccion[i]));
            }
            return entra <= sale ? entra : float.PositiveInfinity;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        internal override Vector3 Medida { get { return size * 0.5f; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        /// <summary>
        /// A sphere is tested as a cube whose side is twice the radius, unlike Unity's round shape,
        /// and no collider size here follows the object's scale.
        /// </summary>
        internal override Vector3 Medida { get { return new Vector3(radius, radius, radius); } }
    }

    public class CapsuleCollider : Collider
    {
        internal override Vector3 Medida { get { return new Vector3(0.5f, 1f, 0.5f); } }
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public enum ForceMode
    {
        Impulse = 1
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionY = 4,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    // Mass 1: an impulse adds to the velocity, and the velocity moves the body each frame
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            // The mode is ignored and the mass is taken as 1, so every force adds straight to the
            // velocity; Unity divides by the mass and, for ForceMode.Force, also scales by the
            // time step.
            velocity += force;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public struct LayerMask
    {
        // The layer names, set by the host as the project's settings would
        public static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
        public int value;

        public static int NameToLayer(string layerName)
        {
            return layers.TryGetValue(layerName, out int capa) ? capa : -1;
        }

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }
    }

    public static class Physics
    {
        private static readonly HashSet<(int, int)> ignoradas = new HashSet<(int, int)>();
        internal static HashSet<(Collider, Collider)> contactos = new HashSet<(Collider, Collider)>();

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignoradas.Add((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, -1);
        }

        // The nearest collider in the mask that the ray crosses, skipping those that hold its origin
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 rumbo = direction.normalized;
            foreach (Collider collider in Colliders())
            {
                float distancia = collider.Cruce(origin, rumbo);
                if ((layerMask >> collider.gameObject.layer & 1) != 0 && distancia > 0 && distancia <= maxDistance)
                {
                    maxDistance = distancia;
                    hitInfo.point = origin + rumbo * distancia;
                    hitInfo.collider = collider;
                }
            }
            return hitInfo.collider != null;
        }

        private static List<Collider> Colliders()
        {
            List<Collider> todos = new List<Collider>();
            foreach (GameObject objeto in Engine.objects)
            {
                if (objeto.activeInHierarchy)
                {
                    todos.AddRange(objeto.components.FindAll(c => c is Collider).ConvertAll(c => (Collider)c));
                }
            }
            return todos;
        }

        // Moves bodies and agents, then sends the trigger and collision messages of the pairs that overlap
        internal static void Step()
        {
            foreach (GameObject objeto in Engine.objects.ToArray())
            {
                Rigidbody cuerpo = objeto.GetComponent<Rigidbody>();
                if (objeto.activeInHierarchy)
                {
                    // No gravity is applied here, and only FreezeAll stops motion, so
                    // FreezePositionY does not hold the height as it does in Unity.
                    objeto.transform.position += cuerpo == null || cuerpo.constraints == RigidbodyConstraints.FreezeAll ? Vector3.zero : cuerpo.velocity * Time.deltaTime;
                    objeto.GetComponent<AI.NavMeshAgent>()?.Paso();
                }
            }
            List<Collider> todos = Colliders();
            HashSet<(Collider, Collider)> ahora = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < todos.Count; i++)
            {
                for (int j = i + 1; j < todos.Count; j++)
                {
                    Collider a = todos[i], b = todos[j];
                    if (a.gameObject == b.gameObject || ignoradas.Contains((Math.Min(a.gameObject.layer, b.gameObject.layer), Math.Max(a.gameObject.layer, b.gameObject.layer))) || !a.Toca(b))
                    {
                        continue;
                    }
                    ahora.Add((a, b));
                    bool nuevo = !contactos.Contains((a, b));
                    // Messages go out whether or not either object has a Rigidbody, unlike Unity,
                    // which needs one. Only OnCollisionEnter is ever sent, never OnCollisionStay
                    // or OnCollisionExit as in Unity.
                    if (a.isTrigger || b.isTrigger)
                    {
                        Avisar(a, b, nuevo ? "OnTriggerEnter" : "OnTriggerStay", b, a);
                    }
                    else if (nuevo)
                    {
                        Avisar(a, b, "OnCollisionEnter", new Collision { gameObject = b.gameObject }, new Collision { gameObject = a.gameObject });
                    }
                }
            }
            foreach ((Collider a, Collider b) in contactos)
            {
                if (!ahora.Contains((a, b)) && (a.isTrigger || b.isTrigger))
                {
                    Avisar(a, b, "OnTriggerExit", b, a);
                }
            }
            contactos = ahora;
        }

        private static void Avisar(Collider a, Collider b, string mensaje, object paraA, object paraB)
        {
            foreach (Component componente in a.gameObject.components.ToArray())
            {
                Engine.Send(componente, mensaje, paraA);
            }
            foreach (Component componente in b.gameObject.components.ToArray())
            {
                Engine.Send(componente, mensaje, paraB);
            }
        }
    }
}
