using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene that OBDAVIO_GameplayHandler runs in, under an inactive root, as Unity would load
/// it: the kit's objects first, the handler last, so that its Awake finds them active.
/// </summary>
public static class GameplayScene
{
    const int VehicleCount = 2;

    public static GameObject Build(string mode, bool night)
    {
        GameObject root = new GameObject("GameplayScene");
        root.SetActive(false);

        Child(root, "OBDAVIO_Properties", Vector3.zero).AddComponent<OBDAVIO_Properties>();

        // The car prefabs wait under an inactive holder; the handler spawns a copy at the spawn point.
        GameObject vehiclesObject = Child(root, "OBDAVIO_PlayerVehicles", Vector3.zero);
        OBDAVIO_PlayerVehicles playerVehicles = vehiclesObject.AddComponent<OBDAVIO_PlayerVehicles>();
        GameObject holder = Child(vehiclesObject, "vehicles", Vector3.zero);
        holder.SetActive(false);
        playerVehicles.vehicles = new OBDAVIO_PlayerVehicles.PlayerVehicle[VehicleCount];
        for (int i = 0; i < VehicleCount; i++)
        {
            GameObject car = Child(holder, "vehicle" + i, Vector3.zero);
            car.tag = "Player";
            car.AddComponent<Rigidbody>();
            car.AddComponent<BoxCollider>();
            // Coins earned and a part-used battery, so that the result panel and a refill show them.
            OBDAVIO_PlayerHandler player = car.AddComponent<OBDAVIO_PlayerHandler>();
            player.totalCoins = 250 * i;
            player.totalEnergy = 60f;
            playerVehicles.vehicles[i] = new OBDAVIO_PlayerVehicles.PlayerVehicle();
            playerVehicles.vehicles[i].vehicle = car.AddComponent<RCC_CarControllerV3>();
        }

        GameObject cameraObject = Child(root, "OBDAVIO_VehicleCamera", new Vector3(0f, 2f, -6f));
        cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<FlareLayer>();
        cameraObject.AddComponent<AudioListener>();
        cameraObject.AddComponent<OBDAVIO_VehicleCamera>();

        Child(root, "OBDAVIO_RoadPooling", Vector3.zero).AddComponent<OBDAVIO_RoadPooling>();
        Child(root, "OBDAVIO_TrafficPooling", Vector3.zero).AddComponent<OBDAVIO_TrafficPooling>();
        Child(root, "OBDAVIO_CoinsPooling", Vector3.zero).AddComponent<OBDAVIO_CoinsPooling>();
        Child(root, "OBDAVIO_ArenaHandler", Vector3.zero).AddComponent<OBDAVIO_ArenaHandler>();

        GameObject panelObject = Child(root, "OBDAVIO_GameOverPanel", Vector3.zero);
        OBDAVIO_GameOverPanel gameOverPanel = panelObject.AddComponent<OBDAVIO_GameOverPanel>();
        gameOverPanel.panel = Child(panelObject, "panel", Vector3.zero);
        gameOverPanel.panel.SetActive(false);
        gameOverPanel.titleText = Child(gameOverPanel.panel, "titleText", Vector3.zero).AddComponent<Text>();
        gameOverPanel.coinsText = Child(gameOverPanel.panel, "coinsText", Vector3.zero).AddComponent<Text>();

        Light light = Child(root, "light", new Vector3(0f, 10f, 0f)).AddComponent<Light>();
        light.flare = new Flare { name = "flare" };

        // Pickups named as the component's fields give, all but the last within 50 units of the spawn
        // point; the last matches no name, so it stays untagged.
        Vector3 spawn = new Vector3(0f, 0.5f, 0f);
        GameObject collectablesObject = Child(root, "OBDAVIO_CollectableObjects", Vector3.zero);
        OBDAVIO_CollectableObjects collectables = collectablesObject.AddComponent<OBDAVIO_CollectableObjects>();
        string[] names =
        {
            collectables.batteryName, collectables.twentyFiveDollarsName, collectables.fiftyDollarsName,
            collectables.hundredDollarsName, collectables.fiveHundredDollarsName, collectables.checkpointName
        };
        for (int i = 0; i < names.Length; i++)
        {
            Child(collectablesObject, names[i], spawn + new Vector3(i % 2 == 0 ? -3f : 3f, 0f, 10f + 6f * i));
        }
        Child(collectablesObject, "Rock", spawn + new Vector3(0f, 0f, 120f));

        GameObject handlerObject = Child(root, "OBDAVIO_GameplayHandler", Vector3.zero);
        OBDAVIO_GameplayHandler handler = handlerObject.AddComponent<OBDAVIO_GameplayHandler>();
        handler._gameType = (OBDAVIO_GameplayHandler.GameType)Enum.Parse(typeof(OBDAVIO_GameplayHandler.GameType), mode);
        handler._dayType = night ? OBDAVIO_GameplayHandler.DayType.night : OBDAVIO_GameplayHandler.DayType.day;
        handler.spawnPoint = Child(handlerObject, "spawnPoint", spawn).transform;

        return root;
    }

    static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        return MainScene.Child(parent, name, localPosition);
    }
}
