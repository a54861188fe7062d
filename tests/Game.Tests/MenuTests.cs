/*
 * Drives the built host as a child process through Host.Run, with scripted tap, wait, press,
 * swipe, where and screen commands, and checks the printed transcript. Each test starts a new
 * process, so nothing carries over between tests, and this class never touches the in-process
 * engine. Screens cuts the transcript into one chunk per menu dump. After ties checks to an
 * ordered run of analytics and server lines. Host.Title and Players write a temporary server title
 * file, passed through the environment, to start with given coins, items, players or promo data.
 */
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Issue 4: the menus, driven from the title as a player would.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Goes from the title through vehicle selection and race selection to the easy tracks.
    /// </summary>
    const string ToTracks = "tap playButton; wait 1; tap selectButton; wait 1; tap easyButton; wait 1; ";
    /// <summary>
    /// Starts the track shown and holds the gas for 20 seconds, which the tests use to win a race.
    /// </summary>
    const string WinRace = "tap trackPanelController/selectButton; wait 4; press gasButtonController; wait 20; ";
    /// <summary>
    /// Opens vehicle selection and returns, so a fresh title is dumped.
    /// </summary>
    const string ToTitle = "tap playButton; wait 1; tap returnButton; wait 1; screen";
    const string Toggle = "ToggleGroupController/toggleButtons/";

    // Commands separated by "; ".
    static string Run(string commands, params (string, string)[] environment)
    {
        // Host.Run takes one command per line.
        return Host.Run(commands.Replace("; ", "\n"), "", environment);
    }

    // Each menu `screen` with what follows it up to the next one (every menu plays music).
    static string[] Screens(string output)
    {
        // Splits on the music source line found in every menu dump; Skip(1) drops the start-up
        // text. A chunk starts just after that line and holds the dump plus whatever later
        // commands print before the next dump.
        return output.Split("audioSystem/musicAudioSourceController").Skip(1).ToArray();
    }

    static void Shows(string text, params string[] parts)
    {
        Assert.All(parts, part => Assert.Contains(part, text));
    }

    static void Hides(string text, params string[] parts)
    {
        Assert.All(parts, part => Assert.DoesNotContain(part, text));
    }

    // A title file whose server already holds this player.
    static (string, string) Players(JsonObject player)
    {
        return Host.Title(t => t["players"] = new JsonArray(player));
    }

    // The settings options chosen: (group, option) pairs.
    static string[] Chosen(params string[] pairs)
    {
        // Chunk(2) pairs group and option; for example "music", "On" gives
        // "musicToggleGroupController/toggleButtons/On [button, off]".
        return pairs.Chunk(2).Select(p => p[0] + Toggle + p[1] + " [button, off]").ToArray();
    }

    [Fact]
    public void TitleButtonsOpenTheStoreAndFacebookPagesAndTheSettingsPanel()
    {
        string output = Run("wait 5; tap rateUsButton; tap facebookButton; tap settingsButton; screen");

        // The chained After calls require the rate-us analytics and store link first, then the
        // Facebook page, then the settings panel.
        Shows(output.After("analytics title_rate_us_button_click\nopen https://play.google.com/store/apps/details?id=com.example.racing\n")
            .After("analytics title_like_us_button_click\nopen https://www.facebook.com/example.studio\n"), "settingsPanelController/returnButton [button]");
    }

    [Fact]
    public void FreeCoinsFromEachMenuPlayTheVideoAndAddThePrizeCoins()
    {
        // Opens free coins at the title, vehicle selection, race selection and track selection,
        // closing each time, then returns to the title.
        const string Free = "tap freeCoinsButton; wait 1; ";
        string output = Run("wait 5; " + Free + "screen; tap exitButton; tap playButton; wait 1; " + Free + "tap exitButton; tap selectButton; wait 1; "
            + Free + "tap exitButton; tap easyButton; wait 1; " + Free + "tap exitButton; tap returnButton; wait 1; tap returnButton; wait 1; screen");

        string rest = output;
        foreach (string menu in new[] { "title", "vehicle_selection", "race_selection", "track_selection" })
        {
            // Each pass moves past one menu's full sequence, so the four must appear in this
            // order, each with a shown ad, a zero-price purchase and a consume.
            rest = rest.After("analytics " + menu + "_free_coins_button_click\nad rewarded show\nplayfab PurchaseItem RewardedVideoCompleted CO 0 -> ok\nplayfab ConsumeItem");
        }
        string[] s = Screens(output);
        // Starting from 100 coins, one prize makes 150 and four make 300 at the final title.
        Shows(s[0], "bodyText: You've got some new coins, 50 actually...", "coinsText: 150");
        Shows(s[1], "coinsText: 300");
    }

    [Fact]
    public void FacebookConnectLinksTheAccountOrElseLogsInToTheLinkedOne()
    {
        const string Connect = "wait 5; tap facebookLoginButton; wait 3; screen", Token = "stand-in-token-1000000000001";
        // A first connect links the device account, sets the avatar and display name, then reloads
        // the player info.
        string linked = Run(Connect).After("analytics title_facebook_button_click\nplayfab LinkFacebookAccount " + Token + " False -> ok");
        Shows(linked, "UpdateAvatarUrl https://graph.facebook.test/1000000000001/picture.png -> ok", "UpdateUserTitleDisplayName Sam Rivera -> ok");
        string title = linked.After("playfab GetPlayerCombinedInfo -> ok");
        // The title then shows the avatar and the first word of the name, and the login panel is
        // gone.
        Shows(title, "avatarImage [image]", "displayNameText: Sam\n");
        Hides(title, "facebookLoginPanelController");

        // Another player is already linked to the Facebook user.
        var other = Players(new JsonObject { ["facebookId"] = "1000000000001", ["displayName"] = "Sam Rivera" });
        // When the server already has a player with this Facebook id, linking fails and the game
        // logs in with Facebook instead.
        string back = Run(Connect, other).After("LinkFacebookAccount " + Token + " False -> error")
            .After("playfab LoginWithFacebook " + Token + " -> ok").After("playfab GetPlayerCombinedInfo -> ok");
        Shows(back, "displayNameText: Sam\n");
        Hides(back, "facebookLoginPanelController");
    }

    [Fact]
    public void LeaderboardPrizesShowOneAfterAnotherAndAddTheirCoins()
    {
        // Grants two prize items at start, which the title shows one per pop-up.
        var prizes = Host.Title(t => t["startingItems"] = new JsonArray("RaceWinEasy", "RaceWinMedium"));
        string[] s = Screens(Run("wait 5; screen; tap exitButton; wait 1; screen; tap exitButton; wait 1; screen", prizes));

        // 100 starting coins and the 300 the granted prizes bundle; each prize shown adds its coins.
        Shows(s[0], "popUpPanelController/titleText: Easy race win", "bodyText: Coins for winning an easy race.", "coinsText: 500", "ConsumeItem I2 1 -> ok");
        // The medium prize adds 200 more, making 700; the third dump has no pop-up left.
        Shows(s[1], "popUpPanelController/titleText: Medium race win", "coinsText: 700");
        Hides(s[2], "popUpPanelController");
    }

    [Fact]
    public void PromoPanelsShowAtTheTitleOnceTheirThresholdIsMet()
    {
        // Session threshold met in the first session: the panel shows once, wrapping both ways.
        var promo = Host.Title(t =>
        {
            // Lowering the session threshold to 1 and copying the more-games titles in lets the
            // cross-promo panel show in the first session with three titles.
            var data = t["titleData"]["PublisherData1"];
            data["crossPromoPanelData"]["initialSession"] = 1;
            data["crossPromoPanelData"]["titlesData"] = data["moreGamesPanelData"].DeepClone();
        });
        string right = string.Concat(Enumerable.Repeat("tap rightButton; tap tryItButton; ", 3));
        // One tryIt, three right moves and three left moves, each followed by tryIt, open seven
        // links in all.
        string output = Run("wait 5; screen; tap tryItButton; " + right + right.Replace("right", "left") + "tap crossPromoPanelController/returnButton; screen; " + ToTitle, promo);
        string[] s = Screens(output);
        Shows(s[0], "crossPromoTitlePanelController/titleImage [image]", "crossPromoPanelController/leftButton [button]");
        string[] opened = output.Split('\n').Where(line => line.StartsWith("open ")).ToArray();
        // With three titles, the first three links differ. Going right once more wraps to the
        // first; three lefts then give the third, second and first.
        Assert.Equal(3, opened.Take(3).Distinct().Count());
        Assert.Equal(new[] { opened[0], opened[2], opened[1], opened[0] }, opened.Skip(3));
        // Once returned from, the panel does not show again at later titles in that run.
        Hides(s[1] + s[2], "crossPromoPanelController");

        // A race with a respawn leaves a rate-us prompt, which takes the place of the cross-promo
        // panel; after two plays the cross-promo panel shows at the next title.
        s = Screens(Run("wait 5; screen; " + ToTracks + "tap trackPanelController/selectButton; wait 24; tap continueButton; wait 4; press gasButtonController; "
            + "wait 20; tap replayButton; wait 4; press gasButtonController; wait 20; tap returnButton; wait 3; screen; tap likeNoButton; tap whyNoButton; " + ToTitle));
        // The chunk after the race holds the title dump with the rate-us prompt.
        Shows(s[1], "rateUsPanelController/likePanel/likeYesButton [button]");
        Hides(s[0] + s[1], "crossPromoPanelController");
        Shows(s[2], "crossPromoTitlePanelController/tryItButton [button]");
        Hides(s[2], "rateUsPanelController");
    }

    [Fact]
    public void MoreGamesTitlesShowWithImagesOnTheMenusButNotInRacesAndOpenTheirLinks()
    {
        // Dumps the title, taps a title tile, opens vehicle selection, then wins a race.
        string output = Run("wait 5; screen; tap Tile Quest; tap playButton; wait 1; screen; tap selectButton; wait 1; tap easyButton; wait 1; " + WinRace + "screen");

        string[] s = Screens(output);
        Shows(s[0], "titlesContent/Sky Hopper [button] [image]", "titlesContent/Tile Quest [button] [image]", "titlesContent/Boat Rush [button] [image]",
            "open https://play.google.com/store/apps/details?id=com.example.tilequest\n");
        Shows(s[1], "titlesContent/Tile Quest [button] [image]");
        // Nothing after the track choice may show the more-games panel, including the race.
        Hides(output.After("analytics track_selection_button_click"), "moreGamesPanelController");
    }

    [Fact]
    public void SettingsPanelShowsChangesSavesAndReloadsTheSettings()
    {
        const string Open = "wait 5; tap settingsButton; screen; ";
        // Changes all five settings, dumps, closes and reopens the panel, turns music and effects
        // back on, then dumps again.
        string output = Run(Open + $"tap music{Toggle}Off; tap sfxs{Toggle}Off; tap input{Toggle}Tilt; tap gameView{Toggle}Racing; tap quality{Toggle}Good; "
            + $"screen; tap settingsPanelController/returnButton; wait 1; tap settingsButton; tap music{Toggle}On; tap sfxs{Toggle}On; screen");

        string[] s = Screens(output);
        // The defaults before any change.
        Shows(s[0], Chosen("input", "Joystick", "music", "On", "sfxs", "On", "gameView", "RC", "quality", "Fastest"));
        Assert.StartsWith(" [audio Menus, muted]", s[1]);
        Shows(s[1], Chosen("input", "Tilt", "music", "Off", "sfxs", "Off", "gameView", "Racing", "quality", "Good"));
        // Closing the panel saves the settings to the player's data on the server.
        Shows(s[1], "UI [audio Click, muted]", "playfab UpdateUserData HasAcceptedPrivacy NoAds AnalyticsData SettingsData -> ok");
        Assert.StartsWith(" [audio Menus]", s[2]);
        Shows(s[2], "UI [audio Click]\n");

        // A later load of the player (the next start) reads saved settings back.
        string id = Regex.Match(output, "LoginWithCustomID (\\S+)").Groups[1].Value;
        string settings = "{\"inputMode\":1,\"cameraMode\":1,\"musicMode\":1,\"sfxsMode\":1,\"qualityLevel\":0}";
        var player = Players(new JsonObject { ["customId"] = id, ["data"] = new JsonObject { ["SettingsData"] = settings } });
        // A new process seeded with that id and saved settings starts muted with the saved choices
        // selected.
        string loaded = Screens(Run(Open, player))[0];
        Assert.StartsWith(" [audio Menus, muted]", loaded);
        Shows(loaded, Chosen("input", "Tilt", "music", "Off", "sfxs", "Off", "gameView", "Racing"));
    }

    [Fact]
    public void VehicleSelectionBrowsesWrapsBuysAndSelectsVehicles()
    {
        string output = Run("wait 5; tap playButton; wait 1; screen; where camera; wait 1; where camera; tap previousVehicleButton; screen; "
            + "tap nextVehicleButton; screen; swipe right; screen; swipe left; tap nextVehicleButton; screen; tap buyVehicleButton; wait 1; screen; "
            + "tap continueButton; tap nextVehicleButton; tap buyVehicleButton; wait 1; screen; tap noCoinsPanelController/returnButton; screen; "
            + "tap previousVehicleButton; tap selectButton; wait 1; screen; tap returnButton; wait 1; tap returnButton; wait 1; screen", Host.Title(t => t["startingCoins"] = 600));

        string[] s = Screens(output);
        const string Select = "vehicleSelectionPanelController/nameText: ", Buy = "vehiclePurchasePanelController/";
        Shows(s[0], "Travis(Clone) [mesh]", "garageStageController [mesh]", Select + "Travis", "coinsText: 600");
        // The two camera reports a second apart differ, so the garage camera moves on its own.
        string[] camera = s[0].After("camera (").Split("camera (");
        Assert.NotEqual(camera[0].Trim(), camera[1].Trim());
        // Going back from the first vehicle wraps to the last, priced 3000; swiping right reaches
        // the same one.
        Shows(s[1] + s[3], Buy + "nameText: Chopper", Buy + "priceText: 3000");
        Shows(s[2], Select + "Travis");
        // The purchase lines fall in this chunk because a chunk holds what follows its dump.
        Shows(s[4], Buy + "priceText: 500", "analytics vehicle_selection_vehicle_purchased_event\nplayfab PurchaseItem Bull CO 500 -> ok");
        // 600 minus 500 leaves 100 coins.
        Shows(s[5], "newVehiclePanelController/vehicleImage [image Bull]", Select + "Bull", "coinsText: 100");
        Shows(s[6], Buy + "nameText: Tiger", "noCoinsPanelController/returnButton [button]");
        // With 100 coins the game shows the no-coins panel and never asks the server to buy.
        Hides(output, "PurchaseItem Tiger");
        Hides(s[7], "noCoinsPanelController");
        Shows(s[7], "analytics vehicle_selection_select_event vehicle_type=Bull");
        Shows(s[8], "Bull(Clone) [mesh]", "easyButton [button]");
        Shows(s[9], "playButton [button]");
    }

    [Fact]
    public void RaceSelectionOpensTrackSelectionForEachRaceTypeAndTheSettings()
    {
        // Opens the settings from race selection, then the medium and difficult track lists,
        // returning each time.
        string[] s = Screens(Run("wait 5; tap playButton; wait 1; tap selectButton; wait 1; tap settingsButton; screen; tap settingsPanelController/returnButton; "
            + "tap mediumButton; wait 1; screen; tap returnButton; wait 1; tap difficultButton; wait 1; screen; tap returnButton; wait 1; tap returnButton; wait 1; screen"));

        // Each chunk also holds the leaderboard request made by the next command, so this one
        // shows the medium fetch.
        Shows(s[0], "easyButton [button]", "settingsPanelController/returnButton [button]", "GetLeaderboard MediumWeekly 10 -> ok");
        Shows(s[1], "mediumTracksTitle: Medium", "[mediumTrack0] fill 1", "GetLeaderboard DifficultWeekly 10 -> ok");
        Shows(s[2], "difficultTracksTitle: Difficult");
        Shows(s[3], "selectButton [button]");
    }

    [Fact]
    public void TrackSelectionShowsTracksAndLeaderboardsAndStartsTheShownTrack()
    {
        // Wins a race first so the player has a score, then opens the easy tracks with no wait so
        // the first dump catches the loading state.
        string output = Run("wait 5; " + ToTracks + WinRace + "tap returnButton; wait 3; " + ToTracks.Replace("easyButton; wait 1; ", "easyButton; ")
            + "screen; wait 1; screen; tap dailyButton; wait 1; screen; tap weeklyButton; wait 1; screen; tap dailyButton; wait 1; screen; tap returnButton; wait 1; "
            + "screen; tap easyButton; wait 1; tap rightButton; screen; tap rightButton; screen; tap leftButton; screen; tap trackPanelController/selectButton; wait 1; screen");

        // Counts dumps only from after the won race's return.
        string[] s = Screens(output.After("race_win_return_event"));
        const string Row = "PanelController/scoresContent/scoreTextPrefab(Clone): 1. Racer ";
        Shows(s[0], "easyTracksTitle: Easy", "[easyTrack0] fill 1", "rightButton [button]", "LoadingPanel: Loading", "GetLeaderboard EasyWeekly 10 -> ok");
        Hides(s[0], Row);
        // After a second the weekly board shows the player's own row marked as theirs.
        Assert.Matches("weekly" + Regex.Escape(Row) + "[0-9.]+ \\(you\\)\n", s[1]);
        Shows(s[1], "GetLeaderboard EasyDaily 10 -> ok");
        Shows(s[2] + s[4], "daily" + Row);
        Hides(s[2], "weekly" + Row);
        Shows(s[3], "weekly" + Row);
        // Switching between daily and weekly reuses the boards already loaded and fetches nothing.
        Hides(s[2] + s[3], "GetLeaderboard");
        Shows(s[5], "easyButton [button]", "GetLeaderboard EasyWeekly 10 -> ok");
        // With two easy tracks, right goes to the second, right again wraps to the first, and left
        // wraps back to the second.
        Assert.Equal(new[] { "easyTrack1", "easyTrack0", "easyTrack1" }, s.Skip(6).Take(3).Select(x => Regex.Match(x, "image \\[(\\w+)\\]").Groups[1].Value));
        Shows(output.After("track_selection_button_click selected_track=Easy1"), "easyTrackControllers/easyTrack1 [mesh]");
    }

    [Fact]
    public void CoinMarketShowsThePacksRefusesUnpaidPurchasesAndReturnsToTheMenuThatOpenedIt()
    {
        const string Back = "tap returnButton; wait 1; screen; ";
        // Opens the coin market from the title, vehicle selection, the no-coins panel and track
        // selection, returning each time.
        string output = Run("wait 5; tap buyCoinsButton; wait 1; tap CoinPackSmall/purchaseButton; wait 1; screen; " + Back + "tap playButton; wait 1; "
            + "tap playerPanelController/buyCoinsButton; wait 1; " + Back + "tap nextVehicleButton; tap buyVehicleButton; tap noCoinsPanelController/buyCoinsButton; wait 1; "
            + Back + "tap previousVehicleButton; tap selectButton; wait 1; tap buyCoinsButton; wait 1; " + Back);

        string[] s = Screens(output);
                Shows(output, "OnPurchaseFailed: FAIL. Product: 'CoinPackSmall', PurchaseFailureReason: PaymentDeclined");
        Shows(s[0], "iapMarketScreenController/coinsText: 100", "CoinPackSmall/rewardText: 1,000", "CoinPackMedium/rewardText: 5,000", "CoinPackLarge/priceText: 0.00");
        Shows(s[1], "playButton [button]");
        Shows(s[2], "vehicleSelectionPanelController/nameText: Travis");
        Shows(s[3], "vehiclePurchasePanelController/nameText: Bull");
        Hides(s[3], "noCoinsPanelController");
        Shows(s[4], "easyButton [button]");
        // The CoinPackSmall warning must appear exactly four times, which is how many times this
        // script opens the market.
        Assert.Equal(4, Regex.Matches(output, "warning: CoinPackSmall").Count);
        // Every return leaves the market, so no later dump shows it.
        Hides(string.Concat(s.Skip(1)), "iapMarketScreenController/");
    }
}
