/*
 * Shown after the player falls. The screen offers a rewarded video to respawn, or a return that
 * ends the level. A countdown started on entry also ends the level in Exit mode when it finishes.
 * Exit hides the screen and stops the countdown.
 */
using System.Collections;
using UnityEngine;
using Firebase.Analytics;

namespace LevelStates {
	public class PlayerFellState : BaseState {
		//Private===============================

		private const int TOTAL_COUNT = 5;
		private int count;

		//Public===============================
		
		public PlayerFellState() : base() { }
		
		public override void Enter() {
			base.Enter();
			
			playerFellScreenController.Show();
			
			StartCoroutine(CountdownRoutine());
		}
		
		public override void Exit() {
			base.Exit();
			
			playerFellScreenController.Hide();
			StopAllCoroutines();
		}
		
		public void OnContinueButtonClickEvent() {
			FirebaseAnalytics.LogEvent("player_fell_continue_event");
			
			Singleton<AdSystem>.Instance.ShowRewardedVideo(OnRewardedVideoCompleted, null);
		}
		
		/// <summary>
		/// The interstitial is shown before the level end event is raised, unless the player has
		/// the no-ads flag.
		/// </summary>
		public void OnReturnButtonClickEvent() {
			FirebaseAnalytics.LogEvent("player_fell_return_event");

			if (!playerData.noAds) {
				Singleton<AdSystem>.Instance.ShowInterstitialVideo();
			}

			levelController.InvokeLevelEndEvent(LevelEndMode.Exit);
		}

		public void OnRewardedVideoCompleted() {
			levelController.ToRespawnState();
			level.session.hasRespawned = true;
		}

		//Protected=============================
		
		protected override void AddListeners() {
			base.AddListeners();
			
			PlayerFellScreenController.ContinueButtonClickEvent += OnContinueButtonClickEvent;
			PlayerFellScreenController.ReturnButtonClickEvent += OnReturnButtonClickEvent;
		}
		
		protected override void RemoveListeners() {
			base.RemoveListeners();
			
			PlayerFellScreenController.ContinueButtonClickEvent -= OnContinueButtonClickEvent;
			PlayerFellScreenController.ReturnButtonClickEvent -= OnReturnButtonClickEvent;
		}
		
		//Private==============================
		
		private IEnumerator CountdownRoutine() {
			// This hides the base countdown of the same name. It shows 5, 4, 3, 2, 1 and 0 with a
			// sound each, one second apart, then ends the level about 6 s after entry.
			count = TOTAL_COUNT;
			
			while (count >= 0) {
				Singleton<AudioSystem>.Instance.PlayAudioClip("Countdown", AudioLayer.Gameplay, false);
				
				playerFellScreenController.Show(count);
				
				yield return new WaitForSeconds(1);
				
				count --;
			}
			
			levelController.InvokeLevelEndEvent(LevelEndMode.Exit);
		}
	}
}
