/*
 * Builds the kit's gameplay scene for a mode and a day or night setting, as the host does, and
 * checks state that no screen shows. Play wakes the scene for one frame, hands the spawned
 * player's handler to a check, then tears everything down. The teardown resets time scale, audio
 * pause and all PlayerPrefs, so each Play starts with zero counters. A pref set just before a Play
 * applies only to that run.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 6: the kit gameplay scene, built in this process as the host builds it, so that what no
/// screen shows (PlayerPrefs, the car's controller, who follows the car) can be read.
/// </summary>
[Collection("engine")]
public class GameplayTests
{
    /// <summary>
    /// Builds and wakes the scene, runs the check, then takes the scene down again.
    /// </summary>
    static void Play(string mode, bool night, Action<OBDAVIO_PlayerHandler> check)
    {
        // Build returns the root. Activating it and running one frame lets the components start
        // and spawn the car before the check runs.
        GameObject root = GameplayScene.Build(mode, night);
        try
        {
            root.SetActive(true);
            EngineHost.Frame();
            check(UnityEngine.Object.FindObjectOfType<OBDAVIO_PlayerHandler>());
        }
        finally
        {
            // Spawned cars are destroyed as well as the root, so the next Play's FindObjectOfType
            // cannot pick up an old car; the frame after makes the destruction take effect.
            foreach (var player in UnityEngine.Object.FindObjectsOfType<OBDAVIO_PlayerHandler>()) UnityEngine.Object.Destroy(player.gameObject);
            UnityEngine.Object.Destroy(root);
            EngineHost.Frame();
            // GameOver freezes time and pauses audio, and these globals outlive the scene, so they
            // are restored even when a check fails.
            Time.timeScale = 1;
            AudioListener.pause = false;
            // Clearing PlayerPrefs is why every play counter reads 1 and why the pref set before a
            // later Play is that run's only choice.
            PlayerPrefs.DeleteAll();
        }
    }

    [Fact]
    public void SpawnPutsTheSecondCarAtTheSpawnPointCountsThePlayAndHandsTheCarOnPerMode()
    {
        // With no stored choice the second car, vehicle1, spawns at the spawn point with control
        // on and lights off by day. The vehicle camera follows it and both play counters read 1.
        Play("freeRoamMode", false, player =>
        {
            var car = player.GetComponent<RCC_CarControllerV3>();
            Assert.Equal(new Vector3(0, 0.5f, 0), player.transform.position);
            Assert.Equal("vehicle1(Clone)", player.name);
            Assert.True(car.canControl);
            Assert.False(car.lightsOn);
            Assert.Same(player.gameObject, UnityEngine.Object.FindObjectOfType<OBDAVIO_VehicleCamera>().playerCar);
            Assert.Equal(1, PlayerPrefs.GetInt("FreeRoamPlays"));
            Assert.Equal(1, PlayerPrefs.GetInt("TotalPlays"));
        });

        // Highway mode hands the car's transform to the road, traffic and coin pools. It also
        // gives the car forward speed along z and sets the camera to distance 6.5 and height 7.5.
        Play("highwayMode", false, player =>
        {
            var camera = UnityEngine.Object.FindObjectOfType<OBDAVIO_VehicleCamera>();
            Assert.Same(player.transform, OBDAVIO_RoadPooling.Instance.reference);
            Assert.Same(player.transform, OBDAVIO_TrafficPooling.Instance.playerVehicle);
            Assert.Same(player.transform, OBDAVIO_CoinsPooling.Instance.playerVehicle);
            Assert.True(player.GetComponent<Rigidbody>().velocity.z > 0);
            Assert.Equal(6.5f, camera.distance);
            Assert.Equal(7.5f, camera.height);
            Assert.Equal(1, PlayerPrefs.GetInt("TotalHighwayPlays"));
        });

        // With lens flares turned off, the night arena scene switches the car lights on, clears
        // the light's flare and disables the camera's FlareLayer.
        PlayerPrefs.SetInt("LensFlares", 0);
        Play("arenaMode", true, player =>
        {
            Assert.True(player.GetComponent<RCC_CarControllerV3>().lightsOn);
            Assert.Same(player.gameObject, UnityEngine.Object.FindObjectOfType<OBDAVIO_ArenaHandler>().playerVehicle);
            Assert.Equal(1, PlayerPrefs.GetInt("TotalArenaPlays"));
            Assert.Null(UnityEngine.Object.FindObjectOfType<Light>().flare);
            Assert.False(UnityEngine.Object.FindObjectOfType<OBDAVIO_VehicleCamera>().GetComponent<FlareLayer>().enabled);
        });

        // A stored choice is kept and spawned.
        PlayerPrefs.SetInt("SelectedVehicleIndex", 0);
        Play("freeRoamMode", false, player => Assert.Equal("vehicle0(Clone)", player.name));
    }

    [Fact]
    public void GameOverShowsThePanelTwoSecondsLaterAndFreezesTheGameUnlessContinuedBefore()
    {
        Play("highwayMode", false, player =>
        {
            var handler = OBDAVIO_GameplayHandler.Instance;
            var car = player.GetComponent<RCC_CarControllerV3>();
            var panel = OBDAVIO_GameOverPanel.Instance;

            // The panel appears about two seconds after GameOver: it is still hidden at 1.9
            // seconds and shown by 2.1. By then it has the title and the player's coins, and the
            // engine, time scale and audio are all stopped.
            handler.GameOver(OBDAVIO_GameplayHandler.GameOverState.OutOfBattery);
            EngineHost.Run(1.9f);
            Assert.False(panel.panel.activeSelf);
            EngineHost.Run(0.2f);
            Assert.True(panel.panel.activeSelf);
            Assert.Equal("Out Of Battery", panel.titleText.text);
            Assert.Equal(player.totalCoins.ToString(), panel.coinsText.text);
            Assert.False(car.engineRunning);
            Assert.Equal(0, Time.timeScale);
            Assert.True(AudioListener.pause);
        });

        Play("freeRoamMode", false, player =>
        {
            var car = player.GetComponent<RCC_CarControllerV3>();
            // The kit's own code stops a car whose battery runs out before it calls GameOver.
            player.totalEnergy = 0;
            car.DisableController();
            car.DisableEngine();
            OBDAVIO_GameplayHandler.Instance.GameOver(OBDAVIO_GameplayHandler.GameOverState.OutOfBattery);
            EngineHost.Run(1);

            // Continuing one second after GameOver cancels the pending panel. Two seconds later
            // time runs normally, energy is refilled to 100, and control and the engine are back.
            OBDAVIO_GameplayHandler.Instance.ContinueToGame();
            EngineHost.Run(2);

            Assert.False(OBDAVIO_GameOverPanel.Instance.panel.activeSelf);
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(100, player.totalEnergy);
            Assert.True(car.canControl);
            Assert.True(car.engineRunning);
        });
    }

    [Fact]
    public void CollectablesAreTaggedByNameAndThoseNearThePlayerTurn()
    {
        Play("freeRoamMode", false, player =>
        {
            var collectables = UnityEngine.Object.FindObjectOfType<OBDAVIO_CollectableObjects>();
            // One second of frames lets the collectables near the player turn away from a y angle
            // of 0.
            EngineHost.Run(1);

            Transform battery = collectables.transform.Find(collectables.batteryName);
            Assert.Equal("Battery", battery.tag);
            Assert.Equal("FiveHundredCoins", collectables.transform.Find(collectables.fiveHundredDollarsName).tag);
            Assert.Equal("Checkpoint", collectables.transform.Find(collectables.checkpointName).tag);
            Assert.NotEqual(0, battery.eulerAngles.y);

            // An object whose name matches none of the collectable names stays untagged and is not
            // turned.
            Transform rock = collectables.transform.Find("Rock");
            Assert.Equal("Untagged", rock.tag);
            Assert.Equal(0, rock.eulerAngles.y);
        });
    }
}
