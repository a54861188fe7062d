/*
 * Drives the garage vehicle picker. Entry shows the selection screen and steps the vehicles
 * controller back once and forward once. Swipes and arrow buttons step through vehicles and redraw
 * the screen, which also re-aims the orbit camera. Selecting stores the vehicle type on the game
 * level and moves to race selection. After a purchase, inventory and coins are fetched again so
 * the screen matches them.
 */
using UnityEngine;
using Firebase.Analytics;

namespace GameStates {
	public class VehicleSelectionState: BaseState {
		//Public==================================

		public VehicleSelectionState() : base() { }

		public override void Enter() {
			base.Enter();
			
			levelController.ToGarageState();
			
			ShowVehicleSelectionScreenController();
			moreGamesPanelController.Show();

			levelController.vehiclesController.ShowPreviousVehicle();
			levelController.vehiclesController.ShowNextVehicle();
		}

		public override void Exit() {
			base.Exit();

			vehicleSelectionScreenController.Hide();
		}

		//Handlers=================================

		public void OnSwipeEvent(Direction direction) {
			// A right swipe acts as the previous button and a left swipe as the next one; any
			// other direction is ignored.
			switch (direction) {
			case Direction.Right:
				OnPreviousVehicleButtonClickEvent();
				break;

			case Direction.Left:
				OnNextVehicleButtonClickEvent();
				break;
			}
		}

		public void OnNextVehicleButtonClickEvent() {
			levelController.vehiclesController.ShowNextVehicle();
			
			ShowVehicleSelectionScreenController();
		}

		public void OnPreviousVehicleButtonClickEvent() {			
			levelController.vehiclesController.ShowPreviousVehicle();
			
			ShowVehicleSelectionScreenController();
		}

		public void OnSelectButtonClickEvent() {
			FirebaseAnalytics.LogEvent("vehicle_selection_select_event",
				"vehicle_type", levelController.vehiclesController.CurrentVehicleType.ToString()
			);
			
			//Game Data
			game.level.vehicleType = levelController.vehiclesController.CurrentVehicleType;

			// The type stored above is the one LevelStartState spawns once this Level is handed to
			// LevelController.ToLevelStartState.
			gameController.ToRaceSelectionState();
		}

		public void OnBuyCoinsButtonClickEvent() {
			FirebaseAnalytics.LogEvent("vehicle_selection_buy_coins_button_click");
			
			gameController.ToIAPMarketState();
		}

		public void OnBuyVehicleButtonClickEvent(CatalogItem vehicle) {
			// Any false result from CanApply takes the no-coins branch. The screen is redrawn
			// after that panel is shown.
			if (VehiclePurchasingSystem.CanApply(game.player.coins, vehicle, game.player.inventory)) {
				ApplyVehiclePurchasingSystem(vehicle);
			} else {
				vehicleSelectionScreenController.ShowNoCoinsPanel();
				ShowVehicleSelectionScreenController();
			}
		}

		public void OnSettingsButtonClickEvent() {
			settingsPanelController.Show();
		}

		public void OnReturnButtonClickEvent() {
			gameController.ToTitleState();
		}

		public void OnFreeCoinsButtonClickEvent() {
			FirebaseAnalytics.LogEvent("vehicle_selection_free_coins_button_click");
			
			ShowFreeCoinsPanelController();
		}

		//Public===================================

		public void ShowVehicleSelectionScreenController() {
			// Draws from the controller's current type, then aims the orbit camera at the vehicle
			// now shown. Every step or refresh therefore keeps the screen and the camera on the
			// same vehicle.
			vehicleSelectionScreenController.Show(
				levelController.vehiclesController.CurrentVehicleType, 
				game.catalog, game.player
			);
			
			CameraController.Instance.ToOrbitState(levelController.vehiclesController.CurrentVehicle.transform);
		}

