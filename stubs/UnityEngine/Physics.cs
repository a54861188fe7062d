// Stand-in for the Unity engine (UnityEngine): plain physics. A non-kinematic Rigidbody moves by its velocity each
// frame (no gravity, no collisions); colliders only raise trigger events (EngineHost); queries answer empty.
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }

    public class Rigidbody : Component
    {
        [SerializeField]
        float m_Mass = 1f;
        [SerializeField]
        bool m_IsKinematic;
        [SerializeField]
        bool m_NoGravity;

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }

        public float mass
        {
            get { return m_Mass; }
            set { m_Mass = value; }
        }

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }

        public bool useGravity
        {
            get { return !m_NoGravity; }
            set { m_NoGravity = !value; }
        }

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic)
            {
                return;
            }
            switch (mode)
            {
                case ForceMode.Force:
                    velocity += force / mass * Time.fixedDeltaTime;
                    break;
                case ForceMode.Acceleration:
                    velocity += force * Time.fixedDeltaTime;
                    break;
                case ForceMode.Impulse:
                    velocity += force / mass;
                    break;
                default:
                    velocity += force;
                    break;
            }
        }

        public void AddRelativeForce(Vector3 force) => AddRelativeForce(force, ForceMode.Force);
        public void AddRelativeForce(Vector3 force, ForceMode mode) => AddForce(transform.TransformDirection(force), mode);

        internal void Step(float dt)
        {
            if (isKinematic || !gameObject.activeInHierarchy)
            {
                return;
            }
            Transform t = transform;
            t.position += velocity * dt;
            float speed = angularVelocity.magnitude;
            if (speed > 1e-6f)
            {
                t.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, angularVelocity / speed) * t.rotation;
            }
        }
    }

    public class Collider : Component
    {
        [SerializeField]
        bool m_Disabled;
        [SerializeField]
        bool m_IsTrigger;

        public bool enabled
        {
            get { return !m_Disabled; }
            set { m_Disabled = !value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null)
                    {
                        return rb;
                    }
                }
                return null;
            }
        }

        // World-space axis-aligned bounds; false for colliders without a shape here.
        internal virtual bool WorldBounds(out Vector3 min, out Vector3 max)
        {
            min = max = Vector3.zero;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField]
        Vector3 m_Center;
        [SerializeField]
        Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override bool WorldBounds(out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            Transform t = transform;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = m_Center + Vector3.Scale(m_Size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                Vector3 w = t.TransformPoint(corner);
                min = Vector3.Min(min, w);
                max = Vector3.Max(max, w);
            }
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField]
        Vector3 m_Center;
        [SerializeField]
        float m_Radius = 0.5f;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        internal override bool WorldBounds(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale;
            float r = m_Radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            Vector3 c = transform.TransformPoint(m_Center);
            min = c - new Vector3(r, r, r);
            max = c + new Vector3(r, r, r);
            return true;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius) => new Collider[0];
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) => new Collider[0];
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) => new RaycastHit[0];
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) => new RaycastHit[0];
        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance) => new RaycastHit[0];
        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance, int layerMask) => new RaycastHit[0];
    }
}
