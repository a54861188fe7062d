// Stand-in for the vehicle-physics asset kit's car controller (RCC_CarControllerV3): keeps the input
// the game sets and, while controller and engine are on, drives the car's Rigidbody each frame.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public float acceleration = 10f;       // m/s per second at full gas
    public float brakeDeceleration = 20f;  // m/s per second at full brake
    public float boostAcceleration = 10f;  // m/s per second at full boost
    public float maxSpeed = 40f;           // m/s
    public float boostSpeed = 10f;         // m/s over maxSpeed while boosting
    public float steerRate = 60f;          // degrees per second at full steer and speed

    public bool canControl;
    public bool engineRunning = true;
    public bool lightsOn;
    public VehicleType vehicleType;
    public InputData input;

    public float Speed
    {
        get { return RB.velocity.magnitude * 3.6f; }
    }

    public Rigidbody RB
    {
        get { return GetComponent<Rigidbody>(); }
    }

    public Transform Transform
    {
        get { return transform; }
    }

    public RCC_WheelCollider[] AllWheelColliders
    {
        get { return GetComponentsInChildren<RCC_WheelCollider>(); }
    }

    public void SetVehicleParameters(VehicleType type)
    {
        vehicleType = type;
    }

    public void SetInput(InputData inputData)
    {
        if (canControl)
        {
            input = inputData;
        }
    }

    public void EnableController()
    {
        canControl = true;
    }

    public void DisableController()
    {
        canControl = false;
        input = null;
    }

    public void EnableEngine()
    {
        engineRunning = true;
    }

    public void DisableEngine()
    {
        engineRunning = false;
    }

    public void EnableLights()
    {
        lightsOn = true;
    }

    void Update()
    {
        Rigidbody rb = RB;
        if (!canControl || !engineRunning || input == null || rb == null || rb.isKinematic)
        {
            return;
        }
        float dt = Time.deltaTime;
        Vector3 velocity = rb.velocity;
        float speed = transform.InverseTransformDirection(velocity).z;
        speed += (input.gas * acceleration + input.boost * boostAcceleration) * dt;
        if (input.brake > 0f)
        {
            speed = Mathf.Max(0f, speed - input.brake * brakeDeceleration * dt);
        }
        speed = Mathf.Min(speed, maxSpeed + (input.boost > 0f ? boostSpeed : 0f));
        float turn = input.steer * steerRate * dt * Mathf.Clamp01(Mathf.Abs(speed) / 10f);
        transform.Rotate(Vector3.up * turn);
        rb.velocity = transform.forward * speed + Vector3.up * velocity.y;
    }
}
