// Stand-in for the gameplay asset kit's chase camera (OBDAVIO_VehicleCamera): holds the player car
// it follows and its distance, height and reverse setting; takes the car when the player spawns.
using UnityEngine;

public class OBDAVIO_VehicleCamera : MonoBehaviour
{
    public GameObject playerCar;
    public float distance = 6f;
    public float height = 2f;
    public bool reverseCam = true;

    void OnEnable()
    {
        OBDAVIO_GameplayHandler.OnPlayerSpawned += PlayerSpawned;
    }

    void OnDisable()
    {
        OBDAVIO_GameplayHandler.OnPlayerSpawned -= PlayerSpawned;
    }

    void PlayerSpawned(OBDAVIO_PlayerHandler player)
    {
        SetPlayerCar(player.gameObject);
    }

    public void SetPlayerCar(GameObject car)
    {
        playerCar = car;
    }
}
