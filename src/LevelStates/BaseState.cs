/*
 * Base for every level state. Awake caches the controllers and screens from the LevelController on
 * the same object. The vehicle controller, rules, player data and level are read through to it, so
 * each state sees the latest values. The base also sends the pause button to the pause state and
 * provides the shared countdown and vehicle setup.
 */
using System.Collections;
using UnityEngine;
using Firebase.Analytics;

namespace LevelStates {
	public class BaseState: State {
		//Private============================
		private const int TOTAL_COUNT = 3;
		private int count;

		//Protected=============================
		protected LevelController levelController;
		protected VehiclesController vehiclesController;
		protected StagesController stagesController;
		protected RCC_Skidmarks skidmarksController;

		protected LevelScreenController levelScreenController;
		protected GameOverScreenController gameOverScreenController;
		protected PauseScreenController pauseScreenController;
		protected NoTimeScreenController noTimeScreenController;
		protected PlayerFellScreenController playerFellScreenController;
		protected RaceWinScreenController raceWinScreenController;

		protected SettingsPanelController settingsPanelController;
		
		/// <summary>
		/// Setting this property writes through to the LevelController, so all states share one
		/// vehicle controller.
		/// </summary>
		protected VehicleController vehicleController { 
			get {
				return levelController.vehicleController;
			} 
			set {
				levelController.vehicleController = value;
			}
		}
		
		/// <summary>
		/// These read-only views return whatever ToLevelStartState last stored, so no state keeps
		/// its own copy.
		/// </summary>
		protected RulesData rulesData { 
			get {
				return levelController.rulesData;
			} 
		}
		
		protected PlayerData playerData { 
			get {
				return levelController.playerData;
			} 
		}
		
		protected Level level { 
			get {
				return levelController.level;
			} 
		}
		
		//Public====================================
		public BaseState() : base() { }

		public override void Enter() {
			base.Enter();
		}

		public override void Exit() {
			base.Exit();
		}

		public virtual void OnPauseButtonClickEvent() {
			levelController.ToPauseState();
		}

		public void ShowInputPanel() {
			levelScreenController.inputPanelsController.Show(Config.settingsData.inputMode);
		}

		//Private===============================

		private void Awake() {
			// GetComponent finds the LevelController only when it sits on the same GameObject as
			// this state.
			levelController = GetComponent<LevelController>();

			vehiclesController = levelController.vehiclesController;
			stagesController = levelController.stagesController;
			skidmarksController = levelController.skidmarksController;

			levelScreenController = levelController.viewController.levelScreenController;
			pauseScreenController = levelController.viewController.pauseScreenController;
			noTimeScreenController = levelController.viewController.noTimeScreenController;
			playerFellScreenController = levelController.viewController.playerFellScreenController;
			raceWinScreenController = levelController.viewController.raceWinScreenController;

			settingsPanelController = levelController.viewController.settingsPanelController;
		}

		/// <summary>
		/// Pause is wired here, so subclasses that override this method call base.AddListeners to
		/// keep it.
		/// </summary>
		protected override void AddListeners() {
			InputPanelsController.PauseButtonClickEvent += OnPauseButtonClickEvent;
		}

		protected override void RemoveListeners() {
			InputPanelsController.PauseButtonClickEvent -= OnPauseButtonClickEvent;
		}

		/// <summary>
		/// Shows 3, 2, 1, 0 and then -1, five texts in all, 0.6 s apart, so the race starts 2.4 s
		/// after entry.
		/// </summary>
		protected IEnumerator CountdownRoutine() {
			count = TOTAL_COUNT;

			levelScreenController.ShowCountdownText(count);

			Singleton<AudioSystem>.Instance.PlayAudioClip("Countdown", AudioLayer.Gameplay, false);

			// The loop runs while count is above -1, so the last pass lowers it to -1 before the
			// exit.
			while (count > -1) {
				count --;

				yield return new WaitForSeconds(0.6f);

				// This is set on every tick, which keeps the rigidbody frozen for the whole
				// countdown.
				vehicleController.RB.isKinematic = true;

				levelScreenController.ShowCountdownText(count);

				// The final -1 tick updates the text without a sound. The sound therefore plays
				// four times, at 3, 2, 1 and 0.
				if (count >= 0) {
					Singleton<AudioSystem>.Instance.PlayAudioClip("Countdown", AudioLayer.Gameplay, false);
				}
			}

			// The vehicle is released only after the loop, right before the race state starts.
			vehicleController.RB.isKinematic = false;

			levelController.ToRaceState();
		}

		/// <summary>
		/// Enables the controller first, then shows the input panel for the input mode in the
		/// current settings.
		/// </summary>
		protected void InitVehicleController() {
			vehicleController.EnableController();
			ShowInputPanel();
		}
	}
}
