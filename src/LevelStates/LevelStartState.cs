/*
 * Sets up a new race from the level data. It resets the race timer and vehicle data, counts a play
 * and clears skid marks. It loads the chosen track and music and sizes the checkpoint display. It
 * spawns the chosen vehicle at the track spawn point and starts the countdown that leads to the
 * race state.
 */
using UnityEngine;

namespace LevelStates {
	public class LevelStartState: BaseState {
		//Public==========================================

		public LevelStartState() : base() { }

		public override void Enter() {
			base.Enter();

			level.race.SpawnResetTimer(rulesData.checkpointReachedValue);
			level.vehicle.Init(rulesData);
			level.session.totalPlays ++;

			skidmarksController.Reset();

			stagesController.ShowHouseStage(level.raceTrackIndex, level.raceType);

			Singleton<AudioSystem>.Instance.PlayAudioClip("House", AudioLayer.Music, true);
			
			// CurrentTrackController is read after ShowHouseStage has been called for the chosen
			// track and race type.
			levelScreenController.InitialCheckpointsReachedVisualize(levelController.stagesController.CurrentTrackController.collectableItemsController.TotalCheckpointsAmount);

			level.race.SetInitialSpawnPoint(stagesController.CurrentTrackController.spawnPoint);

			// ShowVehicle swaps to the race vehicle type first, so the vehicle controller is set up
			// with the vehicle shown for the race.
			vehiclesController.ShowVehicle(level.vehicleType, stagesController.CurrentTrackController.spawnPoint);
			vehicleController.Init(level, levelController.vehiclesController.CurrentVehicle);

			CameraController.Instance.ToFollowState(vehiclesController.CurrentVehicle.transform);

			StartCoroutine(CountdownRoutine());

			vehicleController.currentVehicleController.SetVehicleParameters(level.vehicleType);
		}

		public override void Exit() {
			base.Exit();

			StopAllCoroutines();
		}
	}
}
