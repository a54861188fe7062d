/*
 * Holds references to every screen and panel controller and initialises them all in one call. Init
 * runs each screen's Init in a fixed order, then each panel's. It is a plain MonoBehaviour method,
 * so it runs only when something calls it.
 */
using UnityEngine;

public class ViewController : MonoBehaviour
{
    #region PUBLIC_METHODS

    /// <summary>
    /// The call order differs from the field order: vehicle selection is initialised before race
    /// and track selection. A null reference throws and skips every later Init.
    /// </summary>
    public void Init()
    {
        // Screen Controllers
        initScreenController.Init();
        noConnectionScreenController.Init();
        titleScreenController.Init();
        vehicleSelectionScreenController.Init();
        raceSelectionScreenController.Init();
        trackSelectionScreenController.Init();
        iapMarketScreenController.Init();
        levelScreenController.Init();
        pauseScreenController.Init();
        noTimeScreenController.Init();
        playerFellScreenController.Init();
        raceWinScreenController.Init();

        // Panel Controllers
        settingsPanelController.Init();
        moreGamesPanelController.Init();
        loadingPanelController.Init();
        popUpPanelController.Init();
        crossPromoPanelController.Init();
        rateUsPanelController.Init();
        freeCoinsPanelController.Init();
    }

    #endregion PUBLIC_METHODS

    /// <summary>
    /// Header only groups these fields in the Inspector. Each must be assigned there for Init to
    /// succeed.
    /// </summary>
    [Header("Screens")]
    public InitScreenController initScreenController;
    public NoConnectionScreenController noConnectionScreenController;
    public TitleScreenController titleScreenController;
    public RaceSelectionScreenController raceSelectionScreenController;
    public TrackSelectionScreenController trackSelectionScreenController;
    public VehicleSelectionScreenController vehicleSelectionScreenController;
    public IAPMarketScreenController iapMarketScreenController;
    public LevelScreenController levelScreenController;
    public PauseScreenController pauseScreenController;
    public NoTimeScreenController noTimeScreenController;
    public PlayerFellScreenController playerFellScreenController;
    public RaceWinScreenController raceWinScreenController;

    [Header("Components")]
    public SettingsPanelController settingsPanelController;
    public MoreGamesPanelController moreGamesPanelController;
    public LoadingPanelController loadingPanelController;
    public PopUpPanelController popUpPanelController;
    public CrossPromoPanelController crossPromoPanelController;
    public RateUsPanelController rateUsPanelController;
    public FreeCoinsPanelController freeCoinsPanelController;
}
