/*
 * Runs one gameplay scene: Awake applies the configured time scale and may strip lens flares, then
 * Start spawns the stored vehicle and connects it to the camera, the pooling systems or the arena
 * handler, depending on the mode. Each spawn adds one to that mode's play counter and to a total
 * counter in PlayerPrefs. GameOver clears gameStarted and, after two seconds, raises OnPlayerDied,
 * shows the result panel with the player's coins, and freezes time and audio. ContinueToGame stops
 * a pending game over and gives back energy and control. Both static events are invoked directly,
 * so each needs a subscriber before it fires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OBDAVIO_GameplayHandler : MonoBehaviour
{
	public enum GameType { freeRoamMode, highwayMode, arenaMode }
	public enum DayType { day, night }
	public enum GameOverState { OutOfBattery, GameOver, Win, OutOfTime }
	public delegate void onPlayerDied();
	public delegate void onPlayerSpawned(OBDAVIO_PlayerHandler player);

	private static OBDAVIO_GameplayHandler _Instance;
	/// <summary>
	/// Finds the instance on first use and caches it; while no handler is in the scene,
	/// FindObjectOfType yields null and the search runs again on the next access.
	/// </summary>
	public static OBDAVIO_GameplayHandler Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = FindObjectOfType<OBDAVIO_GameplayHandler>();
			}
			return _Instance;
		}
	}

	public static event onPlayerSpawned OnPlayerSpawned;
	public static event onPlayerDied OnPlayerDied;

	[HideInInspector]
	internal OBDAVIO_PlayerHandler playerHandler;
	public GameType _gameType;
	public DayType _dayType;

	public Transform spawnPoint;
	internal GameObject[] playerCars;
	internal OBDAVIO_VehicleCamera vehicleCamera;
	[HideInInspector]
	internal bool gameStarted;
	GameOverState gameOverState;


	/// <summary>
	/// Seconds since the last continue: starts at 60, grows every frame in Update and is set back
	/// to 0 by ContinueToGame.
	/// </summary>
	private float cooldownTimeForVideoAd = 60;

	void Awake()
	{
		Time.timeScale = OBDAVIO_Properties.Instance.timeScale;
		vehicleCamera = FindObjectOfType<OBDAVIO_VehicleCamera>();
		Light[] allLights = FindObjectsOfType<Light>();
		// The default of 1 keeps flares on, so they are removed only when the setting has been
		// saved as 0.
		if (PlayerPrefs.GetInt("LensFlares", 1) == 0)
		{
			foreach (Light light in allLights)
				light.flare = null;

			Camera[] camarasRenderer = FindObjectsOfType<Camera>();
			foreach (Camera camara in camarasRenderer)
			{
				if (camara.GetComponent<FlareLayer>())
				{
					camara.GetComponent<FlareLayer>().enabled = false;
				}
			}
		}
	}


	void Start()
	{
		
	    // Writes back the default of 1 so that the key exists, since the next line reads it with
	    // no fallback.
	    PlayerPrefs.SetInt("SelectedVehicleIndex", PlayerPrefs.GetInt("SelectedVehicleIndex", 1));
		SpawnPlayer(PlayerPrefs.GetInt("SelectedVehicleIndex"));
	}

	void OnApplicationPause(bool isPaused) {
	}

	void Update()
	{
		cooldownTimeForVideoAd += Time.deltaTime;

	}

	void SpawnPlayer(int carIndex)
	{
		// carIndex must be a valid index into the vehicle list, or spawning fails before any
		// events or counters.
		GameObject NewPlayer = Instantiate(OBDAVIO_PlayerVehicles.Instance.vehicles[carIndex].vehicle.gameObject, spawnPoint.position, spawnPoint.rotation);
		NewPlayer.SendMessage("EnableController", SendMessageOptions.DontRequireReceiver);
		if (_dayType == DayType.night)
		{
			NewPlayer.SendMessage("EnableLights", SendMessageOptions.DontRequireReceiver);
		}
		// Subscribers get the handler before playerHandler is assigned on the next line.
		OnPlayerSpawned(NewPlayer.GetComponent<OBDAVIO_PlayerHandler>());
		playerHandler = NewPlayer.GetComponent<OBDAVIO_PlayerHandler>();
		switch (_gameType)
		{
			case GameType.freeRoamMode:
				vehicleCamera.SetPlayerCar(NewPlayer.gameObject);

				int freeRoamPlays = PlayerPrefs.GetInt("FreeRoamPlays");
				freeRoamPlays++;
				PlayerPrefs.SetInt("FreeRoamPlays", freeRoamPlays);
				gameStarted = true;
				break;

			case GameType.highwayMode:
				OBDAVIO_RoadPooling.Instance.reference = NewPlayer.transform;
				OBDAVIO_TrafficPooling.Instance.playerVehicle = NewPlayer.transform;
				OBDAVIO_CoinsPooling.Instance.playerVehicle = NewPlayer.transform;
				// VelocityChange adds the velocity straight away, ignoring mass, so the car is
				// already moving when the road and traffic start.
				NewPlayer.GetComponent<Rigidbody>().AddRelativeForce(NewPlayer.transform.forward * 100, ForceMode.VelocityChange);
				vehicleCamera.SetPlayerCar(NewPlayer.gameObject);
				vehicleCamera.distance = 6.5f;
				vehicleCamera.height = 7.5f;
				vehicleCamera.reverseCam = false;

				int highwayPlays = PlayerPrefs.GetInt("TotalHighwayPlays");
				highwayPlays++;
				PlayerPrefs.SetInt("TotalHighwayPlays", highwayPlays);
				gameStarted = true;
				break;

			case GameType.arenaMode:
				OBDAVIO_ArenaHandler arenaHandler = FindObjectOfType<OBDAVIO_ArenaHandler>();
				arenaHandler.playerVehicle = NewPlayer.gameObject;
				int arenaPlays = PlayerPrefs.GetInt("TotalArenaPlays");
				arenaPlays++;
				PlayerPrefs.SetInt("TotalArenaPlays", arenaPlays);
				gameStarted = true;
				break;
		}
		int playerPlays = PlayerPrefs.GetInt("TotalPlays");
		playerPlays++;
		PlayerPrefs.SetInt("TotalPlays", playerPlays);

	}

	public void GameOver(GameOverState state)
	{
		gameStarted = false;
		// Started by name so ContinueToGame can stop it by name, which takes effect only during
		// the two-second wait.
		StartCoroutine("DelayedGameOver", state);
	}

	IEnumerator DelayedGameOver(GameOverState state)
	{
		yield return new WaitForSeconds(2);
		OnPlayerDied();
		switch (state)
		{
			case GameOverState.OutOfBattery:
				OBDAVIO_GameOverPanel.Instance.Show("Out Of Battery", playerHandler.totalCoins);
				playerHandler.gameObject.SendMessage("DisableEngine", SendMessageOptions.DontRequireReceiver);
				break;

			case GameOverState.OutOfTime:
				OBDAVIO_GameOverPanel.Instance.Show("Out Of Time", playerHandler.totalCoins);
				playerHandler.gameObject.SendMessage("DisableEngine", SendMessageOptions.DontRequireReceiver);
				break;

			case GameOverState.GameOver:
				OBDAVIO_GameOverPanel.Instance.Show("Game Over", playerHandler.totalCoins);
				break;

			case GameOverState.Win:
				OBDAVIO_GameOverPanel.Instance.Show("You Win", playerHandler.totalCoins);
				break;
		}
		// Freezes physics and coroutines that scale with time, and pauses all sound, once the
		// panel is up.
		Time.timeScale = 0;
		AudioListener.pause = true;
	}

	public void ContinueToGame()
	{
		StopCoroutine("DelayedGameOver");
		FindObjectOfType<OBDAVIO_PlayerHandler>().totalEnergy = 100;
		FindObjectOfType<OBDAVIO_PlayerHandler>().SendMessage("EnableController", SendMessageOptions.DontRequireReceiver);
		playerHandler.gameObject.SendMessage("EnableEngine", SendMessageOptions.DontRequireReceiver);
		cooldownTimeForVideoAd = 0;
		gameStarted = true;
	}
}
