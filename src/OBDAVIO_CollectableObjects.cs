/*
 * Sorts the direct children of this object into typed lists by exact name match, tags each match,
 * then spins the active ones near the player. Start runs the sorting once and then launches a
 * coroutine that loops for the object's lifetime. The player is looked up lazily inside that loop,
 * so it need not exist when Start runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OBDAVIO_CollectableObjects : MonoBehaviour
{
	Transform player;
	public string batteryName = "Battery Name";
	public string twentyFiveDollarsName = "25 Coins Name";
	public string fiftyDollarsName = "50 Coins Name";
	public string hundredDollarsName = "100 Coins Name";
	public string fiveHundredDollarsName = "500 Coins Name";
	public string checkpointName = "Checkpoint Name";
	/// <summary>
	/// Holds every direct child; the typed lists below hold name-matched subsets of it, and a child
	/// matching no name stays only here, untagged.
	/// </summary>
	public List<Transform> collectableObjects = new List<Transform>();
	public List<Transform> batteries = new List<Transform>();
	public List<Transform> fiftyDollars = new List<Transform>();
	public List<Transform> twentyFiveDollars = new List<Transform>();
	public List<Transform> hundredDollars = new List<Transform>();
	public List<Transform> fiveHundredDollars = new List<Transform>();
	public List<Transform> checkpoints = new List<Transform>();

	/// <summary>
	/// Degrees per second about the Y axis.
	/// </summary>
	public float objectRotateSpeed = 100;

	float distance;

	void Start()
	{
		InitializeObjects();
		print("EEEEEEEEEEEEEEEEEEEEEEEEEEEE " + transform.name);
		StartCoroutine("AnimateObjects");
	}

	void InitializeObjects()
	{
		// Enumerating a Transform yields only direct children, not deeper descendants.
		foreach (Transform obj in transform)
		{
			collectableObjects.Add(obj);
		}

		// Make Batteries
		foreach (Transform obj in collectableObjects)
		{
			// The comparison is exact and case-sensitive; Unity raises an error if the tag is not
			// defined in the project.
			if (obj.name == batteryName)
			{
				batteries.Add(obj);
				obj.tag = "Battery";
			}
		}

		foreach (Transform obj in collectableObjects)
		{
			if (obj.name == twentyFiveDollarsName)
			{
				twentyFiveDollars.Add(obj);
				obj.tag = "TwentyFiveCoins";
			}
		}

		foreach (Transform obj in collectableObjects)
		{
			if (obj.name == fiftyDollarsName)
			{
				fiftyDollars.Add(obj);
				obj.tag = "FiftyCoins";
			}
		}

		foreach (Transform obj in collectableObjects)
		{
			if (obj.name == hundredDollarsName)
			{
				hundredDollars.Add(obj);
				obj.tag = "HundredCoins";
			}
		}

		foreach (Transform obj in collectableObjects)
		{
			if (obj.name == fiveHundredDollarsName)
			{
				fiveHundredDollars.Add(obj);
				obj.tag = "FiveHundredCoins";
			}
		}

		foreach (Transform obj in collectableObjects)
		{
			if (obj.name == checkpointName)
			{
				checkpoints.Add(obj);
				obj.tag = "Checkpoint";
			}
		}
		
	}

	IEnumerator AnimateObjects()
	{
		while (true)
		{
			// Ticks every 0.04 seconds, about 25 times per second, independent of Update.
			yield return new WaitForSeconds(0.04f);
			if (!player)
			{
				player = GameObject.FindGameObjectWithTag("Player").transform;
			}
			for (int i = 0; i < collectableObjects.Count; i++)
			{
				// activeSelf checks only the object's own flag, not whether a parent is inactive.
				if (collectableObjects[i].gameObject.activeSelf)
				{
					distance = Vector3.Distance(collectableObjects[i].transform.position, player.position);
					if (distance < 50)
					{
						// With the default speed, each tick turns 100 × 0.04 = 4 degrees, about
						// 100 degrees per second.
						collectableObjects[i].transform.Rotate(Vector3.up * objectRotateSpeed * 0.04f);
					}
				}
			}
		}
	}

	void Update()
	{

	}
}
