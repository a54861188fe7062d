/*
 * Screen states for the GameController state machine, all derived from BaseState. BaseState caches
 * the controller, its view and level controllers, the screen and panel controllers, and the shared
 * Game model. Startup runs LocalInit (connectivity check, then guest or Facebook login), then
 * DataInit (four parallel loads, counted), then PlayerInit (inventory, session count, banner,
 * panels), then the title screen. A connection, login or data-load failure during startup goes to
 * NoConnection, whose retry restarts LocalInit. Asynchronous work uses RSG promises, and states
 * that wait on parallel requests count completions against a READY constant.
 */
#pragma warning disable 0168

using UnityEngine;
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using RSG;
using Debug = UnityEngine.Debug;
using Firebase.Analytics;

namespace GameStates
{
    #region Classes
    /// <summary>
    /// This is the base state for state machines.
    /// </summary>
    public class BaseState : State
    {
        /// <summary>
        /// Filled once in Awake from the GameController, so every state shares the same controller
        /// references.
        /// </summary>
        protected GameController gameController;
        protected ViewController viewController;
        protected LevelController levelController;

        protected InitScreenController initScreenController;
        protected NoConnectionScreenController noConnectionScreenController;
        protected TitleScreenController titleScreenController;
        protected RaceSelectionScreenController raceSelectionScreenController;
        protected TrackSelectionScreenController trackSelectionScreenController;
        protected VehicleSelectionScreenController vehicleSelectionScreenController;
        protected IAPMarketScreenController iapMarketScreenController;
        protected LevelScreenController levelScreenController;
        protected GameOverScreenController gameOverScreenController;
        protected NoTimeScreenController noTimeScreenController;
        protected PlayerFellScreenController playerFellScreenController;

        protected SettingsPanelController settingsPanelController;
        protected MoreGamesPanelController moreGamesPanelController;
        protected LoadingPanelController loadingPanelController;
        protected PopUpPanelController popUpPanelController;
        protected CrossPromoPanelController crossPromoPanelController;
        protected RateUsPanelController rateUsPanelController;
        protected FreeCoinsPanelController freeCoinsPanelController;

        protected Game game;

        /// <summary>
        /// GetComponent means each state must sit on the same GameObject as GameController. game is
        /// copied here as a reference, so it must be non-null when Awake runs. States then change
        /// its fields (player, catalog, level) rather than replace it, so every state sees the
        /// updates.
        /// </summary>
        private void Awake()
        {
            gameController = GetComponent<GameController>();
            viewController = gameController.viewController;
            levelController = gameController.levelController;

            initScreenController = viewController.initScreenController;
            noConnectionScreenController = viewController.noConnectionScreenController;
            titleScreenController = viewController.titleScreenController;
            raceSelectionScreenController = viewController.raceSelectionScreenController;
            trackSelectionScreenController = viewController.trackSelectionScreenController;
            vehicleSelectionScreenController = viewController.vehicleSelectionScreenController;
            iapMarketScreenController = viewController.iapMarketScreenController;
            levelScreenController = viewController.levelScreenController;
            noTimeScreenController = viewController.noTimeScreenController;
            playerFellScreenController = viewController.playerFellScreenController;

            settingsPanelController = viewController.settingsPanelController;
            moreGamesPanelController = viewController.moreGamesPanelController;
            loadingPanelController = viewController.loadingPanelController;
            popUpPanelController = viewController.popUpPanelController;
            crossPromoPanelController = viewController.crossPromoPanelController;
            rateUsPanelController = viewController.rateUsPanelController;
            freeCoinsPanelController = viewController.freeCoinsPanelController;

            game = gameController.game;
        }

        public override void Enter()
        {
            base.Enter();
        }

        public override void Exit()
        {
            base.Exit();
        }

        /// <summary>
        /// Records the reward as a zero-price purchase of the "RewardedVideoCompleted" item in CO
        /// and shows the popup with the prize's bundled coins. It then consumes one unit, and only
        /// once that succeeds adds the same bundled amount to the player's coins.
        /// </summary>
        public void OnRewardedVideoCompleted()
        {
            InventoryService.PurchaseItem("RewardedVideoCompleted", CurrencyCode.CO, 0).Then(item =>
                {
                    popUpPanelController.Show(new PopUpData(PopUpType.Info, "Coins All Over!!!".ToUpper(), "You've got some new coins, " + game.catalog.GetPrizeByID(item.id).bundledCoins + " actually..."));
                    InventoryService.ConsumeItem(item.instanceID, 1).Then(() =>
                        {
                            game.player.coins.IncreaseValue(game.catalog.GetPrizeByID(item.id).bundledCoins);
                        });
                });
        }

