/*
 * Pauses the race. Entry hides the input panels and shows the pause screen, and Exit hides it. Its
 * buttons continue, open settings, reset the level, or end it in Exit mode.
 */
using UnityEngine;

namespace LevelStates {
	public class PauseState: BaseState {
		//Public==========================================

		public PauseState() : base() { }
		
		public override void Enter() {
			base.Enter();
			
			levelScreenController.inputPanelsController.Hide();
			pauseScreenController.Show();
		}
		
		public override void Exit() {
			base.Exit();
			
			pauseScreenController.Hide();
		}
		
		/// <summary>
		/// Continue goes through ContinueState, so play resumes only after that state's countdown.
		/// </summary>
		public void OnContinueButtonClickEvent() {
			levelController.ToContinueState();
		}
		
		public void OnSettingsButtonClickEvent() {
			settingsPanelController.Show();
		}
		
		public void OnExitButtonClickEvent() {
			// The level end event is raised first. The interstitial is shown only for players
			// without the no-ads flag.
			levelController.InvokeLevelEndEvent(LevelEndMode.Exit);			

			if (!playerData.noAds) {
				Singleton<AdSystem>.Instance.ShowInterstitialVideo();
			}
		}
		
		public void OnResetButtonClickEvent() {
			levelController.ToResetState();
		}

		//Protected=============================================
		
		protected override void AddListeners() {
			base.AddListeners();
			
			PauseScreenController.ContinueButtonClickEvent += OnContinueButtonClickEvent;
			PauseScreenController.SettingsButtonClickEvent += OnSettingsButtonClickEvent;
			PauseScreenController.ExitButtonClickEvent += OnExitButtonClickEvent;
			PauseScreenController.ResetButtonClickEvent += OnResetButtonClickEvent;
		}

		protected override void RemoveListeners() {
			base.RemoveListeners();

			PauseScreenController.ContinueButtonClickEvent -= OnContinueButtonClickEvent;
			PauseScreenController.SettingsButtonClickEvent -= OnSettingsButtonClickEvent;
			PauseScreenController.ExitButtonClickEvent -= OnExitButtonClickEvent;
			PauseScreenController.ResetButtonClickEvent -= OnResetButtonClickEvent;
		}
	}
}
