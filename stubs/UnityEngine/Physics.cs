// Stand-in for Unity's 2D physics (see Object.cs). A Rigidbody2D falls under Physics2D.gravity times its
// gravityScale; a collider is an axis-aligned box; a body that enters a box sends OnCollisionEnter2D (for
// a trigger, OnTriggerEnter2D) to both objects' components and keeps falling. There is no other response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public float gravityScale = 1;
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal virtual Vector2 Size => Vector2.zero;

        /// <summary>Half the box's scaled width and height.</summary>
        Vector2 HalfSize
        {
            get
            {
                var scale = transform.lossyScale;
                return new Vector2(System.Math.Abs(Size.x * scale.x) / 2, System.Math.Abs(Size.y * scale.y) / 2);
            }
        }

        internal bool Contains(Vector2 point, Vector2 margin)
        {
            var center = (Vector2)transform.position;
            var half = HalfSize + margin;
            return System.Math.Abs(point.x - center.x) < half.x && System.Math.Abs(point.y - center.y) < half.y;
        }

        internal bool Overlaps(Collider2D other) => other.Contains(transform.position, HalfSize);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 Size => size;
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D other) => collider = other;

        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public static class Physics2D
    {
        internal static readonly Vector2 DefaultGravity = new Vector2(0, -9.81f);
        static readonly HashSet<(int, int)> touching = new HashSet<(int, int)>();

        public static Vector2 gravity { get; set; } = DefaultGravity;

        /// <summary>Finds the collider under the origin point, the newest first.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) =>
            new RaycastHit2D { collider = Live<Collider2D>().LastOrDefault(c => c.Contains(origin, Vector2.zero)) };

        static IEnumerable<T> Live<T>() where T : Component =>
            EngineHost.components.OfType<T>().Where(c => c.gameObject.activeInHierarchy && c.gameObject.InScene).ToList();

        internal static void Reset() => touching.Clear();

        internal static void Step(float deltaTime)
        {
            var bodies = Live<Rigidbody2D>();
            foreach (var body in bodies)
            {
                body.velocity += gravity * (body.gravityScale * deltaTime);
                body.transform.position += (Vector3)(body.velocity * deltaTime);
            }

            var colliders = Live<Collider2D>().ToList();
            // Only a Rigidbody2D on the collider's own object counts here. In Unity a collider
            // also attaches to a Rigidbody2D on a parent, so a child's collider moves with that
            // body and is not treated as static.
            var bodyColliders = colliders.Where(c => c.GetComponent<Rigidbody2D>() != null).ToList();
            var now = new HashSet<(int, int)>();
            var entered = new List<(Collider2D, Collider2D)>();
            foreach (var a in bodyColliders)
            {
                foreach (var b in colliders)
                {
                    if (a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
                    var key = a.GetInstanceID() < b.GetInstanceID() ? (a.GetInstanceID(), b.GetInstanceID()) : (b.GetInstanceID(), a.GetInstanceID());
                    if (now.Add(key) && !touching.Contains(key)) entered.Add((a, b));
                }
            }
            // Only entry is reported. A pair that drops out of this set sends nothing, and no Stay
            // messages are sent, where Unity also sends OnCollisionStay2D/OnCollisionExit2D and
            // OnTriggerStay2D/OnTriggerExit2D.
            touching.Clear();
            touching.UnionWith(now);

            foreach (var (a, b) in entered)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                Contact(a.gameObject, b, trigger);
                Contact(b.gameObject, a, trigger);
            }
        }

        /// <summary>An object that went inactive in an earlier message of this step gets no more.</summary>
        static void Contact(GameObject target, Collider2D other, bool trigger)
        {
            if (!target.activeInHierarchy) return;
            if (trigger) EngineHost.SendToObject(target, "OnTriggerEnter2D", other);
            else EngineHost.SendToObject(target, "OnCollisionEnter2D", new Collision2D(other));
        }
    }
}
