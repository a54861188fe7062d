/*
 * A position and an Euler rotation kept together in a serializable form.
 */
using System;
using UnityEngine;

[Serializable]
public class Pose
{
	public Vector3 position;
	public Vector3 rotation;

	public Pose() { }

    public Pose(Vector3 position, Vector3 rotation)
    {
        this.position = position;
        this.rotation = rotation;
    }

    /// <summary>
    /// Copies the transform's world position and rotation at the moment of the call. Later moves of
    /// the transform are not reflected.
    /// </summary>
    public Pose(Transform transform) : this(transform.position, transform.rotation.eulerAngles)
    { }
}