        /// <summary>
        /// Asks the offerwall system for earned credits. On success it shows the amount and adds it
        /// to the player's coins. A rejection is only logged, so the player sees no message.
        /// </summary>
        public void OnOfferwallClosed()
        {
            OfferwallCreditsSystem.Apply().Then(currency =>
                {
                    popUpPanelController.Show(new PopUpData(PopUpType.Info, "Congrats!!!".ToUpper(), "You've got " + currency.value + " extra coins!"));
                    game.player.coins.IncreaseValue(currency.value);
                }).Catch(Debug.LogException);
        }

        /// <summary>
        /// Plays a rewarded video through the AdSystem singleton. Completion calls
        /// OnRewardedVideoCompleted, and the second callback is null.
        /// </summary>
        public void ShowFreeCoinsPanelController()
        {
            Singleton<AdSystem>.Instance.ShowRewardedVideo(OnRewardedVideoCompleted, null);
        }
    }

    /// <summary>
    /// This class manages the DataInit state.
    /// </summary>
    public class DataInitState : BaseState
    {
        /// <summary>
        /// One count each for the catalog, publisher data, rules data and player requests;
        /// InitSystems runs only after all four have succeeded.
        /// </summary>
        private const int READY = 4;
        /// <summary>
        /// Number of loads that have succeeded so far; ToNextScreen compares it with READY.
        /// </summary>
        private int state;

        public override void Enter()
        {
            base.Enter();

            // Counts again from zero each time, since a failed load comes back here through the
            // no-connection screen.
            state = 0;
            initScreenController.Show();
            loadingPanelController.Show();

            // A failed request counts nothing and goes to the no-connection screen, whose Try
            // again starts over.
            CatalogService.GetCatalog().Then(catalog => game.catalog = catalog).Done(catalog =>
                {
                    ToNextScreen();
                }, OnLoadError);

            // Each load stores its result on game inside Then, before it is counted. By the fourth
            // count, every field InitSystems reads is therefore set. The four requests run in
            // parallel and may finish in any order.
            PublisherDataService.GetPublisherData().Then(publisherData => game.publisherData = publisherData).Done(publisherData =>
                {
                    ToNextScreen();
                }, OnLoadError);

            RulesDataService.GetRulesData().Then(rulesData => game.rulesData = rulesData).Done(rulesData =>
                {
                    ToNextScreen();
                }, OnLoadError);

            // The player load also copies the player's saved settings into Config.settingsData.
            // The settings panel's save callback in PlayerInitState later writes that value back
            // to the player data.
            PlayerService.GetPlayer().Then(player =>
                {
                    game.player = player;
                    Config.settingsData = player.playerData.settingsData;
                    ToNextScreen();
                }).Catch(OnLoadError);
        }

        /// <summary>
        /// Shared rejection handler for all four loads: it logs the exception and switches to
        /// NoConnection. Every failing load calls it, so two failures switch state twice.
        /// </summary>
        private void OnLoadError(Exception ex)
        {
            Debug.LogException(ex);
            gameController.ToNoConnectionState();
        }

        public override void Exit()
        {
            base.Exit();
            initScreenController.Hide();
            loadingPanelController.Hide();
        }

        /// <summary>
        /// Counts one finished load. For example, if the catalog, rules and publisher data arrive
        /// first, the counts 1, 2 and 3 return early. When the player arrives fourth, state becomes
        /// 4, which equals READY, so the systems start and PlayerInit begins.
        /// </summary>
        public void ToNextScreen()
        {
            state++;

            Debug.LogWarning("ToNextScreen " + state);

            if (state < READY)
            {
                return;
            }

            InitSystems();

            gameController.ToPlayerInitState();
        }

        /// <summary>
        /// Reads game.player and game.catalog, which is why it waits for READY. Audio gets the
        /// player's settings, IAP gets the catalog's purchasable items, and ads get the app key
        /// from Config.
        /// </summary>
        private void InitSystems()
        {
            Singleton<AudioSystem>.Instance.Init(game.player.playerData.settingsData);
            Singleton<IAPSystem>.Instance.Init(game.catalog.iapItems);
            Singleton<AdSystem>.Instance.Init(Config.adSystemAppKey);
        }
    }

