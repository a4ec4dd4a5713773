// Stand-in for the Unity engine's 2D physics: axis-aligned boxes that report when they start and
// stop overlapping, and rays cast against them. Nothing is pushed: bodies move only by their scripts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        /// <summary>The box's width and height, centred on the object.</summary>
        public Vector2 size = new Vector2(1, 1);

        internal bool Overlaps(Collider2D other, out Vector2 point)
        {
            // The box ignores the object's scale and rotation, both of which Unity applies to a
            // collider's shape.
            Vector2 a = transform.position, b = other.transform.position;
            float left = Math.Max(a.x - size.x / 2, b.x - other.size.x / 2), right = Math.Min(a.x + size.x / 2, b.x + other.size.x / 2);
            float bottom = Math.Max(a.y - size.y / 2, b.y - other.size.y / 2), top = Math.Min(a.y + size.y / 2, b.y + other.size.y / 2);
            point = new Vector2((left + right) / 2, (bottom + top) / 2);
            return left < right && bottom < top;
        }

        internal bool HasBody()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (t.GetComponent<Rigidbody2D>() != null)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>Added at run time, it takes the size of the object's sprite.</summary>
    public class PolygonCollider2D : Collider2D
    {
        internal override void OnAdded()
        {
            var sprite = GetComponent<SpriteRenderer>()?.sprite;
            if (sprite != null)
            {
                size = sprite.size;
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public struct LayerMask
    {
        /// <summary>The project's layers: Unity's built-in ones, then the game's "Cone" at 8.</summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Cone" };
        int mask;
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int m) => new LayerMask { mask = m };
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
        public static int GetMask(params string[] layerNames) => layerNames.Sum(n => 1 << NameToLayer(n));
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() =>
            Engine.ActiveObjects().SelectMany(o => o.components.OfType<Collider2D>()).ToList();

        /// <summary>After each FixedUpdate: boxes that start to overlap, one of them with a body, send
        /// OnTriggerEnter2D or OnCollisionEnter2D to both objects' scripts; triggers that part send
        /// OnTriggerExit2D.</summary>
        internal static void Step()
        {
            var colliders = Colliders();
            var bodies = colliders.Where(c => c.HasBody()).ToList();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            foreach (var body in bodies)
            {
                foreach (var other in colliders.Where(c => c != body && (!bodies.Contains(c) || bodies.IndexOf(c) > bodies.IndexOf(body))))
                {
                    if (!body.Overlaps(other, out Vector2 point))
                    {
                        continue;
                    }
                    touching.Add((body, other));
                    if (!contacts.Contains((body, other)))
                    {
                        Enter(body, other, point);
                        Enter(other, body, point);
                    }
                }
            }
            // Only trigger pairs report a parting, and nothing is sent while a pair stays in
            // contact; Unity also sends OnCollisionExit2D and the Stay messages on each step.
            foreach (var (a, b) in contacts.Where(p => !touching.Contains(p) && Live(p.Item1) && Live(p.Item2) && (p.Item1.isTrigger || p.Item2.isTrigger)))
            {
                Engine.SendMessage(a.gameObject, "OnTriggerExit2D", b);
                Engine.SendMessage(b.gameObject, "OnTriggerExit2D", a);
            }
            contacts.Clear();
            contacts.UnionWith(touching);
        }

        static bool Live(Collider2D c) => c != null && c.gameObject.activeInHierarchy;

        static void Enter(Collider2D self, Collider2D other, Vector2 point)
        {
            if (self.isTrigger || other.isTrigger)
            {
                Engine.SendMessage(self.gameObject, "OnTriggerEnter2D", other);
            }
            else
            {
                var collision = new Collision2D { gameObject = other.gameObject, contacts = new[] { new ContactPoint2D { point = point } } };
                Engine.SendMessage(self.gameObject, "OnCollisionEnter2D", collision);
            }
        }

        /// <summary>The nearest box on the mask's layers that the ray meets within distance.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            float nearest = distance;
            foreach (var c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Vector2 centre = c.transform.position;
                float enter = 0, exit = distance;
                if (Slab(origin.x, direction.x, centre.x, c.size.x, ref enter, ref exit) &&
                    Slab(origin.y, direction.y, centre.y, c.size.y, ref enter, ref exit) && enter <= nearest)
                {
                    nearest = enter;
                    hit.collider = c;
                }
            }
            return hit;
        }

        static bool Slab(float origin, float direction, float centre, float size, ref float enter, ref float exit)
        {
            float low = centre - size / 2 - origin, high = centre + size / 2 - origin;
            if (direction == 0)
            {
                return low <= 0 && high >= 0;
            }
            float t1 = low / direction, t2 = high / direction;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }
    }
}
