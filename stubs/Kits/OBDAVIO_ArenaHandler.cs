// Stand-in for the gameplay asset kit's arena mode class (OBDAVIO_ArenaHandler): holds the player
// vehicle of the arena.
using UnityEngine;

public class OBDAVIO_ArenaHandler : MonoBehaviour
{
    public GameObject playerVehicle;
}
