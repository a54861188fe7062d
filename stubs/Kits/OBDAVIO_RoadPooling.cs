// Stand-in for the gameplay asset kit's highway road pool (OBDAVIO_RoadPooling): holds the transform
// the road is laid out ahead of.
using UnityEngine;

public class OBDAVIO_RoadPooling : MonoBehaviour
{
    static OBDAVIO_RoadPooling instance;

    public static OBDAVIO_RoadPooling Instance
    {
        get { return instance ? instance : (instance = FindObjectOfType<OBDAVIO_RoadPooling>()); }
    }

    public Transform reference;
}