    /// <summary>
    /// This class manages the IAPMarket state.
    /// </summary>
    public class IAPMarketState : BaseState
    {
        /// <summary>
        /// Shows the market with the player and the catalog's IAP items, plus the more-games panel.
        /// Exit hides only the market screen, so the more-games panel stays up for the next state.
        /// </summary>
        public override void Enter()
        {
            base.Enter();
            iapMarketScreenController.Show(game.player, game.catalog.iapItems);
            moreGamesPanelController.Show();
        }

        public override void Exit()
        {
            base.Exit();
            iapMarketScreenController.Hide();
        }

        /// <summary>
        /// Leaves through the state machine's PreviousState rather than a fixed To...State call.
        /// </summary>
        public void OnReturnButtonClickEvent()
        {
            gameController.PreviousState();
        }

        /// <summary>
        /// Raised by IAPSystem after a purchase. It looks up the item by ID for the popup text and
        /// passes rateUsPanelController.Show as the popup's last argument. It then applies the
        /// purchase, so the popup appears before the coin update resolves.
        /// </summary>
        public void OnProcessPurchaseEvent(string iapItemID)
        {
            CatalogItem iapItem = game.catalog.GetIAPItemByID(iapItemID);

            popUpPanelController.Show(new PopUpData(PopUpType.Info, "Yes!", "You've got " + iapItem.description + " to spend! How about trying a new car?", rateUsPanelController.Show));

            ApplyIAPSystems(iapItem);
        }

        /// <summary>
        /// Both events are static, so RemoveListeners must detach exactly the same handlers, or
        /// this state would keep receiving them after it is left.
        /// </summary>
        protected override void AddListeners()
        {
            IAPMarketScreenController.ReturnButtonClickEvent += OnReturnButtonClickEvent;
            IAPSystem.ProcessPurchaseEvent += OnProcessPurchaseEvent;
        }

        protected override void RemoveListeners()
        {
            IAPMarketScreenController.ReturnButtonClickEvent -= OnReturnButtonClickEvent;
            IAPSystem.ProcessPurchaseEvent -= OnProcessPurchaseEvent;
        }

        private void ApplyIAPSystems(CatalogItem iapItem)
        {
            // On success the coins returned by the purchase system go to game.player.SetCoins;
            // failures are only logged.
            IAPItemPurchaseSystem.Apply(iapItem).Then(game.player.SetCoins).Catch(Debug.LogException);
        }
    }

    /// <summary>
    /// This class manages the Level state.
    /// </summary>
    public class LevelState : BaseState
    {
        /// <summary>
        /// Starts the level controller with the rules, player data, chosen level and catalog. It
        /// then shows the level screen for game.level and hides the more-games panel left over from
        /// the menus.
        /// </summary>
        public override void Enter()
        {
            base.Enter();
            levelController.ToLevelStartState(game.rulesData, game.player.playerData, game.level, game.catalog);
            levelScreenController.Show(game.level);
            moreGamesPanelController.Hide();
        }

        public override void Exit()
        {
            base.Exit();
            levelScreenController.Hide();
        }

        /// <summary>
        /// Replay and Return run the end-of-level systems and change state only from their
        /// completion callback. Exit switches to the title at once, with no prize and no score
        /// submission.
        /// </summary>
        public void OnLevelEndEvent(LevelEndMode levelEndMode)
        {
            switch (levelEndMode)
            {
                case LevelEndMode.Replay:
                    ApplyLevelEndSystems(gameController.ToLevelState);
                    break;
                case LevelEndMode.Return:
                    // Set first: with no best score to submit, the title state starts at once.
                    ShowRespawnRateUsPanelController();
                    ApplyLevelEndSystems(gameController.ToTitleState);
                    break;
                case LevelEndMode.Exit:
                    gameController.ToTitleState();
                    break;
            }
        }

        protected override void AddListeners()
        {
            LevelController.LevelEndEvent += OnLevelEndEvent;
        }

        protected override void RemoveListeners()
        {
            LevelController.LevelEndEvent -= OnLevelEndEvent;
        }

