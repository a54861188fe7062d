/*
 * Serializable holder of a leaderboard's scores. The list stays null until it is assigned.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class Leaderboard
{
    public List<Score> scores;
    
    public Leaderboard() { }
}
