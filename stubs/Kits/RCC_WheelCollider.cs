// Stand-in for the vehicle-physics asset kit's wheel (RCC_WheelCollider): gives the game the
// wheel's UnityEngine.WheelCollider.
using UnityEngine;

[RequireComponent(typeof(WheelCollider))]
public class RCC_WheelCollider : MonoBehaviour
{
    public WheelCollider wheelCollider
    {
        get { return GetComponent<WheelCollider>(); }
    }
}