        /// <summary>
        /// Awards the race prize when RaceWinSystem allows it, then submits the rounded race time
        /// to the daily and weekly best-score boards. action runs once both boards have finished,
        /// whether they succeeded, failed or were skipped. The state change does not wait for the
        /// prize promise.
        /// </summary>
        private void ApplyLevelEndSystems(Action action)
        {
            if (RaceWinSystem.CanApply(game.level.race))
            {
                switch (game.level.raceType)
                {
                    case RaceType.Easy:
                        // Prize = catalog "RaceWinEasy" coins + checkpoints reached ×
                        // checkpointPrizeMultiplier. For example, 100 + 5 × 10 = 150 coins.
                        levelController.level.vehicle.coins = new Currency(CurrencyCode.CO, game.catalog.GetPrizeByID("RaceWinEasy").bundledCoins + game.level.race.GetTotalCheckpointsReached() * game.rulesData.checkpointPrizeMultiplier);
                        RaceWinSystem.Apply(levelController.level.vehicle.coins.value).Then(coins =>
                        {
                            game.player.SetCoins(coins);
                        });
                        break;
                    // Same formula as the Easy case, with the catalog's "RaceWinMedium" prize as
                    // the base.
                    case RaceType.Medium:
                        levelController.level.vehicle.coins = new Currency(CurrencyCode.CO, game.catalog.GetPrizeByID("RaceWinMedium").bundledCoins + game.level.race.GetTotalCheckpointsReached()  * game.rulesData.checkpointPrizeMultiplier);
                        // The coin total returned by RaceWinSystem.Apply is handed to
                        // game.player.SetCoins.
                        RaceWinSystem.Apply(levelController.level.vehicle.coins.value).Then(coins =>
                        {
                            game.player.SetCoins(coins);
                        });
                        break;
                    // Same formula again, with the catalog's "RaceWinDifficult" prize as the base.
                    case RaceType.Difficult:
                        levelController.level.vehicle.coins = new Currency(CurrencyCode.CO, game.catalog.GetPrizeByID("RaceWinDifficult").bundledCoins + game.level.race.GetTotalCheckpointsReached()  * game.rulesData.checkpointPrizeMultiplier);
                        RaceWinSystem.Apply(levelController.level.vehicle.coins.value).Then(coins =>
                        {
                            game.player.SetCoins(coins);
                        });
                        break;
                }
            }

            // A single local captured by all four callbacks below. Each board adds one when its
            // submission finishes or is skipped.
            int totalPromises = 0;

            // The statistic name is the race type followed by "Daily", for example Easy gives
            // "EasyDaily". The time is rounded to two decimals: 12.346 s becomes 1234.6, then
            // 1235, then 12.35.
            if (BestScoreSystem.CanApply(game.player, game.level.raceType.ToString() + StatisticType.Daily.ToString(), Mathf.Round(game.level.race.timeUsedTimer * 100f) / 100f))
            {
                BestScoreSystem.Apply(game.player, game.level.raceType.ToString() + StatisticType.Daily.ToString(), Mathf.Round(game.level.race.timeUsedTimer * 100f) / 100f).Then(() =>
                {
                    totalPromises++;
                    CheckTotalPromises(totalPromises, action);
                }).Catch(error => 
                {
                    // A failed submission is logged and still counted, so a leaderboard error
                    // never stops the player leaving the level.
                    Debug.LogWarning(error.Message);
                    totalPromises++;
                    CheckTotalPromises(totalPromises, action);
                });
            }
            else
            {
                // When the time does not qualify, the count advances synchronously. If neither
                // board qualifies, action runs before ApplyLevelEndSystems returns.
                totalPromises++;
                CheckTotalPromises(totalPromises, action);
            }

            // Weekly board, with the same rounding and counting as the daily one.
            if (BestScoreSystem.CanApply(game.player, game.level.raceType.ToString() + StatisticType.Weekly.ToString(), Mathf.Round(game.level.race.timeUsedTimer * 100f) / 100f))
            {
                BestScoreSystem.Apply(game.player, game.level.raceType.ToString() + StatisticType.Weekly.ToString(), Mathf.Round(game.level.race.timeUsedTimer * 100f) / 100f).Then(() =>
                {
                    totalPromises++;
                    CheckTotalPromises(totalPromises, action);
                }).Catch(error => 
                {
                    Debug.LogWarning(error.Message);
                    totalPromises++;
                    CheckTotalPromises(totalPromises, action);
                });
            }
            else
            {
                totalPromises++;
                CheckTotalPromises(totalPromises, action);
            }
        }

