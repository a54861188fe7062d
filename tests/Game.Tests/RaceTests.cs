/*
 * Drives the game through scripted command strings passed to Host.Run and checks the text it
 * prints: the start countdown, the driving controls, pause, the out-of-time and fell screens,
 * winning, and the rate-us prompt. The constants build those scripts. Again reaches a race from
 * the title, and Race adds a start-up wait before it, so one run can chain several races. Screens
 * cuts the output at each screen dump, and Read pulls numbers such as positions, timer values and
 * boost fill from marked lines. Assertions then compare segments and values in the order the
 * script produced them.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

/// <summary>
/// Issue 5: the race, played on the first easy track.
/// </summary>
public class RaceTests
{
    const string Picks = "tap selectButton\nwait 1\ntap easyButton\nwait 1\n";
    const string Again = "tap playButton\nwait 1\n" + Picks + "tap selectButton\nwait 2.6\n";
    const string Race = "wait 5\n" + Again;
    const string Gas = "press gasButtonController\n";
    /// <summary>
    /// The marker ends in " (", so it matches only `where` positions; dump lines such as
    /// "vehiclesController/Travis(Clone) [mesh]" are left out.
    /// </summary>
    const string Car = "Travis(Clone) (";
    const string At = "where Travis(Clone)\n";
    /// <summary>
    /// Holding gas with right steering for 3 s is what the fell-screen tests use to leave the
    /// track.
    /// </summary>
    const string Fall = Gas + "press rightButtonController\nwait 3\n";
    const string Win = Gas + "wait 10.5\n";
    const string Title = "titleScreenController/playButton [button]";
    const string Return = "tap raceWinScreenController/returnButton\nwait 2\n";

    /// <summary>
    /// The output cut at each `screen` (the music source always plays): [0] is what came before.
    /// </summary>
    static string[] Screens(string output)
    {
        // Split drops the marker, so each segment starts with the rest of the music line (for
        // example " [audio RaceWin]"). A segment then runs through every log line up to the next
        // dump, which means events caused by taps after a dump are found in that dump's segment.
        return output.Split("audioSystem/musicAudioSourceController");
    }

    static void Shows(string screen, params string[] lines)
    {
        foreach (string line in lines)
        {
            Assert.Contains(line, screen);
        }
    }

    /// <summary>
    /// The numbers after marker on each line that holds it: x, y, z of a `where`, a fill amount.
    /// </summary>
    static List<float[]> Read(string output, string marker)
    {
        // For example, "Travis(Clone) (1.5, 0, 12)" with marker "Travis(Clone) (" leaves "1.5, 0,
        // 12)". TrimEnd drops the ")" and the parts parse to [1.5, 0, 12]. The invariant culture
        // keeps "." as the decimal point on any machine.
        return output.Split('\n').Where(line => line.Contains(marker))
            .Select(line => line.Substring(line.IndexOf(marker) + marker.Length).Trim().TrimEnd(')').Split(", ")
                .Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray()).ToList();
    }

    [Fact]
    public void LevelStartShowsTrackAndChosenVehicleThenCountsDownToTheRace()
    {
        // Bull is added to the starting items so nextVehicleButton can pick it. The up arrow is
        // held from before the countdown. The dumps at 0.1, 0.7, 1.3 and 1.9 s catch 3, 2, 1 and
        // Go!, and the later dump catches the race under way.
        string output = Host.Run("wait 5\ntap playButton\nwait 1\ntap nextVehicleButton\nwait 1\n" + Picks + "tap selectButton\nkey UpArrow down\n"
            + "wait 0.1\nscreen\nwait 0.6\nscreen\nwait 0.6\nscreen\nwait 0.6\nscreen\nwait 0.4\nwhere Bull(Clone)\nwait 0.3\nscreen\nwhere camera\n"
            + "wait 0.5\nwhere Bull(Clone)", "", Host.Title(t => t["startingItems"] = new JsonArray("Bull")));

        string[] screens = Screens(output);
        Shows(screens[1], " [audio House]", "Gameplay [audio Countdown]", "houseStageController [mesh]", "easyTrackControllers/easyTrack0 [mesh]",
            "vehiclesController/Bull(Clone) [mesh]", "totalCheckpointsText: 3", "timeValueText: 20.00", "countdownText: 3");
        Shows(screens[2], "countdownText: 2", "[audio Countdown]");
        Shows(screens[3], "countdownText: 1", "[audio Countdown]");
        Shows(screens[4], "countdownText: Go!", "[audio Countdown]");
        // Take(5) covers the start-up text and the four countdown dumps, so no input panel may
        // appear before Go!.
        Assert.DoesNotContain("inputPanelsController", string.Concat(screens.Take(5)));
        // The `where` after the Go! dump finds the car still at the origin, even though the up
        // arrow has been held all along.
        screens[4].After("Bull(Clone) (0, 0, 0)");

        Shows(screens[5], " [audio House]", "joystickInputPanelController/gasButtonController [touch]", "inputPanelsController/pauseButton [button]");
        // The first camera line is the one `where` camera in the script, read just after the race
        // dump.
        float[] camera = Read(output, "camera (")[0];
        Assert.True(camera[2] < -5f && camera[1] > 1f, "camera behind and above");
        // Inside this segment the first Bull position is the last `where`, 0.5 s later, by which
        // time the held arrow has moved the car forward.
        Assert.True(Read(screens[5], "Bull(Clone) (")[0][2] > 0f);
    }

    [Fact]
    public void TouchButtonsKeyboardAndTiltDriveAndCheckpointsAddTime()
    {
        // The positions come out in script order: after 1 s of gas, after 1 s of up arrow, after
        // braking, 0.5 s later, after left, and after right.
        string output = Host.Run(Race + Gas + "wait 1\nrelease gasButtonController\n" + At
            + "key UpArrow down\nwait 1\nkey UpArrow up\n" + At + "press boostButtonController\nwait 1\nrelease boostButtonController\nscreen\n"
            + "wait 2.5\nscreen\nwait 1\nscreen\npress brakeButtonController\nwait 2\nrelease brakeButtonController\n" + At
            + "wait 0.5\n" + At + Gas + "press leftButtonController\nwait 1\nrelease leftButtonController\n"
            + At + "press rightButtonController\nwait 1.5\n" + At);

        List<float[]> at = Read(output, Car);
        Assert.True(at[0][0] == 0f && at[0][2] > 0f && at[1][0] == 0f && at[1][2] > at[0][2] + 5f, "gas, then the up arrow");
        // Braking for 2 s stops the car, so waiting 0.5 s more leaves its position unchanged.
        Assert.Equal(at[2], at[3]);
        Assert.True(at[4][0] < 0f && at[5][0] > at[4][0], "left, then right");

        // The three dumps fall 1 s into the boost, 2.5 s later, and 1 s after that. The second
        // fill may not be higher than the first, but the third must be.
        List<float[]> boost = Read(output, "boostValueImage fill ");
        Assert.True(boost[0][0] < 0.8f && boost[1][0] <= boost[0][0] && boost[2][0] > boost[1][0], "boost drains, waits 3 s, refills");
        // A separate run holds F with the up arrow on the keyboard, so the boost is never
        // released.
        List<float[]> held = Read(Host.Run(Race + "key UpArrow down\nkey F down\nwait 1\nscreen\nwait 4\nscreen"), "boostValueImage fill ");
        Assert.True(held[0][0] < 0.8f && held[1][0] == 0f, "boost held on the keyboard drains and does not refill");
        // This marker matches the timer in every dump, so [0] and [1] are the first two dumps of
        // this run.
        List<float[]> time = Read(output, "timeValueText: ");
        Assert.True(time[0][0] < 17f && time[1][0] > time[0][0] + 15f, "the timer runs down and the checkpoint adds 20 s");
        Shows(Screens(output)[2], "Gameplay [audio Checkpoint]", "checkpointsReachedText: 1", "checkpoint1/checkpoint [mesh]");
        // Reaching a checkpoint hides it and shows the next one.
        Assert.DoesNotContain("checkpoint0/checkpoint [mesh]", Screens(output)[2]);

        // The run switches input to Tilt in settings before starting the race. The tilt panel's
        // gas button then replaces the joystick panel's.
        string tilt = Host.Run("wait 5\ntap settingsButton\ntap inputToggleGroupController/toggleButtons/Tilt\ntap settingsPanelController/returnButton\n"
            + Again + "screen\n" + Gas + "tilt -0.5\nwait 1\n" + At + "tilt 0.5\nwait 1.5\n" + At);
        Assert.Contains("tiltInputPanelController/gasButtonController [touch]", tilt);
        List<float[]> tilted = Read(tilt, Car);
        Assert.True(tilted[0][0] < 0f && tilted[1][0] > tilted[0][0], "tilt left, then right");
    }

    [Fact]
    public void PauseContinuesResetsOpensSettingsAndExitsToTheTitle()
    {
        // Five seconds of gas reaches the first checkpoint before the pause. The run then covers
        // continue, settings from the pause screen, reset, and exit.
        string output = Host.Run(Race + Gas + "wait 5\ntap pauseButton\nwait 0.5\nscreen\n" + At + "wait 1\n" + At
            + "tap pauseScreenController/continueButton\nwait 0.1\nscreen\nwait 3.2\n" + Gas + "wait 1\n" + At
            + "tap pauseButton\ntap pauseScreenController/settingsButton\nscreen\ntap settingsPanelController/returnButton\n"
            + "tap pauseScreenController/resetButton\nwait 0.1\nscreen\n" + At + "wait 3.2\ntap pauseButton\ntap pauseScreenController/exitButton\nwait 1\nscreen");

        string[] screens = Screens(output);
        List<float[]> at = Read(output, Car);
        Shows(screens[1], "pauseScreenController/resetButton [button]", "checkpointsReachedText: 1");
        Assert.DoesNotContain("inputPanelsController", screens[1]);
        // The car doesn't move while paused, even across a further 1 s wait.
        Assert.Equal(at[0], at[1]);

        // Continuing restarts the countdown from 3.
        Shows(screens[2], "countdownText: 3");
        Assert.DoesNotContain("pauseScreenController", screens[2]);
        Assert.True(at[2][2] > at[1][2], "racing again");

        // The settings panel opens on top of the pause screen, whose continue button is still
        // listed.
        Shows(screens[3], "inputToggleGroupController/toggleButtons/Joystick [button, off]", "pauseScreenController/continueButton [button]");

        // Reset restores the full timer, zero checkpoints, the first checkpoint and the origin
        // position.
        Shows(screens[4], "countdownText: 3", "timeValueText: 20.00", "checkpointsReachedText: 0", "checkpoint0/checkpoint [mesh]");
        Assert.Equal(new[] { 0f, 0f, 0f }, at[3]);

        // The exit's interstitial ad is logged after dump 4, so it lies in that segment.
        screens[4].After("ad interstitial show");
        Shows(screens[5], " [audio Menus]", Title);
        Assert.DoesNotContain("levelScreenController", screens[5]);
    }

    [Fact]
    public void OutOfTimeCountsDownThenContinueRespawnsAtTheLastCheckpointAndReturnGoesToTheTitle()
    {
        // The dumps are: the timeout (1); six dumps 1 s apart (2 to 7); after the return tap (8);
        // after continue (9); and after the countdown (10).
        string output = Host.Run(Race + "wait 20\nscreen\n" + string.Concat(Enumerable.Repeat("wait 1\nscreen\n", 6))
            + Again + "wait 20\ntap noTimeScreenController/returnButton\nwait 1\nscreen\n"
            + Again + Gas + "wait 5\nrelease gasButtonController\npress brakeButtonController\nwait 36\n"
            + "tap noTimeScreenController/continueButton\nwait 0.1\nscreen\n" + At + "wait 3.2\nscreen");

        string[] screens = Screens(output);
        Shows(screens[1], "timeValueText: 0.00", "noTimeScreenController/continueButton [button]");
        // Take(7) holds segments 0 to 6, so the no-time countdown is read once per dump, from 5
        // down to 0.
        Assert.Equal(new[] { 5f, 4f, 3f, 2f, 1f, 0f }, Read(string.Concat(screens.Take(7)), "noTimeScreenController/countdownText: ").Select(v => v[0]));
        // Segment 6 spans from the 0 dump through the automatic return to the title and the second
        // race, and it shows no interstitial.
        Assert.DoesNotContain("ad interstitial show", screens[6]);
        Shows(screens[7], Title);

        // Tapping return logs its analytics event and then shows an interstitial.
        screens[7].After("analytics no_time_return_event").After("ad interstitial show");
        Shows(screens[8], Title);

        // Continue logs its event and shows a rewarded ad instead of an interstitial.
        screens[8].After("analytics no_time_continue_event").After("ad rewarded show");
        Shows(screens[9], "countdownText: 3", "timeValueText: 15.00", "checkpointsReachedText: 1");
        Assert.DoesNotContain("noTimeScreenController", screens[9]);
        // The only `where` in the run follows the respawn and reads the last checkpoint's position
        // with a 15 s timer.
        Assert.Equal(new[] { 0f, 0f, 100f }, Read(output, Car)[0]);
        Shows(screens[10], "inputPanelsController/pauseButton [button]");
    }

    [Fact]
    public void FallingOffShowsThePlayerFellScreenThatContinuesOrReturnsToTheTitle()
    {
        // The run falls and continues, falls and returns, then falls again and waits out the 5 s
        // countdown.
        string output = Host.Run(Race + Fall + "screen\ntap playerFellScreenController/continueButton\nwait 0.1\nscreen\n" + At + "wait 3.2\n"
            + Fall + "tap playerFellScreenController/returnButton\nwait 1\nscreen\n" + Again + Fall + "wait 6\nscreen");

        string[] screens = Screens(output);
        Shows(screens[1], "playerFellScreenController/continueButton [button]", "playerFellScreenController/countdownText: 5");
        screens[1].After("analytics player_fell_continue_event").After("ad rewarded show");

        Shows(screens[2], "countdownText: 3", "timeValueText: 15.00");
        Assert.DoesNotContain("playerFellScreenController", screens[2]);
        // No checkpoint was reached before the fall, so the respawn is at the origin.
        Assert.Equal(new[] { 0f, 0f, 0f }, Read(output, Car)[0]);

        screens[2].After("analytics player_fell_return_event").After("ad interstitial show");
        Shows(screens[3], Title);
        // When the fell countdown runs out, the game goes to the title with no interstitial.
        Assert.DoesNotContain("ad interstitial show", screens[3]);
        Shows(screens[4], Title);
    }

    [Fact]
    public void WinShowsTimeCheckpointsAndPrizeThenReplayAndReturnGrantCoinsAndSubmitBetterTimes()
    {
        // The run wins, replays, wins again more slowly, returns, then opens vehicle selection and
        // the daily board.
        string[] screens = Screens(Host.Run(Race + Win + "screen\ntap replayButton\nwait 0.5\nscreen\nwait 2.6\n" + Win + "screen\n"
            + Return + "screen\ntap playButton\nwait 1\nscreen\n" + Picks + "screen\ntap dailyButton\nwait 1\nscreen"));

        // The segment begins with the rest of the music line, so this checks the win music is what
        // plays.
        Assert.StartsWith(" [audio RaceWin]", screens[1]);
        Shows(screens[1], "totalTimeText: 9.70", "totalCheckpointsText: 2", "totalPrizeText: 120", "replayButton [button]");
        string replay = screens[1].After("analytics race_win_replay_event").After("ad interstitial show");
        replay.After("playfab AddUserVirtualCurrency CO 240 -> ok");
        // Times are sent as negated hundredths, so 9.70 s goes to both boards as -970.
        replay.After("playfab UpdatePlayerStatistics EasyDaily=-970 -> ok").After("playfab UpdatePlayerStatistics EasyWeekly=-970 -> ok");
        Shows(screens[2], "countdownText: 3", "checkpointsReachedText: 0");

        float time = Read(screens[3], "raceWinScreenController/totalTimeText: ")[0][0];
        Assert.True(time > 9.70f, "the second race is slower: " + time);
        string back = screens[3].After("analytics race_win_return_event").After("ad interstitial show").After("playfab AddUserVirtualCurrency CO 240 -> ok");
        // The slower second time is no best score, so no statistics update follows the return.
        Assert.DoesNotContain("UpdatePlayerStatistics", back);
        Shows(screens[4], " [audio Menus]", Title);
        // 580 is the 100 coins shown at the first start plus two 240-coin grants.
        Shows(screens[5], "vehicleSelectionScreenController/playerPanelController/coinsText: 580");
        // The weekly board keeps the faster 9.70, not the second race's time.
        Shows(screens[6], "weeklyPanelController/scoresContent/scoreTextPrefab(Clone): 1. Racer 9.70 (you)");
        Shows(screens[7], "dailyPanelController/scoresContent/scoreTextPrefab(Clone): 1. Racer 9.70 (you)");
    }

    [Fact]
    public void ReturningFromARaceWithARespawnAsksToRateUs()
    {
        // A fall followed by continue counts as a respawn. The wait of 3.5 s outlasts the
        // countdown before the win.
        string respawn = Fall + "tap playerFellScreenController/continueButton\nwait 3.5\n";
        string respawned = Race + respawn + Win + Return;
        // A slower time submits no best score, so the title starts at once.
        string slower = Again + respawn + Win + Return;
        string faster = Again + Win + Return;
        // After the first race, the script answers no to "like", then no to "why", races slower
        // with a respawn, and answers no and then yes.
        string[] screens = Screens(Host.Run(respawned + "screen\ntap likeNoButton\nscreen\ntap whyNoButton\nscreen\n" + slower + "tap likeNoButton\ntap whyYesButton\nwait 1\nscreen"));

        Shows(screens[1], "rateUsPanelController/likePanel/likeYesButton [button]", Title);
        Shows(screens[2], "rateUsPanelController/whyPanel/whyYesButton [button]");
        Assert.DoesNotContain("likePanel", screens[2]);
        // Splitting at "analytics" keeps only the dump itself, before the log lines from later
        // taps.
        Assert.DoesNotContain("rateUsPanelController", screens[3].Split("analytics")[0]);
        screens[3].After("open mailto:support@example.com").After("playfab UpdateUserData");
        Assert.DoesNotContain("rateUsPanelController", screens[4]);

        // A second run answers yes to "like" and then wins a faster race without a respawn.
        string output = Host.Run(respawned + "tap likeYesButton\nwait 1\n" + faster + "screen");
        output.After("open https://play.google.com/store/apps/details?id=com.example.racing").After("playfab UpdateUserData");
        Shows(output.After("playfab UpdatePlayerStatistics EasyWeekly"), Title);
        // The only dump follows the race without a respawn, and no rate-us panel shows in it.
        Assert.DoesNotContain("rateUsPanelController", output);
    }
}
