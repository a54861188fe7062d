/*
 * Creates one hidden child instance per prefab in Init and shows one at a time at a spawn point. A
 * vehicle's list index is its VehicleType value, so the prefab order must match the enum. The next
 * and previous methods wrap around and reuse the stored spawn point, so ShowVehicle has to be
 * called before them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class VehiclesController : BaseMonoBehaviour {
  [SerializeField] private List<GameObject> vehiclesPrefabs;
  private int currentVehicleIndex;
  
  private readonly List<GameObject> vehicles = new List<GameObject>();
  private Transform spawnPoint;

  /// <summary>
  /// IndexOf finds the element at currentVehicleIndex itself, so this is that index cast to
  /// VehicleType.
  /// </summary>
  public VehicleType CurrentVehicleType => (VehicleType) vehicles.IndexOf(vehicles[currentVehicleIndex]);
  public GameObject CurrentVehicle => vehicles[currentVehicleIndex];

  public override void Init() {
    vehiclesPrefabs.ForEach(prefab => {
      InstantiateVehicle(prefab);
    });
  }

  public void ShowVehicle(VehicleType vehicleType, Transform spawnPoint) {
    currentVehicleIndex = (int) vehicleType;
    HideVehicles();
    this.spawnPoint = spawnPoint;
    var currentVehicle = vehicles[currentVehicleIndex];
    currentVehicle.transform.position = spawnPoint.transform.position;
    currentVehicle.transform.rotation = spawnPoint.transform.rotation;
    currentVehicle.SetActive(true);
  }

  public void ShowNextVehicle() {
    // Wraps forward: with three vehicles, index 2 goes to 0.
    currentVehicleIndex = currentVehicleIndex < vehicles.Count - 1 ? currentVehicleIndex + 1 : 0;
    ShowVehicle(CurrentVehicleType, spawnPoint);
  }

  public void ShowPreviousVehicle() {
    // Wraps backward: with three vehicles, index 0 goes to 2.
    currentVehicleIndex = currentVehicleIndex >= 1 ? currentVehicleIndex - 1 : vehicles.Count - 1;
    ShowVehicle(CurrentVehicleType, spawnPoint);
  }

  /// <summary>
  /// Deactivates every vehicle except the current one; ShowVehicle activates the current one
  /// itself.
  /// </summary>
  private void HideVehicles() {
    vehicles.Where(vehicle => vehicle != vehicles[currentVehicleIndex]).ToList()
      .ForEach(vehicle => { vehicle.SetActive(false); });
  }

  private void InstantiateVehicle(GameObject prefab) {
    var vehicle = Instantiate(prefab, transform);
    vehicle.SetActive(false);
    vehicles.Add(vehicle);
  }
}
