// Stand-in for Unity's engine (UnityEngine), which does not run here: colliders as spheres of a
// radius, rigidbodies moved by their velocity each frame, OverlapSphere and collision events.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    public class BoxCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        private HashSet<Collider> touched;

        internal HashSet<Collider> touching { get { return touched ?? (touched = new HashSet<Collider>()); } }
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public ContactPoint[] contacts;
    }

    public struct LayerMask
    {
        public int value;
    }

    public static class Physics
    {
        internal static readonly HashSet<KeyValuePair<Collider, Collider>> ignored = new HashSet<KeyValuePair<Collider, Collider>>();

        public static void IgnoreCollision(Collider a, Collider b)
        {
            ignored.Add(new KeyValuePair<Collider, Collider>(a, b));
        }

        /// <summary>Active colliders on the mask's layers whose sphere reaches into this one.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Active<Collider>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0
                && (c.transform.position - position).magnitude <= radius + c.radius).ToArray();
        }

        static List<T> Active<T>()
        {
            return Engine.scene.Where(g => g.active).SelectMany(g => g.components.OfType<T>()).ToList();
        }

        /// <summary>Moves each moving rigidbody; the first touch of another collider calls
        /// OnCollisionEnter on the rigidbody's scripts.</summary>
        internal static void Step()
        {
            foreach (Rigidbody body in Active<Rigidbody>())
            {
                if (body.velocity.sqrMagnitude == 0) continue;
                body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
                Collider own = body.collider;
                foreach (Collider other in Active<Collider>())
                {
                    Vector3 gap = body.transform.position - other.transform.position;
                    if (other.gameObject == body.gameObject || body.touching.Contains(other)
                        || ignored.Contains(new KeyValuePair<Collider, Collider>(own, other)) || ignored.Contains(new KeyValuePair<Collider, Collider>(other, own))
                        || gap.magnitude > other.radius + (own == null ? 0 : own.radius)) continue;
                    // A pair stays in touching for good, so it enters only once, while Unity fires
                    // again after the bodies part; the other collider's scripts get no call here,
                    // though Unity sends OnCollisionEnter to both.
                    body.touching.Add(other);
                    Collision hit = new Collision();
                    hit.contacts = new[] { new ContactPoint { point = other.transform.position + gap.normalized * other.radius, normal = gap.normalized } };
                    foreach (MonoBehaviour script in body.gameObject.components.OfType<MonoBehaviour>().ToList())
                        Engine.Call(script, "OnCollisionEnter", hit);
                }
            }
        }
    }
}
