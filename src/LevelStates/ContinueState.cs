/*
 * Resumes a paused race. The camera follows the vehicle again, the engine is enabled and the
 * shared countdown restarts the race; Exit stops that countdown.
 */
using UnityEngine;
using Firebase.Analytics;

namespace LevelStates {
	public class ContinueState: BaseState {
		//Public==========================================

		public ContinueState() : base() { }
		
		public override void Enter() {
			CameraController.Instance.ToFollowState(vehiclesController.CurrentVehicle.transform);
			
			vehicleController.EnableEngine();
			
			StartCoroutine(CountdownRoutine());
		}
		
		public override void Exit() {
			base.Exit();

			StopAllCoroutines();
		}
	}
}
