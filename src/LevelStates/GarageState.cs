/*
 * A level state that only shows the garage stage when entered.
 */
namespace LevelStates {
	public class GarageState : BaseState {
		//Public=======================================

		public GarageState() : base() { }
		
		public override void Enter() {
			base.Enter();
			
			stagesController.ShowGarageStage();
		}
	}
}
