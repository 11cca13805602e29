// Stand-in for Unity's physics, kept plain: colliders are boxes around their transform, casts hit
// those boxes, and a non-kinematic Rigidbody moves by its velocity each fixed step. There is no
// gravity and no collision response.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // Local box of the collider (center, size) before the transform.
        protected virtual Bounds localBounds
        {
            get { return new Bounds(Vector3.zero, Vector3.zero); }
        }

        // The local box's corners through the transform, boxed again in world space.
        public Bounds bounds
        {
            get
            {
                Bounds local = localBounds;
                Matrix4x4 m = transform.localToWorldMatrix;
                Vector3 lo = local.min, hi = local.max;
                Bounds b = new Bounds(m.MultiplyPoint3x4(lo), Vector3.zero);
                for (int i = 1; i < 8; i++)
                {
                    b.Encapsulate(m.MultiplyPoint3x4(new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z)));
                }
                return b;
            }
        }

        internal bool isLive
        {
            get { return enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            float hitDistance;
            if (!isLive || !bounds.IntersectRay(ray, out hitDistance) || hitDistance > distance) return false;
            hitInfo = new RaycastHit(this, ray.GetPoint(hitDistance), hitDistance);
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public Vector3 extents
        {
            get { return size * 0.5f; }
            set { size = value * 2f; }
        }

        protected override Bounds localBounds
        {
            get { return new Bounds(center, size); }
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        protected override Bounds localBounds
        {
            get
            {
                Vector3 size = Vector3.one * (radius * 2f);
                size[direction] = Mathf.Max(height, radius * 2f);
                return new Bounds(center, size);
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public float drag;
        public bool isKinematic;
        public bool freezeRotation;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            // Velocity changes at once in this stub; Unity applies the force during the next
            // physics step, so there a velocity read right after the call is still unchanged.
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        public void AddForce(Vector3 force)
        {
            AddForce(force, ForceMode.Force);
        }

        public void AddForce(float x, float y, float z, ForceMode mode)
        {
            AddForce(new Vector3(x, y, z), mode);
        }
    }

    public class Collision
    {
        public Collider collider;

        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider != null ? collider.GetComponent<Rigidbody>() : null; } }
    }

    public static class Physics
    {
        // One fixed step: every live non-kinematic body is slowed by its drag and moved by its velocity.
        public static void Simulate(float dt)
        {
            foreach (Rigidbody body in live<Rigidbody>())
            {
                if (body.isKinematic) continue;
                body.velocity *= Mathf.Clamp01(1f - body.drag * dt);
                body.transform.position += body.velocity * dt;
            }
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider collider in live<Collider>())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0) continue;
                RaycastHit hit;
                if (!collider.Raycast(ray, out hit, distance)) continue;
                if (found && hit.distance >= hitInfo.distance) continue;
                hitInfo = hit;
                found = true;
            }
            return found;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            // Passing -1 lets every layer be hit, the Ignore Raycast layer (2) included; Unity's
            // default mask, DefaultRaycastLayers, leaves that layer out.
            return Raycast(ray, out hitInfo, distance, -1);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity, -1);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider collider in live<Collider>())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0) continue;
                RaycastHit hit;
                if (collider.Raycast(ray, out hit, distance)) hits.Add(hit);
            }
            return hits.ToArray();
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            return Raycast(new Ray(start, end - start), out hitInfo, (end - start).magnitude, layerMask);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            return Linecast(start, end, out hitInfo, -1);
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
        {
            return Linecast(start, end, out _, layerMask);
        }

        private static List<T> live<T>() where T : Component
        {
            List<T> result = new List<T>();
            foreach (GameObject gameObject in new List<GameObject>(Engine.liveObjects))
            {
                if (gameObject == null || !gameObject.activeInHierarchy) continue;
                result.AddRange(gameObject.GetComponents<T>());
            }
            return result;
        }
    }
}
