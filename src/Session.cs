/*
 * Per-level session counters: the number of plays and whether a respawn happened.
 */
using System;

[Serializable]
public class Session
{
	public int 						totalPlays;
	public bool						hasRespawned;

	public Session() { }
}
