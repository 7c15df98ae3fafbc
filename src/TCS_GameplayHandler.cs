/*
 * Runs one gameplay session. On load it applies the configured time scale and, when the
 * "LensFlares" pref is 0, strips flares from every light and camera. StartGame spawns the chosen
 * vehicle at spawnPoint and raises OnPlayerSpawned. It then wires the car into the camera, the
 * highway pooling systems or the arena handler, depending on mode, and bumps the PlayerPrefs play
 * counters. GameOver clears gameStarted and starts a delayed sequence that raises OnPlayerDied,
 * fades, shows an ad and the result panel, then freezes time and audio. ContinueToGame stops that
 * sequence and gives the player control again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TCS_GameplayHandler : MonoBehaviour
{

	private static TCS_GameplayHandler _Instance;
	/// <summary>
	/// Finds the scene instance on first access and caches it, so later reads skip the search.
	/// </summary>
	public static TCS_GameplayHandler Instance {get{ if(_Instance == null) _Instance = FindObjectOfType<TCS_GameplayHandler>(); return _Instance; }}
	
	internal TCS_PlayerHandler playerHandler;

	public int CurrentLevel = 0;

	public enum DayType { day, night}
	public DayType _dayType = DayType.day;

	public enum GameType { freeRoamMode ,highwayMode, arenaMode}
	public GameType _gameType = GameType.freeRoamMode;

	public Transform spawnPoint;
	internal GameObject[] playerCars;

	internal TCS_VehicleCamera vehicleCamera;
	internal bool gameStarted = false;

	public enum GameOverState { OutOfBattery , GameOver , Win }
	private GameOverState gameOverState = GameOverState.OutOfBattery;
	/// <summary>
	/// Holds the seconds since the last ContinueToGame and starts at 60. Update advances it by
	/// scaled delta time, so it stops counting while timeScale is 0.
	/// </summary>
	private float cooldownTimeForVideoAd = 60f;

	public delegate void onPlayerSpawned(TCS_PlayerHandler player);
	/// <summary>
	/// Raised inside SpawnPlayer before playerHandler is assigned, so subscribers must use the
	/// argument rather than this handler's field.
	/// </summary>
	public static event onPlayerSpawned OnPlayerSpawned;
	public delegate void onPlayerDied();
	/// <summary>
	/// Raised by DelayedGameOver after its two-second wait, before the fade starts.
	/// </summary>
	public static event onPlayerDied OnPlayerDied;

	void Awake ()
	{

		Time.timeScale = TCS_Properties.Instance.timeScale;

		vehicleCamera =  FindObjectOfType<TCS_VehicleCamera>();

		Light[] lights = FindObjectsOfType<Light>();

		// The default of 1 keeps flares unless the pref was explicitly saved as 0.
		if(PlayerPrefs.GetInt("LensFlares" , 1) == 0)
		{
			foreach(Light thisLight in lights){
				thisLight.flare = null;
			}
			
			Camera[] cams = FindObjectsOfType< Camera >();
			foreach(Camera thisCam in cams)
			{
				if(thisCam.GetComponent< FlareLayer >())
				{
					thisCam.GetComponent< FlareLayer >().enabled = false;
				}
			}
		
		}
		
	}

	void Start () {
		
		// In the other modes, gameplay starts only when something external calls StartGame.
		if(_gameType == GameType.highwayMode) StartGame(); 
		
	}
	
	public void StartGame () {

		// GetInt returns 0 when the key is missing, so the first vehicle is used by default.
		SpawnPlayer(PlayerPrefs.GetInt ("SelectedVehicleIndex"));

		// The arena starts after the spawn, so SpawnPlayer has already given it playerVehicle.
		if(_gameType == GameType.arenaMode)
		FindObjectOfType<TCS_ArenaHandler>().StartGame();

	}
	
	void Update () {
		
		cooldownTimeForVideoAd += Time.deltaTime;
		
	}
	
	void SpawnPlayer (int carIndex) {
		
		// SPAWN THE CAR.
		var obj = Instantiate (TCS_PlayerVehicles.Instance.vehicles [carIndex].vehicle.gameObject, spawnPoint.position, spawnPoint.rotation);
		obj.SendMessage("EnableController", SendMessageOptions.DontRequireReceiver);

		if(_dayType == DayType.night)
			obj.SendMessage("EnableLights", SendMessageOptions.DontRequireReceiver);
				
		OnPlayerSpawned(obj.GetComponent<TCS_PlayerHandler>());
		playerHandler =  obj.GetComponent<TCS_PlayerHandler>();

		// Each mode bumps its own play counter, and TotalPlays below is bumped for every spawn.
		switch(_gameType)
		{
			case GameType.freeRoamMode :
			vehicleCamera.SetPlayerCar(obj.gameObject);
			int freeRoamPlays = PlayerPrefs.GetInt("FreeRoamPlays");
			freeRoamPlays++;
			PlayerPrefs.SetInt("FreeRoamPlays" , freeRoamPlays);
			gameStarted = true;
			break;

			case GameType.highwayMode :
		
			// The road, traffic and coin pools all track the player's transform.
			TCS_RoadPooling.Instance.reference = obj.transform;
			TCS_TrafficPooling.Instance.playerVehicle = obj.transform;
			TCS_CoinsPooling.Instance.playerVehicle = obj.transform;

			// A single forward push of 100 in Acceleration mode, which ignores the car's mass.
			obj.GetComponent< Rigidbody >().AddRelativeForce(Vector3.forward * 100f , ForceMode.Acceleration);
			obj.GetComponent< RCC_CarControllerV3 >().highspeedsteerAngle = 15f;
				
			vehicleCamera.SetPlayerCar(obj.gameObject);
			vehicleCamera.distance = .25f;
			vehicleCamera.height = 1f;
			vehicleCamera.reverseCam = false;
			
			int highwayPlays = PlayerPrefs.GetInt("TotalHighwayPlays");
			highwayPlays++;
			PlayerPrefs.SetInt("TotalHighwayPlays" , highwayPlays);
			gameStarted = true;
			break;
			
			case GameType.arenaMode:
			TCS_ArenaHandler thisArenaHandler = FindObjectOfType< TCS_ArenaHandler >();
			thisArenaHandler.playerVehicle = obj.gameObject;
			
			int arenaPlays = PlayerPrefs.GetInt("TotalArenaPlays");
			arenaPlays++;
			PlayerPrefs.SetInt("TotalArenaPlays" , arenaPlays);
			gameStarted = true;
			break;
		}
		
		int totalPlays = PlayerPrefs.GetInt("TotalPlays");
		totalPlays++;
		PlayerPrefs.SetInt("TotalPlays" , totalPlays);
		
	}

	public void GameOver(GameOverState state)
	{
		// Cleared at once, so the session stops counting as running during the two-second delay.
		gameStarted = false;
		// Started by name so that ContinueToGame can stop it with
		// StopCoroutine("DelayedGameOver").
		StartCoroutine("DelayedGameOver" , state);
	}
	IEnumerator DelayedGameOver (GameOverState state) {

		yield return new WaitForSeconds(2f);

		OnPlayerDied();

		ScreenFader Sf = FindObjectOfType<ScreenFader>();
		Sf.StartFadeIn();

		while(!Sf.FadingInDone){
			yield return null;
		}
	
		Sf.ShowAdvertisement();
		
		// Waits two frames after the ad call before starting the fade-out.
		yield return null;
		yield return null;

		Sf.StartFadeOut();

		
		int ratenow = PlayerPrefs.GetInt("ratenow");
		ratenow ++;
		PlayerPrefs.SetInt("ratenow" , ratenow);
		// Every third game over resets the counter and shows the rating prompt: the counter goes
		// 0→1, 1→2, then 2→3, which shows the prompt and stores 0.
		if(ratenow >= 3)
		{
			PlayerPrefs.SetInt("ratenow" , 0);
            WelbeVel.Rateme.RatemeHandler.Instance.ShowNow();
		}
		

		switch(state)
		{
			case GameOverState.OutOfBattery:
			TCS_GameOverPanel.Instance.Show("Out Of Battery" , playerHandler.totalCoins);
			playerHandler.gameObject.SendMessage("DisableEngine" , SendMessageOptions.DontRequireReceiver);
			break;
			case GameOverState.GameOver:
			TCS_GameOverPanel.Instance.Show("Game Over" , playerHandler.totalCoins);
			break;
			case GameOverState.Win:
			TCS_GameOverPanel.Instance.Show("You Win" , playerHandler.totalCoins);
			// Only raises the unlocked count. With CurrentLevel 2, a stored 2 becomes 3, while a
			// stored 5 fails the check and is kept.
			if(TCS_GameplayHandler.Instance.CurrentLevel + 1 >= PlayerPrefs.GetInt("Game_LevelsUnlocked"))
			{
				PlayerPrefs.SetInt("Game_LevelsUnlocked" , TCS_GameplayHandler.Instance.CurrentLevel + 1);
			}
			break;
		}
		
		// Freezing time also stops the ad cooldown and every scaled-time wait.
		Time.timeScale = 0f;
		AudioListener.pause = true;
		
	}

	public void ContinueToGame()
	{
		
		// Stops the game-over sequence if it is still running, but does not undo a fade, panel,
		// time freeze or audio pause it already applied.
		StopCoroutine("DelayedGameOver");
		
		// 100 is the full value of the 0–100 energy scale that the HUD divides by.
		FindObjectOfType<TCS_PlayerHandler>().totalEnergy = 100f;
		FindObjectOfType<TCS_PlayerHandler>().SendMessage("EnableController" , SendMessageOptions.DontRequireReceiver);
		playerHandler.gameObject.SendMessage("EnableEngine" , SendMessageOptions.DontRequireReceiver);
		
		// Resets the ad cooldown, so the elapsed time now counts from this continue.
		cooldownTimeForVideoAd = 0f;
		
		gameStarted = true;
		
	}
	
}
