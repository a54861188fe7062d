// Stand-in for the Unity engine (UnityEngine): plain physics. A non-kinematic Rigidbody moves by its velocity each
// frame (no gravity, no collisions); colliders only raise trigger events (EngineHost); queries answer empty.
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        VelocityChange = 2
    }

    public class Rigidbody : Component
    {
        [SerializeField]
        bool m_IsKinematic;

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }

        // The only mode the game uses is VelocityChange: the force adds to the velocity as it is.
        public void AddRelativeForce(Vector3 force, ForceMode mode)
        {
            if (!isKinematic)
            {
                velocity += transform.TransformDirection(force);
            }
        }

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
        Vector3 m_Size = Vector3.one;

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
                // The box is always centred on the transform's origin, because this stub has no
                // center offset, unlike Unity's BoxCollider, whose bounds move with its center.
                Vector3 corner = Vector3.Scale(m_Size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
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
        float m_Radius = 0.5f;

        internal override bool WorldBounds(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale;
            float r = m_Radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            // Likewise, the sphere always sits on the transform's origin with no center offset,
            // which Unity's SphereCollider has.
            Vector3 c = transform.TransformPoint(Vector3.zero);
            min = c - new Vector3(r, r, r);
            max = c + new Vector3(r, r, r);
            return true;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;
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
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) => new RaycastHit[0];
        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance) => new RaycastHit[0];
    }
}
