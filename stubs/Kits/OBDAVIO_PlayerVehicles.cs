// Stand-in for the gameplay asset kit's vehicle list (OBDAVIO_PlayerVehicles): the car prefabs the
// player can spawn with.
using System;
using UnityEngine;

public class OBDAVIO_PlayerVehicles : MonoBehaviour
{
    [Serializable]
    public class PlayerVehicle
    {
        public RCC_CarControllerV3 vehicle;
    }

    static OBDAVIO_PlayerVehicles instance;

    public static OBDAVIO_PlayerVehicles Instance
    {
        get { return instance ? instance : (instance = FindObjectOfType<OBDAVIO_PlayerVehicles>()); }
    }

    public PlayerVehicle[] vehicles;
}