		/// <summary>
		/// Starts two independent requests. Each stores its result on the player and redraws, so
		/// the screen is drawn once per reply, in whichever order they arrive. The assignment
		/// lambda passes the stored value on to the next Then.
		/// </summary>
		public void RefreshVehicleSelectionScreen() {
			InventoryService.GetInventory()
			.Then(inventory => game.player.inventory = inventory)
			.Then(inventory => {
				ShowVehicleSelectionScreenController();
			});
			
			CurrencyService.GetCurrency(CurrencyCode.CO)
			.Then(coins => game.player.coins = coins)
			.Then(inventory => {
				ShowVehicleSelectionScreenController();
			});
		}

		//Protected==============================

		protected override void AddListeners() {
			SwipePanelController.SwipeEvent += OnSwipeEvent;
			
			VehicleSelectionScreenController.NextVehicleButtonClickEvent += OnNextVehicleButtonClickEvent;
			VehicleSelectionScreenController.PreviousVehicleButtonClickEvent += OnPreviousVehicleButtonClickEvent;
			VehicleSelectionScreenController.SettingsButtonClickEvent += OnSettingsButtonClickEvent;
			VehicleSelectionScreenController.ReturnButtonClickEvent += OnReturnButtonClickEvent;
			VehicleSelectionScreenController.FreeCoinsButtonClickEvent += OnFreeCoinsButtonClickEvent;

			VehicleSelectionPanelController.SelectButtonClickEvent += OnSelectButtonClickEvent;
			VehicleSelectionPanelController.BuyCoinsButtonClickEvent += OnBuyCoinsButtonClickEvent;

			VehiclePurchasePanelController.BuyVehicleButtonClickEvent += OnBuyVehicleButtonClickEvent;

			PlayerPanelController.BuyCoinsButtonClickEvent += OnBuyCoinsButtonClickEvent;
			NoCoinsPanelController.BuyCoinsButtonClickEvent += OnBuyCoinsButtonClickEvent;
		}

		/// <summary>
		/// OnBuyCoinsButtonClickEvent is attached to three static events and is removed from all
		/// three here.
		/// </summary>
		protected override void RemoveListeners() {
			SwipePanelController.SwipeEvent -= OnSwipeEvent;
			
			VehicleSelectionScreenController.NextVehicleButtonClickEvent -= OnNextVehicleButtonClickEvent;
			VehicleSelectionScreenController.PreviousVehicleButtonClickEvent -= OnPreviousVehicleButtonClickEvent;
			VehicleSelectionScreenController.SettingsButtonClickEvent -= OnSettingsButtonClickEvent;
			VehicleSelectionScreenController.ReturnButtonClickEvent -= OnReturnButtonClickEvent;
			VehicleSelectionScreenController.FreeCoinsButtonClickEvent -= OnFreeCoinsButtonClickEvent;

			VehicleSelectionPanelController.SelectButtonClickEvent -= OnSelectButtonClickEvent;
			VehicleSelectionPanelController.BuyCoinsButtonClickEvent -= OnBuyCoinsButtonClickEvent;

			VehiclePurchasePanelController.BuyVehicleButtonClickEvent -= OnBuyVehicleButtonClickEvent;

			PlayerPanelController.BuyCoinsButtonClickEvent -= OnBuyCoinsButtonClickEvent;
			NoCoinsPanelController.BuyCoinsButtonClickEvent -= OnBuyCoinsButtonClickEvent;
		}

		//Private==================================

		private void ApplyVehiclePurchasingSystem(CatalogItem vehicle) {
			FirebaseAnalytics.LogEvent("vehicle_selection_vehicle_purchased_event");
				
			// The analytics event above is logged before the result is known. On success the
			// returned item is shown in the new-vehicle panel and the coins and inventory are
			// reloaded; a failure is only logged.
			VehiclePurchasingSystem.Apply(game.player, vehicle)
			.Then(item => {
				vehicleSelectionScreenController.ShowNewVehiclePanel(item);
				RefreshVehicleSelectionScreen();
			})
			.Catch(ex => {
				Debug.LogException(ex);
			});
		}
	}
}
