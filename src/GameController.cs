/*
 * Boots the game and owns the top-level screen state machine. Awake caps the frame rate and
 * initialises Config from the serialized configData. It then initialises the view and level
 * controllers, creates the shared Game model and enters the local-init state. The To...State
 * methods are thin wrappers that the state classes call to switch screens.
 */
using UnityEngine;
using Facebook.Unity;
using Firebase.Analytics;

public class GameController : StateMachine
{
    public ConfigData configData;
    public ViewController viewController;
    public LevelController levelController;

    /// <summary>
    /// The shared model that every state reads and mutates; it is created once in Awake.
    /// </summary>
    public Game game;
    #region BEHAVIOURS	
    private void Awake()
    {
        Application.targetFrameRate = 30;

        // Config is initialised before the view and level controllers. Game is created before the
        // first state change because BaseState.Awake reads it from here.
        Config.Init(configData);
        viewController.Init();
        levelController.Init();

        game = new Game();

        ToLocalInitState();
    }

    /// <summary>
    /// Calls FB.ActivateApp only on resume (pauseStatus false), and only when the Facebook SDK is
    /// already initialised.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
        }
    }
    #endregion
    #region TO STATE METHODS
    public void ToLocalInitState()
    {
        ChangeState<GameStates.LocalInitState>();
    }

    public void ToDataInitState()
    {
        ChangeState<GameStates.DataInitState>();
    }

    public void ToPlayerInitState()
    {
        ChangeState<GameStates.PlayerInitState>();
    }

    public void ToTitleState()
    {
        ChangeState<GameStates.TitleState>();
    }

    public void ToNoConnectionState()
    {
        ChangeState<GameStates.NoConnectionState>();
    }

    public void ToLoginState()
    {
        ChangeState<GameStates.LoginState>();
    }

    public void ToLevelState()
    {
        ChangeState<GameStates.LevelState>();
    }

    public void ToIAPMarketState()
    {
        ChangeState<GameStates.IAPMarketState>();
    }

    public void ToVehicleSelectionState()
    {
        ChangeState<GameStates.VehicleSelectionState>();
    }

    public void ToRaceSelectionState()
    {
        ChangeState<GameStates.RaceSelectionState>();
    }

    public void ToTrackSelectionState()
    {
        ChangeState<GameStates.TrackSelectionState>();
    }
    #endregion
}
