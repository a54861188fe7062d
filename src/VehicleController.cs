/*
 * Wraps the RCC car controller found on a supplied vehicle object, exposing its speed, rigidbody,
 * transform and wheels and forwarding enable, disable and input calls. Init must run first,
 * because every property and control method dereferences currentVehicleController. Enabling the
 * engine and disabling the controller both stop the vehicle through Reset, which zeroes the body's
 * motion and locks every wheel.
 */
using System.Linq;
using UnityEngine;

public class VehicleController : BaseMonoBehaviour {
  public RCC_CarControllerV3 currentVehicleController;
  public VehicleClass vehicleClass;
  
  #region Variables

  public float Speed => currentVehicleController.Speed;
  public Rigidbody RB => currentVehicleController.RB;
  public Transform Transform => currentVehicleController.Transform;
  public RCC_WheelCollider[] WheelColliders => currentVehicleController.AllWheelColliders;

  #endregion
  
  #region Init

  /// <summary>
  /// Fails if the object has no RCC_CarControllerV3, since GetComponent then returns null and
  /// EnableEngine dereferences it.
  /// </summary>
  public void Init(Level level, GameObject vehicle) {
    currentVehicleController = vehicle.GetComponent<RCC_CarControllerV3>();
    SetVehicleClass(level.vehicleType);
    EnableEngine();
  }

  #endregion

  #region Control

  public void EnableController() {
    currentVehicleController.EnableController();
  }

  public void DisableController() {
    currentVehicleController.DisableController();
    Reset();
  }

  public void EnableEngine() {
    currentVehicleController.EnableEngine();
    Reset();
  }

  public void DisableEngine() {
    currentVehicleController.DisableEngine();
  }

  public void SetInput(InputData inputData) {
    currentVehicleController.SetInput(inputData);
  }

  public void SetCoordinates(Vector3 position, Vector3 rotation) {
    Transform.position = position;
    Transform.transform.eulerAngles = rotation;
  }
  
  /// <summary>
  /// Defaults to Car and then overrides it: Bull or Tiger gives Tank, Chopper gives Helicopter, and
  /// any other type stays Car.
  /// </summary>
  private void SetVehicleClass(VehicleType vehicleType) {
    vehicleClass = VehicleClass.Car;
    if (vehicleType == VehicleType.Bull || vehicleType == VehicleType.Tiger) {
      vehicleClass = VehicleClass.Tank;
    }

    if (vehicleType == VehicleType.Chopper) {
      vehicleClass = VehicleClass.Helicopter;
    }
  }
  
  private void Reset() {
    ResetChassis();
    // Copies the wheel array into a list so ForEach can reset each wheel.
    WheelColliders.ToList().ForEach(ResetWheel);
  }

  private void ResetChassis() {
    // Velocities are cleared while the body is kinematic, and physics is switched back on
    // afterwards.
    RB.isKinematic = true;
    RB.velocity = new Vector3(0, 0, 0);
    RB.angularVelocity = new Vector3(0, 0, 0);
    RB.isKinematic = false;
  }

  private void ResetWheel(RCC_WheelCollider wheelCollider) {
    wheelCollider.wheelCollider.motorTorque = 0;
    // Zero drive torque with infinite brake torque leaves the wheel held still until something
    // sets new torques.
    wheelCollider.wheelCollider.brakeTorque = Mathf.Infinity;
  }
  
  #endregion
}
