/*
 * State of the level being played: the chosen vehicle type, race type and track index, plus new
 * session, vehicle and race objects.
 */
using System;
using UnityEngine;

[Serializable]
public class Level
{
    public VehicleType      vehicleType;
    public RaceType         raceType;
    public int              raceTrackIndex;
    public Session          session = new Session();
    public Vehicle          vehicle = new Vehicle();
    public Race             race = new Race();
}
