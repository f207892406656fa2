// Stands in for Unity (UnityEngine): 2D bodies, box colliders, casts and layers, with plain physics
// (gravity, forces, landing on solid boxes, triggers). A stand-in written from the scripts' calls,
// not Unity itself.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool simulated = true;

        Vector2 force;
        readonly HashSet<Collider2D> triggers = new HashSet<Collider2D>();

        /// <summary>
        /// Applied over the next physics step, to a mass of 1.
        /// </summary>
        public void AddForce(Vector2 force)
        {
            this.force += force;
        }

        /// <summary>
        /// Gravity and forces change the velocity, the body moves by it, lands on top of a solid
        /// box it overlaps (or stops under it while rising), and tells the triggers it enters.
        /// </summary>
        internal void Step()
        {
            if (!simulated)
            {
                return;
            }
            velocity += (Vector2.down * 9.81f * gravityScale + force) * Time.deltaTime;
            force = Vector2.zero;
            transform.position += (Vector3)(velocity * Time.deltaTime);
            Collider2D own = GetComponent<Collider2D>();
            if (!own || !own.enabled || own.isTrigger)
            {
                return;
            }
            foreach (Collider2D other in Engine.Live<Collider2D>().Where(c => c.enabled && c.gameObject != gameObject).ToList())
            {
                bool overlaps = own.Overlaps(other.min, other.max);
                if (!other.isTrigger && overlaps)
                {
                    float y = velocity.y > 0 ? other.min.y - own.half.y : other.max.y + own.half.y;
                    transform.position = new Vector3(transform.position.x, y, transform.position.z);
                    velocity.y = 0;
                }
                else if (other.isTrigger && !overlaps)
                {
                    triggers.Remove(other);
                }
                else if (other.isTrigger && triggers.Add(other))
                {
                    foreach (MonoBehaviour behaviour in other.gameObject.components.OfType<MonoBehaviour>().ToList())
                    {
                        behaviour.Send("OnTriggerEnter2D");
                    }
                }
            }
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal abstract Vector2 half { get; }
        internal Vector2 min => (Vector2)transform.position - half;
        internal Vector2 max => (Vector2)transform.position + half;

        internal bool Overlaps(Vector2 lo, Vector2 hi)
        {
            return min.x < hi.x && lo.x < max.x && min.y < hi.y && lo.y < max.y;
        }

        /// <summary>
        /// Finds the other enabled colliders on the filter's layers in the strip that the box's
        /// leading faces sweep through over the distance. A disabled collider casts nothing.
        /// </summary>
        public int Cast(Vector2 direction, ContactFilter2D contactFilter, List<RaycastHit2D> results, float distance)
        {
            results.Clear();
            if (!enabled)
            {
                return 0;
            }
            Vector2 step = direction * distance;
            Vector2 lo = new Vector2(step.x > 0 ? max.x : min.x + step.x, step.y > 0 ? max.y : min.y + step.y);
            Vector2 hi = new Vector2(step.x < 0 ? min.x : max.x + step.x, step.y < 0 ? min.y : max.y + step.y);
            foreach (Collider2D other in Engine.Live<Collider2D>())
            {
                bool onLayer = !contactFilter.useLayerMask || (contactFilter.layerMask & 1 << other.gameObject.layer) != 0;
                if (other != this && other.enabled && onLayer && other.Overlaps(lo, hi))
                {
                    results.Add(new RaycastHit2D());
                }
            }
            return results.Count;
        }
    }

    /// <summary>
    /// The box is centred on the transform's position.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 half => size / 2;
    }

    public struct ContactFilter2D
    {
        public bool useLayerMask;
        public LayerMask layerMask;

        public void SetLayerMask(LayerMask layerMask)
        {
            this.layerMask = layerMask;
            useLayerMask = true;
        }
    }

    public struct RaycastHit2D
    {
    }

    /// <summary>
    /// Default is layer 0; every other name gets the next number on its first use.
    /// </summary>
    public struct LayerMask
    {
        static readonly List<string> layers = new List<string> { "Default" };

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int NameToLayer(string layerName)
        {
            if (!layers.Contains(layerName))
            {
                layers.Add(layerName);
            }
            return layers.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Aggregate(0, (mask, layerName) => mask | 1 << NameToLayer(layerName));
        }
    }
}
