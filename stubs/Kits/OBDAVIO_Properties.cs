// Stand-in for the gameplay asset kit's settings class (OBDAVIO_Properties): the time scale the
// gameplay scene runs at.
using UnityEngine;

public class OBDAVIO_Properties : MonoBehaviour
{
    static OBDAVIO_Properties instance;

    public static OBDAVIO_Properties Instance
    {
        get { return instance ? instance : (instance = FindObjectOfType<OBDAVIO_Properties>()); }
    }

    public float timeScale = 1f;
}