        /// <summary>
        /// Runs action only when the count is exactly two. totalPromises arrives by value, but each
        /// caller passes the shared captured count straight after incrementing it.
        /// </summary>
        private void CheckTotalPromises(int totalPromises, Action action)
        {
            if(totalPromises == 2)
            {
                action();
            }
        }

        /// <summary>
        /// Arms the rate-us prompt only for a player who respawned during this session and has not
        /// rated the game yet.
        /// </summary>
        private void ShowRespawnRateUsPanelController()
        {
            if (game.level.session.hasRespawned && !game.player.playerData.analyticsData.hasRatedUs)
            {
                rateUsPanelController.SetEventPrompt();
            }
        }
    }

    /// <summary>
    /// This class manages the LocalInit state.
    /// </summary>
    public class LocalInitState : BaseState
    {
        /// <summary>
        /// Shows the init and loading screens, then branches on Config.launchMode.
        /// </summary>
        public override void Enter()
        {
            base.Enter();

            initScreenController.Show();
            loadingPanelController.Show();

            ToLaunchMode();
        }

        public void ToLaunchMode()
        {
            // Production checks connectivity and then logs in. Test skips login and data loading
            // and goes straight to a level with the race and vehicle types set from
            // Config.testLevelData.
            switch (Config.launchMode)
            {
                case LaunchMode.Production:
                    StartCoroutine(NoConnectionRoutine(ToNextScreen, gameController.ToNoConnectionState));
                    break;
                case LaunchMode.Test:
                    SetTestModeLevel();
                    gameController.ToLevelState();
                    break;
            }
        }

        public override void Exit()
        {
            base.Exit();
            initScreenController.Hide();
            loadingPanelController.Hide();
        }

        /// <summary>
        /// LoginService decides the account type: an unregistered user gets a guest login by device
        /// ID, and a Facebook user gets a Facebook login. Both go to DataInit on success and to
        /// NoConnection on failure.
        /// </summary>
        public void ToNextScreen()
        {
            LoginService.Init().Then(userType =>
                    {
                        switch (userType)
                        {
                            case UserType.Unregistered:
                                GuestLogin();
                                break;
                            case UserType.Facebook:
                                FacebookLogin();
                                break;
                        }
                    });
        }

        /// <summary>
        /// Connectivity probe: it downloads a fixed web page with the WWW class and yields until
        /// the download is done. A null error counts as online and calls OnSuccess; any error calls
        /// OnError.
        /// </summary>
        private IEnumerator NoConnectionRoutine(Action OnSuccess, Action OnError)
        {
            var www = new WWW("https://google.com/");
            yield return www;

            if (www.error == null)
            {
                OnSuccess();
            }
            else
            {
                OnError();
            }
        }

        private void GuestLogin()
        {
            LoginService.PlayFabLoginWithCustomID(Config.deviceID).Then(gameController.ToDataInitState).Catch(ex => gameController.ToNoConnectionState());
            // The analytics event is logged when the login request starts, not when it succeeds.
            FirebaseAnalytics.LogEvent("guest_login");
        }

        private void FacebookLogin()
        {
            LoginService.PlayFabLoginWithFacebook().Then(gameController.ToDataInitState).Catch(ex => gameController.ToNoConnectionState());
            FirebaseAnalytics.LogEvent("facebook_login");
        }

        /// <summary>
        /// Writes the configured race and vehicle types onto the existing game.level for LevelState
        /// to use.
        /// </summary>
        private void SetTestModeLevel()
        {
            game.level.raceType = Config.testLevelData.raceType;
            game.level.vehicleType = Config.testLevelData.vehicleType;
        }
    }

    /// <summary>
    /// This class manages the Login state.
    /// </summary>
    public class LoginState : BaseState
    {
        /// <summary>
        /// Two paths must report: the Facebook picture update and the name update taken from the
        /// user record.
        /// </summary>
        private const int READY = 2;

        /// <summary>
        /// Counted up by ToNextScreen, starting from the field default of zero.
        /// </summary>
        private int state;

