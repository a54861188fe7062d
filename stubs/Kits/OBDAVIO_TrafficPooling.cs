// Stand-in for the gameplay asset kit's highway traffic pool (OBDAVIO_TrafficPooling): holds the
// player vehicle the traffic is placed around.
using UnityEngine;

public class OBDAVIO_TrafficPooling : MonoBehaviour
{
    static OBDAVIO_TrafficPooling instance;

    public static OBDAVIO_TrafficPooling Instance
    {
        get { return instance ? instance : (instance = FindObjectOfType<OBDAVIO_TrafficPooling>()); }
    }

    public Transform playerVehicle;
}
