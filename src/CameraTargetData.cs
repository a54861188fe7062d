/*
 * A MonoBehaviour holding a per-target camera distance and height.
 */
using UnityEngine;

public class CameraTargetData : MonoBehaviour
{
	public float distance;
	public float height;

	public CameraTargetData(float distance, float height)
	{
		this.distance = distance;
		this.height = height;
	}
}
