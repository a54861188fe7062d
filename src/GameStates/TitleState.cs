/*
 * Runs the title menu. On entry it puts the level into its garage view, orbits the camera around
 * the current vehicle, shows the title and more-games panels and starts the menu music. It then
 * shows one promo panel and hands out pending leaderboard prizes. Button handlers are attached to
 * static controller events in AddListeners and detached in RemoveListeners. They log an analytics
 * event where listed, then switch the game state, open a panel or open an external URL.
 */
using UnityEngine;
using Firebase.Analytics;

namespace GameStates {
	public class TitleState: BaseState {
		//Public==================================

		public TitleState() : base() { }

		public override void Enter() {
			base.Enter();

			levelController.ToGarageState();

			// The orbit target is the vehicle that ToGarageState has just placed at the garage
			// spawn point.
			CameraController.Instance.ToOrbitState(levelController.vehiclesController.CurrentVehicle.transform);
			titleScreenController.Show(game.catalog, game.player);
			moreGamesPanelController.Show();
			
			levelController.ToGarageState();
			Singleton<AudioSystem>.Instance.PlayAudioClip("Menus", AudioLayer.Music, false);
			
			ShowPromoPanels();
			ApplyLeaderboardPrizesSystem();
		}

		public override void Exit() {
			base.Exit();

			titleScreenController.Hide();
		}

		//Handlers==================================

		public void OnPlayButtonClickEvent() {
			gameController.ToVehicleSelectionState();
		}

		public void OnSettingsButtonClickEvent() {
			settingsPanelController.Show();
		}

		public void OnRateUsButtonClickEvent() {
			FirebaseAnalytics.LogEvent("title_rate_us_button_click");
			
			Application.OpenURL(game.publisherData.googlePlayURL);
		}

		public void OnFacebookButtonClickEvent() {
			FirebaseAnalytics.LogEvent("title_like_us_button_click");
			
			Application.OpenURL(game.publisherData.facebookURL);
		}

		public void OnFacebookLoginButtonClickEvent() {
			FirebaseAnalytics.LogEvent("title_facebook_button_click");
			
			// A failed link of any kind falls through to OnLinkFacebookAccountError. Whichever
			// route succeeds leads to the login state.
			PlayerService.LinkFacebookAccount()
			.Then(() => {
				gameController.ToLoginState();
			})
			.Catch((ex) => {
				OnLinkFacebookAccountError();
			});
		}

		/// <summary>
		/// This is the fallback for a failed link. A login that succeeds also goes to the login
		/// state, and a failed one is only written to the log.
		/// </summary>
		public void OnLinkFacebookAccountError() {
			PlayerService.LoginFacebookAccount()
			.Then(() => {
				gameController.ToLoginState();
			})
			.Catch(Debug.LogException);
		}

		public void OnFreeCoinsButtonButtonClickEvent() {
			FirebaseAnalytics.LogEvent("title_free_coins_button_click");
			
			ShowFreeCoinsPanelController();
		}

		public void OnBuyCoinsButtonClickEvent() {
			FirebaseAnalytics.LogEvent("title_buy_coins_button_click");
			
			gameController.ToIAPMarketState();
		}

		//Protected===============================

		protected override void AddListeners() {
			TitleScreenController.PlayButtonClickEvent += OnPlayButtonClickEvent;
			TitleScreenController.SettingsButtonClickEvent += OnSettingsButtonClickEvent;
			TitleScreenController.RateUsButtonClickEvent += OnRateUsButtonClickEvent;
			TitleScreenController.FacebookButtonClickEvent += OnFacebookButtonClickEvent;
			TitleScreenController.FreeCoinsButtonButtonClickEvent += OnFreeCoinsButtonButtonClickEvent;

			FacebookLoginPanelController.FacebookLoginButtonClickEvent += OnFacebookLoginButtonClickEvent;

			PlayerPanelController.BuyCoinsButtonClickEvent += OnBuyCoinsButtonClickEvent;
		}

		/// <summary>
		/// This mirrors AddListeners one for one. The events are static, so a handler missing here
		/// would stay subscribed after the state is left.
		/// </summary>
		protected override void RemoveListeners() {
			TitleScreenController.PlayButtonClickEvent -= OnPlayButtonClickEvent;
			TitleScreenController.SettingsButtonClickEvent -= OnSettingsButtonClickEvent;
			TitleScreenController.RateUsButtonClickEvent -= OnRateUsButtonClickEvent;
			TitleScreenController.FacebookButtonClickEvent -= OnFacebookButtonClickEvent;
			TitleScreenController.FreeCoinsButtonButtonClickEvent -= OnFreeCoinsButtonButtonClickEvent;

			FacebookLoginPanelController.FacebookLoginButtonClickEvent -= OnFacebookLoginButtonClickEvent;

			PlayerPanelController.BuyCoinsButtonClickEvent -= OnBuyCoinsButtonClickEvent;
		}

		//Private=================================

		private void ShowPromoPanels() {
			// Only one promo panel appears per entry: the rate-us panel when it has a prompt
			// pending, otherwise the cross-promotion panel fed with the player's analytics data
			// and the level session.
			if (rateUsPanelController.HasEventPrompt) {
				rateUsPanelController.Show();
			} else {
				crossPromoPanelController.Show(game.player.playerData.analyticsData, game.level.session);
			}
		}

		/// <summary>
		/// Each call handles one prize, always the first entry of the player's prize inventory,
		/// looked up by id in the catalog. Index 0 is read only after CanApply returns true. After
		/// Apply succeeds, this method is passed as the pop-up's callback. Each further call checks
		/// CanApply again, so pending prizes are worked off one pop-up at a time.
		/// </summary>
		private void ApplyLeaderboardPrizesSystem() {
			if (LeaderboardPrizesSystem.CanApply(game.player)) {
				CatalogPrize prize = game.catalog.GetPrizeByID(game.player.inventory.prizes[0].id);
				
				LeaderboardPrizesSystem.Apply(game.player, prize)
				.Then(() => {
					popUpPanelController.Show(new PopUpData(PopUpType.Info, prize.displayName, prize.description, ApplyLeaderboardPrizesSystem));
				});
			}
		}
	}
}
