/*
 * Shows the result after a race win. Enter opens the win screen and fills in time, checkpoints and
 * prize, then plays looping win music. Both button handlers disable the buttons, log an analytics
 * event and request an interstitial unless the player has no-ads. After that, they raise the level
 * end event with Replay or Return. Listeners attach to static screen events.
 */
using Firebase.Analytics;

namespace LevelStates
{
    public class RaceWinState : BaseState
    {
        #region PUBLIC_METHODS

        public override void Enter()
        {
            base.Enter();

            raceWinScreenController.Show();

            raceWinScreenController.SetTotalTimeText(level.race.timeUsedTimer);
            raceWinScreenController.SetTotalCheckpointsText(level.race.GetTotalCheckpointsReached());
            // The prize is the catalog entry "RaceWin" plus the race type's string, plus
            // checkpoints times a multiplier. With 100 bundled coins, 5 checkpoints and a
            // multiplier of 10, that is 150.
            raceWinScreenController.SetTotalPrizeText(
                levelController.catalog.GetPrizeByID("RaceWin" + level.raceType).bundledCoins + 
                level.race.GetTotalCheckpointsReached() * levelController.rulesData.checkpointPrizeMultiplier
            );

            // Audio System
            Singleton<AudioSystem>.Instance.PlayAudioClip("RaceWin", AudioLayer.Music, true);
        }

        public override void Exit()
        {
            base.Exit();

            raceWinScreenController.Hide();
        }

        #endregion PUBLIC_METHODS

        #region EVENT_HANDLERS

        public void OnReplayButtonClickEvent()
        {
            // Disabling the buttons first stops a second tap from raising another level end.
            raceWinScreenController.DisableButtons();

            // Firebase Event
            FirebaseAnalytics.LogEvent("race_win_replay_event");

            if (!playerData.noAds)
            {
                // Ad System
                Singleton<AdSystem>.Instance.ShowInterstitialVideo();
            }

            // Only the mode differs from the Return handler below.
            levelController.InvokeLevelEndEvent(LevelEndMode.Replay);
        }

        public void OnReturnButtonClickEvent()
        {
            raceWinScreenController.DisableButtons();

            // Firebase Event
            FirebaseAnalytics.LogEvent("race_win_return_event");

            if (!playerData.noAds)
            {
                // Ad System
                Singleton<AdSystem>.Instance.ShowInterstitialVideo();
            }

            levelController.InvokeLevelEndEvent(LevelEndMode.Return);
        }

        #endregion EVENT_HANDLERS

        #region PROTECTED_METHODS

        /// <summary>
        /// The static events must be detached in RemoveListeners, or handlers stay subscribed.
        /// </summary>
        protected override void AddListeners()
        {
            base.AddListeners();

            // RaceWinScreenController events
            RaceWinScreenController.ReplayButtonClickEvent += OnReplayButtonClickEvent;
            RaceWinScreenController.ReturnButtonClickEvent += OnReturnButtonClickEvent;
        }

        protected override void RemoveListeners()
        {
            base.RemoveListeners();

            // RaceWinScreenController events
            RaceWinScreenController.ReplayButtonClickEvent -= OnReplayButtonClickEvent;
            RaceWinScreenController.ReturnButtonClickEvent -= OnReturnButtonClickEvent;
        }
        #endregion PROTECTED_METHODS
    }
}
