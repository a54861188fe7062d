/*
 * A state machine for the race scene. It holds the vehicle, stage, view and skidmark controllers
 * and keeps the rules, player, level and catalog data handed over at race start. It offers one
 * method per level state that switches to that state. The level states read the data back through
 * this object, and a race end is reported through the static LevelEndEvent.
 */
using UnityEngine;

public class LevelController: StateMachine {
	//Public====================================

	public static event LevelEndEventHandler LevelEndEvent = delegate(LevelEndMode levelEndMode) {};

	public ViewController viewController;
	public VehiclesController vehiclesController;
	public StagesController stagesController;
	public VehicleController vehicleController;
	public RCC_Skidmarks skidmarksController;

	public RulesData rulesData;
	public PlayerData playerData;
	public Level level;
	public Catalog catalog;

	public LevelController() : base() {}

	public void Init() {
		vehiclesController.Init();
		stagesController.Init();
	}

	public void ToGarageState() {
		// The current vehicle type is placed at the garage spawn point before switching, so
		// GarageState is entered with the vehicle already shown.
		vehiclesController.ShowVehicle(vehiclesController.CurrentVehicleType, stagesController.garageStageController.spawnPoint);

		ChangeState<LevelStates.GarageState>();
	}

	public void ToLevelStartState(RulesData rulesData, PlayerData playerData, Level level, Catalog catalog) {
		this.rulesData = rulesData;
		this.playerData = playerData;
		this.level = level;
		this.catalog = catalog;

		ChangeState<LevelStates.LevelStartState>();
	}

	/// <summary>
	/// The event starts with an empty delegate, so raising it with no subscribers does not throw.
	/// </summary>
	public void InvokeLevelEndEvent(LevelEndMode levelEndMode) {
		LevelEndEvent(levelEndMode);
	}

	public void ToRespawnState() {
		ChangeState<LevelStates.RespawnState>();
	}

	public void ToPauseState() {
		ChangeState<LevelStates.PauseState>();
	}

	public void ToContinueState() {
		ChangeState<LevelStates.ContinueState>();
	}

	public void ToResetState() {
		ChangeState<LevelStates.ResetState>();
	}

	public void ToRaceState() {
		ChangeState<LevelStates.RaceState>();
	}

	public void ToNoTimeState() {
		ChangeState<LevelStates.NoTimeState>();
	}

	public void ToPlayerFellState() {
		ChangeState<LevelStates.PlayerFellState>();
	}

	public void ToRaceWinState() {
		ChangeState<LevelStates.RaceWinState>();
	}

	//Delegates=================================
	public delegate void LevelEndEventHandler(LevelEndMode levelEndMode);
}
