// Stand-in for the vehicle-physics asset kit's skidmarks manager (RCC_Skidmarks). No marks are drawn
// here, so Reset has nothing to clear.
using UnityEngine;

public class RCC_Skidmarks : MonoBehaviour
{
    public void Reset()
    {
    }
}
