/*
 * Shown when race time runs out. The player can watch a rewarded video to respawn, or return.
 * Meanwhile a countdown ends the level in Exit mode when it finishes. Exit hides the screen and
 * stops the countdown coroutine.
 */
using System.Collections;
using UnityEngine;
using Firebase.Analytics;

namespace LevelStates {
	public class NoTimeState : BaseState {
		//Private===============================

		private const int TOTAL_COUNT = 5;
		private int count;

		//Public=======================================

		public NoTimeState() : base() { }
		
		public override void Enter() {
			base.Enter();
			
			noTimeScreenController.Show();
			
			StartCoroutine(CountdownRoutine());
		}
		
		public override void Exit() {
			base.Exit();
			
			noTimeScreenController.Hide();
			StopAllCoroutines();
		}
		
		//Handlers=====================================
		
		public void OnContinueButtonClickEvent() {
			FirebaseAnalytics.LogEvent("no_time_continue_event");

			Singleton<AdSystem>.Instance.ShowRewardedVideo(OnRewardedVideoCompleted, null);
		}
		
		public void OnReturnButtonClickEvent() {
			FirebaseAnalytics.LogEvent("no_time_return_event");

			if (!playerData.noAds) {
				Singleton<AdSystem>.Instance.ShowInterstitialVideo();
			}

			levelController.InvokeLevelEndEvent(LevelEndMode.Exit);

		}

		/// <summary>
		/// Passed to ShowRewardedVideo as its callback. It moves to the respawn state and marks the
		/// session as respawned.
		/// </summary>
		public void OnRewardedVideoCompleted() {
			levelController.ToRespawnState();
			level.session.hasRespawned = true;
		}
		
		//Protected====================================
		
		protected override void AddListeners() {
			base.AddListeners();
			
			NoTimeScreenController.ContinueButtonClickEvent += OnContinueButtonClickEvent;
			NoTimeScreenController.ReturnButtonClickEvent += OnReturnButtonClickEvent;
		}

		protected override void RemoveListeners() {
			base.RemoveListeners();

			NoTimeScreenController.ContinueButtonClickEvent -= OnContinueButtonClickEvent;
			NoTimeScreenController.ReturnButtonClickEvent -= OnReturnButtonClickEvent;
		}

		//Private======================================
		
		private IEnumerator CountdownRoutine() {
			// This private routine hides BaseState's protected CountdownRoutine, so Enter starts
			// this one. It shows 5 down to 0, six ticks one second apart with a sound on each,
			// then ends the level about 6 s after entry.
			count = TOTAL_COUNT;
			
			while (count >= 0) {
				Singleton<AudioSystem>.Instance.PlayAudioClip("Countdown", AudioLayer.Gameplay, false);
				
				noTimeScreenController.Show(count);
				
				yield return new WaitForSeconds(1);
				
				count --;
			}
			
			levelController.InvokeLevelEndEvent(LevelEndMode.Exit);
		}
	}
}