        public override void Enter()
        {
            base.Enter();

            // Each path counts once, whether it succeeds or fails.
            PlayerService.GetFacebookPictureURL(null).Then(OnGetFacebookPictureURLSuccess).Catch(ex =>
                {
                    ToNextScreen();
                });
            // Fetches the user by the player's PlayFab ID and copies its full name to the player
            // name. Returning the inner promise chains the two calls, and a failure at either step
            // still counts once.
            UserService.GetUser(game.player.user.playFabID).Then(user =>
                {
                    return PlayerService.UpdatePlayerName(user.fullName).Then(ToNextScreen).Catch(ex =>
                        {
                            ToNextScreen();
                        });
                }).Catch(ex =>
                    {
                        ToNextScreen();
                    });

            initScreenController.Show();
            loadingPanelController.Show();
        }

        public override void Exit()
        {
            base.Exit();
            initScreenController.Hide();
            loadingPanelController.Hide();
        }

        /// <summary>
        /// Saves the fetched picture URL as the player's avatar. Success, or a failure that is
        /// logged, counts one toward READY.
        /// </summary>
        public void OnGetFacebookPictureURLSuccess(string pictureURL)
        {
            PlayerService.UpdatePlayerAvatarURL(pictureURL).Then(ToNextScreen).Catch(ex =>
                {
                    Debug.LogException(ex);
                    ToNextScreen();
                });
        }

        /// <summary>
        /// Once both paths have counted, reloads the player so game.player holds the updated name
        /// and avatar. It goes to the title whether or not the reload succeeds.
        /// </summary>
        public void ToNextScreen()
        {
            state++;

            Debug.LogWarning("ToNextScreen " + state);

            if (state < READY)
            {
                return;
            }

            PlayerService.GetPlayer().Then(player =>
                {
                    game.player = player;
                    gameController.ToTitleState();
                }).Catch(ex =>
                    {
                        Debug.LogException(ex);
                        gameController.ToTitleState();
                    });
        }
    }

    /// <summary>
    /// This class manages the NoConnection state.
    /// </summary>
    public class NoConnectionState : BaseState
    {
        public override void Enter()
        {
            base.Enter();
            noConnectionScreenController.Show();
        }

        public override void Exit()
        {
            base.Exit();
            noConnectionScreenController.Hide();
        }

        /// <summary>
        /// Restarts from LocalInit, so the connectivity check and login run again rather than only
        /// the failed request.
        /// </summary>
        public void OnTryAgainButtonClickEvent()
        {
            gameController.ToLocalInitState();
        }

        protected override void AddListeners()
        {
            NoConnectionScreenController.TryAgainButtonClickEvent += OnTryAgainButtonClickEvent;
        }

        protected override void RemoveListeners()
        {
            NoConnectionScreenController.TryAgainButtonClickEvent -= OnTryAgainButtonClickEvent;
        }
    }

    /// <summary>
    /// This class manages the PlayerInit state.
    /// </summary>
    public class PlayerInitState : BaseState
    {
        /// <summary>
        /// Applies the initial inventory, then the Facebook avatar. Only the inventory step leads
        /// to ToNextScreen. When no initial inventory is needed, the switch to the title happens
        /// before the avatar step runs.
        /// </summary>
        public override void Enter()
        {
            base.Enter();

            initScreenController.Show();
            loadingPanelController.Show();

            ApplyInitialInventorySystem();
            ApplyFacebookAvatarURLSystem();
        }

        public override void Exit()
        {
            base.Exit();
            initScreenController.Hide();
            loadingPanelController.Hide();
        }

        /// <summary>
        /// Counts the session and saves the player data, and shows the banner unless the player has
        /// noAds. It then initialises the shared panels from publisher and player data and goes to
        /// the title.
        /// </summary>
        public void ToNextScreen()
        {
            ApplyPlayerSessionSystems();

            if (!game.player.playerData.noAds)
            {
                Singleton<AdSystem>.Instance.ShowBanner();
            }

            InitUI();
            gameController.ToTitleState();
        }

        private void ApplyInitialInventorySystem()
        {
            if (InitialInventorySystem.CanApply(game.player.inventory))
            {
                // A rejected grant is logged as a warning instead of halting initialisation.
                InitialInventorySystem.Apply(game.player).Then(inventory => game.player.inventory = inventory).Catch(error => 
                {
                    Debug.LogWarning(error.Message);
                }).Done(inventory =>
                {
                    ToNextScreen();
                });
            }
            else
            {
                ToNextScreen();
            }
        }

