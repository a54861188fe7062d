// Stand-in for the gameplay asset kit's highway coin pool (OBDAVIO_CoinsPooling): holds the player
// vehicle the coins are placed ahead of.
using UnityEngine;

public class OBDAVIO_CoinsPooling : MonoBehaviour
{
    static OBDAVIO_CoinsPooling instance;

    public static OBDAVIO_CoinsPooling Instance
    {
        get { return instance ? instance : (instance = FindObjectOfType<OBDAVIO_CoinsPooling>()); }
    }

    public Transform playerVehicle;
}
