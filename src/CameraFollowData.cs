/*
 * A serializable bundle of follow-camera settings: height and rotation damping, plus height and
 * distance, all set by the constructor.
 */
using System;

[Serializable]
public class CameraFollowData
{
	public float heightDamping;
	public float rotationDamping;
	public float height;
	public float distance;

	public CameraFollowData(float heightDamping, float rotationDamping, float height, float distance)
	{
		this.heightDamping = heightDamping;
		this.rotationDamping = rotationDamping;
		this.height = height;
		this.distance = distance;
	}
}
