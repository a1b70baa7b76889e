// Stand-in for the Unity engine's physics (UnityEngine): not the engine. A collider is a sphere at its
// transform; rays and overlaps test those spheres; a rigidbody moves by its velocity each fixed step.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public float radius = 0.5f;
    }

    public sealed class CharacterController : Collider
    {
        /// <summary>Moves by speed times this frame's delta time.</summary>
        public bool SimpleMove(Vector3 speed)
        {
            transform.position += speed * Time.deltaTime;
            return true;
        }
    }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool freezeRotation;
    }

    public sealed class Collision
    {
        public Collision(Collider other) { collider = other; }
        public Collider collider { get; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        static Collider[] Colliders() => EngineHost.Objects.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToArray();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity) =>
            Raycast(ray.origin, ray.direction, out hitInfo, distance);

        /// <summary>The nearest collider the ray enters within the distance; one around the origin is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = distance;
            bool found = false;
            foreach (Collider c in Colliders())
            {
                Vector3 oc = c.transform.position - origin;
                float along = Vector3.Dot(oc, d), r2 = c.radius * c.radius;
                float off2 = oc.sqrMagnitude - along * along;
                if (oc.sqrMagnitude <= r2 || off2 > r2) continue;
                float t = along - (float)Math.Sqrt(r2 - off2);
                if (t < 0 || t > best) continue;
                best = t;
                found = true;
                hitInfo = new RaycastHit { point = origin + d * t, distance = t, collider = c };
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Colliders().Where(c => Vector3.Distance(c.transform.position, position) <= radius + c.radius).ToArray();
    }
}
