/*
 * Deactivates its GameObject once the ParticleSystem on it is no longer alive, checking every
 * frame.
 */
using UnityEngine;

public class ParticleSystemAutoDisableBehaviour : MonoBehaviour
{
	#region Member Variables

    ParticleSystem ps;

    #endregion

    #region Methods

    void Start ()
    {
	    ps = GetComponent<ParticleSystem>();
	}
	
	void Update ()
	{
	    if (ps && !ps.IsAlive()) gameObject.SetActive(false);
	}

    #endregion
}
