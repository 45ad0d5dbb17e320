// Stand-in for Unity's UnityEngine engine API: 2D physics data (bodies, colliders, collisions) and Physics2D.Raycast against boxes.
using System;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    public sealed class Rigidbody2D : Component
    {
        [field: SerializeField] public Vector2 velocity { get; set; }
        [field: SerializeField] public float mass { get; set; } = 1;
        [field: SerializeField] public PhysicsMaterial2D sharedMaterial { get; set; }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
    }

    public class Collider2D : Behaviour
    {
        [field: SerializeField] public bool isTrigger { get; set; }
        [field: SerializeField] public Vector2 offset { get; set; }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        [field: SerializeField] public Vector2 size { get; set; } = Vector2.one;
    }

    public sealed class CircleCollider2D : Collider2D
    {
    }

    public sealed class PhysicsMaterial2D : Object
    {
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; set; }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; set; }
        public ContactPoint2D[] contacts { get; set; }
        public Vector2 relativeVelocity { get; set; }
        public Transform transform => gameObject.transform;
        public Collider2D collider => gameObject.GetComponent<Collider2D>();
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public float distance { get; set; }
        public Transform transform => collider != null ? collider.transform : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public class Physics2D
    {
        public const int DefaultRaycastLayers = -5;

        // Boxes are axis-aligned (rotation ignored); a start inside a box hits at distance 0.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var dir = direction.normalized;
            var best = new RaycastHit2D();
            float bestDistance = float.PositiveInfinity;
            // Only BoxCollider2D is tested, so circle and other collider shapes are never hit,
            // unlike Unity, which casts against every enabled 2D collider.
            foreach (var box in Object.FindObjectsOfType<BoxCollider2D>())
            {
                if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
                Vector2 scale = box.transform.lossyScale;
                var size = new Vector2(box.size.x * Math.Abs(scale.x), box.size.y * Math.Abs(scale.y));
                var center = (Vector2)box.transform.position + Vector2.Scale(box.offset, scale);
                float near = 0, far = distance;
                if (!Slab(origin.x, dir.x, center.x - size.x / 2, center.x + size.x / 2, ref near, ref far)) continue;
                if (!Slab(origin.y, dir.y, center.y - size.y / 2, center.y + size.y / 2, ref near, ref far)) continue;
                if (near >= bestDistance) continue;
                bestDistance = near;
                best = new RaycastHit2D { collider = box, distance = near, point = origin + dir * near };
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }
}
