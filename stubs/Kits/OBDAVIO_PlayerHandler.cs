// Stand-in for the gameplay asset kit's player class (OBDAVIO_PlayerHandler): the player car's coins
// and energy.
using UnityEngine;

public class OBDAVIO_PlayerHandler : MonoBehaviour
{
    public int totalCoins;
    public float totalEnergy = 100f;
}
