/*
 * Runs the game from a cold start and checks the output at each step. A normal start signs a guest
 * in, loads the server data, grants the starter vehicle, saves, and shows the title. Other runs
 * cover a missing connection, a test launch mode that skips the server, failures during sign-in or
 * loading, and resuming from the background. The ordered After chain follows the start-up sequence
 * as it is logged.
 */
using System.Text.Json.Nodes;
using Xunit;

/// <summary>
/// Issue 3: starting the game.
/// </summary>
public class StartTests
{
    [Fact]
    public void FirstStartSignsTheGuestInAndShowsTheTitle()
    {
        string output = Host.Run("wait 5\nscreen\nwhere camera\nwait 1\nwhere camera");

        string boot = output.After("facebook ActivateApp");
        string signIn = boot.After("playfab LoginWithCustomID");
        string named = signIn.After("playfab UpdateUserTitleDisplayName Racer -> ok");
        Assert.Contains("playfab GetCatalogItems 1 -> ok", named);
        Assert.Contains("playfab GetTitleData PublisherData1 -> ok", named);
        Assert.Contains("playfab GetTitleData Rules -> ok", named);
        string loaded = named.After("playfab GetPlayerCombinedInfo -> ok");
        string systems = loaded.After("ad app key example-ad-app-key").After("OnInitialized: PASS");
        // The starter vehicle is bought at a CO price of 0 once the systems are initialised.
        string starter = systems.After("playfab PurchaseItem Travis CO 0 -> ok");
        string saved = starter.After("ad banner show").After("playfab UpdateUserData");
        Assert.Contains("titleScreenController/playerPanelController/displayNameText: Racer", saved);
        Assert.Contains("titleScreenController/playerPanelController/coinsText: 100", saved);
        Assert.Contains("vehiclesController/Travis(Clone) [mesh]", saved);
        Assert.Contains("stagesController/garageStageController [mesh]", saved);
        Assert.Contains("musicAudioSourceController [audio Menus]", saved);
        Assert.Contains("facebookLoginPanelController/facebookLoginPrizeText: 200 coins", saved);
        Assert.Contains("titleScreenController/playButton [button]", saved);

        // The two `where` camera readings, 1 s apart, must differ, so the title camera moves.
        string[] camera = saved.After("camera (").Split("camera (");
        Assert.NotEqual(camera[0].Trim(), camera[1].Trim());
    }

    [Fact]
    public void WithoutConnectionTheNoConnectionScreenShowsAndTryAgainChecksAgain()
    {
        // The third argument sets the offline environment variable for this run.
        string output = Host.Run("wait 2\nscreen\ntap tryAgainButton\nwait 2\nscreen", "", ("UNITY_OFFLINE", "1"));

        Assert.DoesNotContain("playfab", output);
        string first = output.After("noConnectionScreenController/tryAgainButton [button]");
        // The no-connection screen shows before the try-again tap and again after it.
        Assert.Contains("noConnectionScreenController/tryAgainButton [button]", first);
    }

    [Fact]
    public void TestLaunchModeGoesStraightIntoTheConfiguredRace()
    {
        // The config edit switches to the test launch mode and sets the race and vehicle types.
        // The output then shows the medium track and Tiger.
        string config = Host.Config(text => text
            .Replace("\"launchMode\": 0", "\"launchMode\": 1")
            .Replace("\"raceType\": 0, \"vehicleType\": 0", "\"raceType\": 1, \"vehicleType\": 2"));

        string output = Host.Run("wait 5\nscreen\nkey UpArrow down\nwait 1\nwhere Tiger(Clone)", config);

        // No server call is made in this mode, and the car moves forward at once with the up
        // arrow.
        Assert.DoesNotContain("playfab", output);
        Assert.Contains("vehiclesController/Tiger(Clone) [mesh]", output);
        Assert.NotEqual("0", output.After("Tiger(Clone) (").Split(')')[0].Split(", ")[2]);
        Assert.Contains("mediumTrackControllers/mediumTrack0 [mesh]", output);
        Assert.Contains("levelScreenController/totalCheckpointsText: 4", output);
        Assert.Contains("inputPanelsController/pauseButton [button]", output);
    }

    [Fact]
    public void AFailedSignInOrLoadShowsTheNoConnectionScreen()
    {
        // Each of the three runs breaks sign-in or loading in a different way, and every one must
        // end on the no-connection screen.
        const string NoConnection = "noConnectionScreenController/tryAgainButton [button]";
        // A catalog item whose class names no item type.
        Assert.Contains(NoConnection, Host.Run("wait 5\nscreen", "", Host.Title(t => t["catalog"][1]["class"] = "vehicle")));
        // This device's account, whose saved settings don't read.
        var player = new JsonObject { ["customId"] = UnityEngine.SystemInfo.deviceUniqueIdentifier, ["data"] = new JsonObject { ["SettingsData"] = "not json" } };
        Assert.Contains(NoConnection, Host.Run("wait 5\nscreen", "", Host.Title(t => t["players"] = new JsonArray(player))));

        // A default name the server refuses.
        string config = Host.Config(text => text.Replace("\"Racer\"", "\"Al\""));
        // The failed name update is logged as an error before the screen shows.
        Assert.Contains(NoConnection, Host.Run("wait 5\nscreen", config).After("UpdateUserTitleDisplayName Al -> error"));
    }

    [Fact]
    public void ComingBackFromTheBackgroundActivatesTheAppOnceTheSdkIsUp()
    {
        // Pausing and resuming at once happens before the SDK is up, so no activation is logged.
        string beforeInit = Host.Run("pause\nresume");
        Assert.DoesNotContain("facebook ActivateApp", beforeInit);

        string output = Host.Run("wait 5\npause\nresume");
        // After start-up has saved its data, resuming activates the app again.
        Assert.Contains("facebook ActivateApp", output.After("playfab UpdateUserData"));
    }
}
