// Stand-in for the Unity engine's wheel and collision types (UnityEngine.WheelCollider, Collision):
// the wheel holds the torques it is given; no wheel physics runs.
namespace UnityEngine
{
    public class WheelCollider : Collider
    {
        public float motorTorque;
        public float brakeTorque;
    }

    // What OnCollisionEnter receives.
    public class Collision
    {
    }
}
