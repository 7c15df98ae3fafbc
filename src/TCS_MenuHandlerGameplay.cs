/*
 * Keeps the in-game HUD and the pause and sound options in sync with gameplay. While enabled, it
 * subscribes to the spawn and death events, caches the spawned player and its car controller, and
 * on death swaps the gameplay canvas for the game-over canvas. Once a player is known, a coroutine
 * refreshes energy, NoS, coins, the arena enemy count and the over-speed bar every 0.04 seconds.
 * Buttons call its methods to toggle the options menu with pause, toggle sound in "PlayerVolume",
 * reset the car, restart the scene or load scene 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TCS_MenuHandlerGameplay : MonoBehaviour {

	private static TCS_MenuHandlerGameplay _Instance;
	public static TCS_MenuHandlerGameplay Instance {get{ if(_Instance == null) _Instance = FindObjectOfType<TCS_MenuHandlerGameplay>(); return _Instance; }}

	internal TCS_PlayerHandler playerHandler;
	/// <summary>
	/// Stays null for vehicles without an RCC_CarControllerV3, and the NoS bar then shows 0.
	/// </summary>
	private RCC_CarControllerV3 playerCar;
	
	public Slider totalEnergyBar;
	public Text totalPointsLabel;
	public Slider nosBar;
	public Text enemiesLeftLabel;
	public Animator overSpeedBarAnimator;
	public Text overSpeedBarText;
	public GameObject gameplayCanvas;
	public GameObject gameoverCanvas;
	public GameObject optionsMenu;

	public Image soundSprite;
	public Sprite soundsONSprite, soundsOFFSprite;
	public bool optionsMenuOn , soundsOn;
	public GameObject tiltInfo;

	void Start ()
	{
		
		// A missing key or a value of 0 means sound is on, and any other value means off.
		// EnableSound switches the value between 0 and 1.
		if(!PlayerPrefs.HasKey("PlayerVolume"))
		{
			AudioListener.volume = 1f;
			soundSprite.sprite = soundsONSprite;
			soundsOn = true;
		}
		else
		{
			if(PlayerPrefs.GetInt("PlayerVolume") == 0)
			{
				AudioListener.volume = 1f;
				soundSprite.sprite = soundsONSprite;
				soundsOn = true;
				
			}
			else
			{
				AudioListener.volume = 0f;
				soundSprite.sprite = soundsOFFSprite;
				soundsOn = false;
			}
		}
		
		// AudioListener.pause is global, so this clears a pause left by an earlier game over or
		// options menu.
		AudioListener.pause = false;
		StartCoroutine("LateDisplay");
		
	}

	void OnEnable ()
	{
		
		// Subscribing here and unsubscribing in OnDisable keeps the static events from calling
		// this object while it is disabled.
		TCS_GameplayHandler.OnPlayerSpawned += new TCS_GameplayHandler.onPlayerSpawned(GameplayHandler_OnPlayerSpawned);
		TCS_GameplayHandler.OnPlayerDied += new TCS_GameplayHandler.onPlayerDied(GameplayHandler_OnPlayerDied);
		
		// Stops any running refresh loop before starting a new one.
		StopAllCoroutines();
		StartCoroutine("LateDisplay");
		
	}

	void GameplayHandler_OnPlayerSpawned(TCS_PlayerHandler player)
	{
		
		playerHandler = player;
		
		// MANAGE UI FOR FLYING VEHICLES.
		if(playerHandler.GetComponent< RCC_CarControllerV3 >())
			playerCar = playerHandler.GetComponent< RCC_CarControllerV3 >();
		
		// For chopper vehicles, this shows the tilt hint and hides the object named platform02 if
		// it exists.
		if(playerHandler.GetComponent< ChopperController >())
		{
			if(tiltInfo != null)
				tiltInfo.SetActive(true);
			if(GameObject.Find("platform02") != null)
				GameObject.Find("platform02").SetActive(false);
		}
		
	}

	void GameplayHandler_OnPlayerDied()
	{
		gameplayCanvas.SetActive(false);
		gameoverCanvas.SetActive(true);
	}

	IEnumerator LateDisplay()
	{
		
		while(true)
		{
			
			// WaitForSeconds uses scaled time, so the HUD stops refreshing while timeScale is 0
			// (paused or game over).
			yield return new WaitForSeconds(.04f);
			
			if(playerHandler)
			{
				
				// Energy and NoS run from 0 to 100 and map to the 0–1 slider range, so 75 becomes
				// 0.75.
				totalEnergyBar.value = playerHandler.totalEnergy / 100f;

				if(playerCar)
				{
					nosBar.value = playerCar.NoS / 100f;
				}
				else
				{
					nosBar.value = 0f;
				}

				totalPointsLabel.text = playerHandler.totalCoins.ToString();

				if(TCS_ArenaHandler.Instance)
				{
					// Shows destroyed AI cars out of the current level's total, for example "2/5".
					enemiesLeftLabel.text = TCS_ArenaHandler.Instance.diedAICars.ToString() + "/" + TCS_ArenaHandler.Instance.Levels[TCS_GameplayHandler.Instance.CurrentLevel].AiCars.Length.ToString();
				}
				// The bar and its coin count appear only at or above the configured speed
				// threshold.
				if(playerHandler.speed >= TCS_Properties.Instance.minimumSpeedForOverSpeed){
					overSpeedBarAnimator.SetBool("BarEnabled" , true);
					overSpeedBarText.text = playerHandler.overSpeedCoins.ToString();
				}
				else
				{
					overSpeedBarAnimator.SetBool("BarEnabled" , false);
				}

			}
			
		}
	}

	public void EnableMenu (GameObject activeMenu)
	{

		// Passing null just hides the options menu.
		if(activeMenu == null){
			optionsMenu.SetActive(false);
			return;
		}
		
		optionsMenu.SetActive(false);
		activeMenu.SetActive(true);

	}

	public void OptionsMenu () {
		
		if(!optionsMenuOn){
			EnableMenu(optionsMenu);
			// Opening the menu freezes time and audio, and closing it restores the configured time
			// scale.
			Time.timeScale = 0f;
			optionsMenuOn = true;
			AudioListener.pause = true;
		}
		else{
			EnableMenu(null);
			Time.timeScale = TCS_Properties.Instance.timeScale;
			optionsMenu.SetActive(false);
			optionsMenuOn = false;
			AudioListener.pause = false;
		}
		
	}
	public void EnableSound () {
		
		// A stored 0 (sound on) becomes 1 and mutes the audio, and any other value becomes 0 and
		// unmutes it.
		if(PlayerPrefs.GetInt("PlayerVolume") == 0)
		{
			PlayerPrefs.SetInt("PlayerVolume" , 1);
			AudioListener.volume = 0f;
			soundSprite.sprite = soundsOFFSprite;
			soundsOn = false;
		}
		else
		{
			PlayerPrefs.SetInt("PlayerVolume" , 0);
			AudioListener.volume = 1f;
			soundSprite.sprite = soundsONSprite;
			soundsOn = true;
		}
		
	}
	public void ResetCar()
	{
		
		// Moves the car back to the spawn point and clears both velocities, so it does not keep
		// moving from where it was.
		FindObjectOfType<TCS_PlayerHandler>().transform.position = TCS_GameplayHandler.Instance.spawnPoint.transform.position;
		FindObjectOfType<TCS_PlayerHandler>().transform.rotation = TCS_GameplayHandler.Instance.spawnPoint.transform.rotation;
		FindObjectOfType<TCS_PlayerHandler>().GetComponent< Rigidbody >().velocity = Vector3.zero;
		FindObjectOfType<TCS_PlayerHandler>().GetComponent< Rigidbody >().angularVelocity = Vector3.zero;
		
	}
	public void RestartScene()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
	}
	public void MainMenu () {
		// Clears the global audio pause before loading build index 1.
		AudioListener.pause = false;
		UnityEngine.SceneManagement.SceneManager.LoadScene(1);
	}
	
	void OnDisable ()
	{
		
		TCS_GameplayHandler.OnPlayerSpawned -= new TCS_GameplayHandler.onPlayerSpawned(GameplayHandler_OnPlayerSpawned);
		TCS_GameplayHandler.OnPlayerDied -= new TCS_GameplayHandler.onPlayerDied(GameplayHandler_OnPlayerDied);
		
	}
	
}
