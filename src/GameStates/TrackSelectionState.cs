/*
 * Lets the player pick a track for the race type already chosen. Entry shows the track screen with
 * the race type, user and rules. A track click stores the index on the level, logs it and starts
 * the level. The other buttons return to race selection, open settings or show the free-coins
 * panel.
 */
using Firebase.Analytics;

namespace GameStates {
	public class TrackSelectionState: BaseState {
		//Public=========================================

		public TrackSelectionState() : base() { }

		public override void Enter() {
			base.Enter();

			trackSelectionScreenController.Show(game.level.raceType, game.player.user, game.rulesData);
		}

		public override void Exit() {
			base.Exit();

			trackSelectionScreenController.Hide();
		}

		//Handlers=======================================

		public void OnTrackSelectionButtonClickEvent(int trackIndex) {
			// The index is stored before the state change so the level started next reads the
			// chosen track. For a race type named A and index 2, the logged value is A2.
			game.level.raceTrackIndex = trackIndex;
			
			FirebaseAnalytics.LogEvent("track_selection_button_click", 
				"selected_track", game.level.raceType.ToString() + trackIndex.ToString()
			);
			
			gameController.ToLevelState();
		}

		public void OnReturnButtonClickEvent() {
			gameController.ToRaceSelectionState();
		}

		public void OnSettingsButtonClickEvent() {
			settingsPanelController.Show();
		}

		public void OnFreeCoinsButtonClickEvent() {
			FirebaseAnalytics.LogEvent("track_selection_free_coins_button_click");
			
			ShowFreeCoinsPanelController();
		}

		//Protected=====================================
		
		protected override void AddListeners() {
			TrackPanelController.TrackSelectionButtonClickEvent += OnTrackSelectionButtonClickEvent;
			TrackSelectionScreenController.FreeCoinsButtonClickEvent += OnFreeCoinsButtonClickEvent;

			TrackSelectionScreenController.ReturnButtonClickEvent += OnReturnButtonClickEvent;
			TrackSelectionScreenController.SettingsButtonClickEvent += OnSettingsButtonClickEvent;
		}

		/// <summary>
		/// This removes exactly the four handlers added above.
		/// </summary>
		protected override void RemoveListeners() {
			TrackPanelController.TrackSelectionButtonClickEvent -= OnTrackSelectionButtonClickEvent;
			TrackSelectionScreenController.FreeCoinsButtonClickEvent -= OnFreeCoinsButtonClickEvent;

			TrackSelectionScreenController.ReturnButtonClickEvent -= OnReturnButtonClickEvent;
			TrackSelectionScreenController.SettingsButtonClickEvent -= OnSettingsButtonClickEvent;
		}
	}
}
