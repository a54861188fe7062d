// Stand-in for the Unity engine's wheel and collision types (UnityEngine.WheelCollider, Collision):
// the wheel holds the torques and steer angle it is given; no wheel physics runs.
namespace UnityEngine
{
    public class WheelCollider : Collider
    {
        public float motorTorque;
        public float brakeTorque;
        public float steerAngle;
        public float radius = 0.5f;

        public float rpm
        {
            get { return 0f; }
        }

        public bool isGrounded
        {
            get { return true; }
        }
    }

    // What OnCollisionEnter receives; settable so that a host can make one.
    public class Collision
    {
        public Collider collider { get; set; }
        public Vector3 relativeVelocity { get; set; }

        public GameObject gameObject
        {
            get { return collider ? collider.gameObject : null; }
        }
    }
}
