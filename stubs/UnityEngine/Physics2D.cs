// Stand-in for the Unity engine: plain 2D physics. Bodies move by their forces and drag; circle
// colliders report trigger entries; rays cross circles and polygon edges. No solid collisions.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public float mass = 1;
        public float drag;
        Vector2 velocity, force;

        public void AddForce(Vector2 force) { this.force += force; }

        internal void Step(float dt)
        {
            // No gravity acts here, while Unity's Rigidbody2D falls under a gravity scale of 1
            // unless that is changed.
            velocity = (velocity + force * (dt / mass)) * (1 / (1 + drag * dt));
            force = Vector2.zero;
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    // Points are in the collider's transform space.
    public class PolygonCollider2D : Collider2D
    {
        [SerializeField] Vector2[][] paths = new Vector2[0][];

        public int pathCount { get { return paths.Length; } }
        public Vector2[] GetPath(int index) { return (Vector2[])paths[index].Clone(); }

        public void SetPath(int index, Vector2[] points)
        {
            if (index >= paths.Length) System.Array.Resize(ref paths, index + 1);
            paths[index] = (Vector2[])points.Clone();
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        static HashSet<KeyValuePair<Collider2D, Collider2D>> touching = new HashSet<KeyValuePair<Collider2D, Collider2D>>();

        // Every enabled collider that the segment from origin, distance long, touches.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            Vector2 end = origin + direction.normalized * distance;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            // Hits come in scene order and carry only the collider; Unity sorts RaycastAll results
            // by distance and also fills in the point, normal and distance.
            foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
            {
                if (collider.enabled && Crosses(collider, origin, end)) hits.Add(new RaycastHit2D { collider = collider });
            }
            return hits.ToArray();
        }

        static bool Crosses(Collider2D collider, Vector2 a, Vector2 b)
        {
            Transform t = collider.transform;
            CircleCollider2D circle = collider as CircleCollider2D;
            if (circle != null)
            {
                Vector2 ab = b - a, ac = (Vector2)t.position - a;
                float along = Mathf.Clamp01((ac.x * ab.x + ac.y * ab.y) / (ab.x * ab.x + ab.y * ab.y));
                return (ac - ab * along).magnitude <= circle.radius;
            }
            PolygonCollider2D polygon = (PolygonCollider2D)collider;
            for (int p = 0; p < polygon.pathCount; p++)
            {
                Vector2[] path = polygon.GetPath(p);
                for (int i = 0; i < path.Length; i++)
                {
                    Vector2 c = t.position + t.rotation * path[i], d = t.position + t.rotation * path[(i + 1) % path.Length];
                    if (Side(c, d, a) * Side(c, d, b) <= 0 && Side(a, b, c) * Side(a, b, d) <= 0) return true;
                }
            }
            return false;
        }

        static float Side(Vector2 p, Vector2 q, Vector2 r) { return (q.x - p.x) * (r.y - p.y) - (q.y - p.y) * (r.x - p.x); }

        // The physics step: bodies move, then each circle pair that begins to overlap with a trigger
        // in it sends OnTriggerEnter2D to both objects. Colliders under one body never meet.
        internal static void Step(List<Component> all)
        {
            foreach (Rigidbody2D body in all.OfType<Rigidbody2D>())
            {
                if (!body.destroyed) body.Step(Time.deltaTime);
            }
            List<CircleCollider2D> circles = all.OfType<CircleCollider2D>().Where(c => c.live).ToList();
            HashSet<KeyValuePair<Collider2D, Collider2D>> now = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
            for (int i = 0; i < circles.Count; i++)
            {
                for (int j = i + 1; j < circles.Count; j++)
                {
                    CircleCollider2D a = circles[i], b = circles[j];
                    Rigidbody2D body = a.GetComponentInParent<Rigidbody2D>();
                    // Trigger pairs need no Rigidbody2D here; in Unity a trigger message needs a
                    // Rigidbody2D on at least one of the two objects.
                    if (!(a.isTrigger || b.isTrigger) || body != null && body == b.GetComponentInParent<Rigidbody2D>()) continue;
                    if (((Vector2)a.transform.position - (Vector2)b.transform.position).magnitude >= a.radius + b.radius) continue;
                    KeyValuePair<Collider2D, Collider2D> pair = new KeyValuePair<Collider2D, Collider2D>(a, b);
                    now.Add(pair);
                    if (touching.Contains(pair) || !a.live || !b.live) continue;
                    a.gameObject.SendMessage("OnTriggerEnter2D", b);
                    b.gameObject.SendMessage("OnTriggerEnter2D", a);
                }
            }
            touching = now;
        }
    }
}
