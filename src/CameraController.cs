/*
 * Switches the camera between the static, orbit and follow states of its StateMachine base,
 * recording a pose or target with each change, and tweens the camera to a given pose with DOTween.
 */
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine;

public class CameraController : StateMachine
{
	public Transform target;
	public Pose currentPose;

	static CameraController instance;

	public static CameraController Instance
	{
		get
		{
			// The lookup repeats only while the cached reference is null.
			if (instance == null)
				instance = FindObjectOfType<CameraController>();
			return instance;
		}
	}


	public void ToStaticState(Pose pose)
	{
		this.currentPose = pose;
		ChangeState<CameraStates.StaticState>();
	}

	public void ToStaticState(Transform point)
	{
		this.currentPose = new Pose(point);
		ChangeState<CameraStates.StaticState>();
	}

	public void ToOrbitState(Transform target)
	{
		// Skips re-entering orbit when already orbiting, so only the target changes.
		if(Instance.CurrentState != Instance.GetState("OrbitState"))
			ChangeState<CameraStates.OrbitState>();
		this.target = target;
	}

	public void ToFollowState(Transform target)
	{
		this.target = target;
		ChangeState<CameraStates.FollowState>();
	}

	public void MoveTo(CameraMovement cameraMovement)
	{
		this.currentPose = new Pose(this.transform);
		ChangeState<CameraStates.StaticState>();
		// Both tweens share one duration and ease and run in parallel.
		this.transform.DORotate(cameraMovement.pose.rotation, cameraMovement.time).SetEase(cameraMovement.ease);
		// The callback fires once, when the position tween finishes.
		this.transform.DOMove(cameraMovement.pose.position, cameraMovement.time).SetEase(cameraMovement.ease).OnComplete(()=> {
			if (cameraMovement.onComplete != null) {
				cameraMovement.onComplete.Invoke();
			}
		});
	}
}