        private void ApplyPlayerSessionSystems()
        {
            // Privacy acceptance is taken from GDPRService only on the first session, while
            // totalSessions is still 0.
            if (game.player.playerData.analyticsData.totalSessions == 0)
            {
                if (GDPRService.GetPrivacyAccepted())
                {
                    game.player.playerData.hasAcceptedPrivacy = true;
                }
            }

            // Incremented and saved each time startup reaches this state; the first time, the
            // count goes from 0 to 1.
            game.player.playerData.analyticsData.totalSessions++;
            PlayerDataService.SetPlayerData(game.player.playerData);
        }

        private void ApplyFacebookAvatarURLSystem()
        {
            if (FacebookAvatarURLSystem.CanApply(game.player.user))
            {
                FacebookAvatarURLSystem.Apply(game.player.user);
            }
        }

        private void InitUI()
        {
            moreGamesPanelController.Init(game.publisherData.moreGamesPanelData);
            crossPromoPanelController.Init(game.publisherData.crossPromoPanelData);
            rateUsPanelController.Init(game.publisherData, game.player.playerData);
            // The settings save callback copies Config.settingsData into the player data and saves
            // it. Changes made in the panel must therefore already be in Config when it runs.
            settingsPanelController.Init(() =>
                {
                    game.player.playerData.settingsData = Config.settingsData;
                    PlayerDataService.SetPlayerData(game.player.playerData);
                });
        }
    }

    /// <summary>
    /// This class manages the RaceSelection state.
    /// </summary>
    public class RaceSelectionState : BaseState
    {
        /// <summary>
        /// Shows race selection and the more-games panel; Exit hides only the race screen.
        /// </summary>
        public override void Enter()
        {
            base.Enter();
            raceSelectionScreenController.Show();
            moreGamesPanelController.Show();
        }

        public override void Exit()
        {
            base.Exit();
            raceSelectionScreenController.Hide();
        }

        /// <summary>
        /// Logs the analytics event, then plays a rewarded video through the shared BaseState
        /// helper.
        /// </summary>
        public void OnFreeCoinsButtonClickEvent()
        {
            FirebaseAnalytics.LogEvent("race_selection_free_coins_button_click");
            ShowFreeCoinsPanelController();
        }

        public void OnReturnButtonClickEvent()
        {
            gameController.ToVehicleSelectionState();
        }

        public void OnSettingsButtonClickEvent()
        {
            settingsPanelController.Show();
        }

        public void OnBuyCoinsButtonClickEvent()
        {
            FirebaseAnalytics.LogEvent("race_selection_buy_coins_event");
            gameController.ToIAPMarketState();
        }

        /// <summary>
        /// Stores the chosen race type on game.level, which LevelState, the prize formula and the
        /// best-score names read later, then moves to track selection.
        /// </summary>
        public void OnRaceSelectionButtonClickEvent(RaceType raceType)
        {
            game.level.raceType = raceType;
            gameController.ToTrackSelectionState();
        }

        protected override void AddListeners()
        {
            RaceSelectionScreenController.FreeCoinsButtonClickEvent += OnFreeCoinsButtonClickEvent;
            RaceSelectionScreenController.ReturnButtonClickEvent += OnReturnButtonClickEvent;
            RaceSelectionScreenController.SettingsButtonClickEvent += OnSettingsButtonClickEvent;
            RaceSelectionScreenController.BuyCoinsButtonClickEvent += OnBuyCoinsButtonClickEvent;
            RaceSelectionScreenController.RaceSelectionButtonClickEvent += OnRaceSelectionButtonClickEvent;
        }

        protected override void RemoveListeners()
        {
            RaceSelectionScreenController.FreeCoinsButtonClickEvent -= OnFreeCoinsButtonClickEvent;
            RaceSelectionScreenController.ReturnButtonClickEvent -= OnReturnButtonClickEvent;
            RaceSelectionScreenController.SettingsButtonClickEvent -= OnSettingsButtonClickEvent;
            RaceSelectionScreenController.BuyCoinsButtonClickEvent -= OnBuyCoinsButtonClickEvent;
            RaceSelectionScreenController.RaceSelectionButtonClickEvent -= OnRaceSelectionButtonClickEvent;
        }

        private void ShowGarageStage()
        {
            // Switches the level controller to its garage state.
            levelController.ToGarageState();
        }
    }
    #endregion
}
