/*
 * An interface of two parameterless methods, each returning a GameObject, for object pooling.
 */
using UnityEngine;

public interface IPool
{
	GameObject PopObject();
	GameObject PushObject();
}
