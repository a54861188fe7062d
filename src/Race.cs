/*
 * Tracks progress through a checkpoint race: a checkpoint timer, a time-used timer, the count of
 * checkpoints reached, the respawn pose, and whether the final checkpoint was taken.
 * SetInitialSpawnPoint resets the run. Each CheckPointReached adds time and moves the respawn pose
 * to that checkpoint. SpawnResetTimer sets the checkpoint timer outright.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class Race
{
	public float checkpointTimer;
	public float timeUsedTimer;

	private int totalCheckpointsReached;
	private Vector3 lastCheckpointPosition;
	private Vector3 lastCheckpointRotation;
	private bool finalCheckpointPicked;

	public void resetTimedUsedTimer()
	{
		timeUsedTimer = 0.0f;
	}

	public bool GetFinalCheckpointPickedValue()
	{
		return this.finalCheckpointPicked;
	}

	public void SetInitialSpawnPoint(Transform spawnPoint)
	{
		this.lastCheckpointPosition = spawnPoint.position;
		this.lastCheckpointRotation = spawnPoint.eulerAngles;
		// checkpointTimer is not reset here; SpawnResetTimer sets it separately.
		this.totalCheckpointsReached = 0;
		resetTimedUsedTimer();
		this.finalCheckpointPicked = false;
	}

	public int GetTotalCheckpointsReached()
	{
		return this.totalCheckpointsReached;
	}

	/// <summary>
	/// Returns the position at index 0 and the Euler rotation at index 1.
	/// </summary>
	public List<Vector3> GetLastCheckpointCoords()
	{
		var coords = new List<Vector3>();
		coords.Add (this.lastCheckpointPosition);
		coords.Add(this.lastCheckpointRotation);

		return coords;
	}

	public void CheckPointReached(GameObject checkpoint, float checkpointReachedValue)
	{
		this.totalCheckpointsReached++;
		// With RulesData's default checkpointReachedValue of 10, a timer at 4.5 becomes 14.5.
		this.checkpointTimer += checkpointReachedValue;
		// Reads the parent transform, so a checkpoint object without a parent throws here.
		this.lastCheckpointPosition = checkpoint.transform.parent.position;
		this.lastCheckpointRotation = checkpoint.transform.parent.eulerAngles;
	}

	public void FinalCheckpointReached()
	{
		this.finalCheckpointPicked = true;
	}

	public void SpawnResetTimer(float firstSpawnTimerValue)
	{
		this.checkpointTimer = firstSpawnTimerValue;
	}
}
