/*
 * Puts the player back in the race after a failure. Enter reinitialises the vehicle data while
 * keeping its coins and rebinds the controller to the current vehicle. It then resets the
 * checkpoint timer to the respawn value, moves the vehicle to the last checkpoint and starts the
 * countdown. Exit stops that coroutine.
 */
using System.Collections.Generic;

using UnityEngine;


namespace LevelStates
{
    public class RespawnState : BaseState
    {
        #region PUBLIC_METHODS

        public override void Enter()
        {
            base.Enter();

            InitLevelVehicle();

            vehicleController.Init(level, levelController.vehiclesController.CurrentVehicle);

            // Timer reset
            level.race.SpawnResetTimer(rulesData.respawnTimerValue);

            // Vehicle reset
            List<Vector3> lastCheckpointCoords = level.race.GetLastCheckpointCoords();
            // Coordinates are applied only when exactly two vectors come back. Otherwise the
            // vehicle stays where Init left it.
            if (lastCheckpointCoords.Count == 2)
            {
                vehicleController.SetCoordinates(lastCheckpointCoords[0], lastCheckpointCoords[1]);
            }

            StartCoroutine(CountdownRoutine());
        }

        public override void Exit()
        {
            base.Exit();

            StopAllCoroutines();
        }

        #endregion PUBLIC_METHODS

        #region PRIVATE_METHODS

        private void InitLevelVehicle()
        {
            // Passing the current coins back in keeps them across the reset.
            level.vehicle.Init(rulesData, level.vehicle.coins);
        }

        #endregion PRIVATE_METHODS
    }
}
