/*
 * Drives the example program through its text commands and checks the printed screen, the captured
 * console and the saved preferences. Run captures the console, clears the log and preferences,
 * reopens the main menu and passes its commands to Then, which runs them in order and returns the
 * screen; later Then calls continue the same scene. Every test starts with Run because that state
 * is static.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests
{
	static readonly System.IO.StringWriter log = new System.IO.StringWriter();
	const string Start = "GameplayHandler StartGame";

	// Opens the main menu with no saved preferences and runs the commands.
	static string Run(params string[] commands)
	{
		Console.SetOut(log);
		log.GetStringBuilder().Clear();
		PlayerPrefs.saved.Clear();
		Program.Open();
		return Then(commands);
	}

	static void Shows(string screen, params string[] parts)
	{
		foreach (var part in parts) Assert.Contains(part, screen);
	}

	static string Then(params string[] commands)
	{
		foreach (var command in commands) Program.Do(command);
		return Program.Show();
	}

	[Fact]
	public void FreeRoamSpawnsTheSelectedVehicle()
	{
		Assert.DoesNotContain("(Clone)", Run("load 2", "wait .1"));
		// Energy 100 less 1 per second over five 0.02 s frames is 99.9; the camera sits at (0, 0,
		// 5) plus (0, 2, -6), that is (0, 2, -1).
		Shows(Then(Start, "wait .1"), "Car(Clone): active at (0, 0, 5) 0 km/h energy 99.9 controller True", "reverse True at (0, 2, -1)", "FreeRoamPlays=1, TotalPlays=1");
	}

	[Theory]
	[InlineData(0, false)]
	[InlineData(1, true)]
	public void LensFlares(int preference, bool kept)
	{
		Shows(Run("pref LensFlares " + preference, "load 2"), "Sun: active flare " + kept, "flare layer " + kept);
	}

	[Fact]
	public void HighwayStartsByItself()
	{
		// There is no StartGame here, yet energy falls to 99.9, so highway play starts by itself;
		// all three pooling handlers must hold the car.
		var screen = Run("load 3", "wait .1");
		var car = Object.FindObjectOfType<TCS_PlayerHandler>().transform;
		Assert.Same(car, TCS_RoadPooling.Instance.reference);
		Assert.Same(car, TCS_TrafficPooling.Instance.playerVehicle);
		Assert.Same(car, TCS_CoinsPooling.Instance.playerVehicle);
		Shows(screen, "distance 0.25 height 1 reverse False", "7 km/h energy 99.9 controller True engine True lights False steer 15", "TotalHighwayPlays=1, TotalPlays=1");
	}

	[Fact]
	public void HudFollowsTheVehicleUntilTimeStops()
	{
		// At the 100 km/h limit, 75 frames give 1.5 s of over-speed time: one coin, with 0.5 s
		// left over.
		var screen = Run("load 5", Start, "drive 100", "wait 1.5");
		Assert.Equal(Object.FindObjectOfType<TCS_PlayerHandler>().totalEnergy / 100f, TCS_MenuHandlerGameplay.Instance.totalEnergyBar.value, 2);
		Shows(screen, "lights True", "NosBar: active 1\n  CoinsLabel: active \"1\"", "BarEnabled True\n  OverSpeedCoins: active \"1\"");
		Assert.Contains("BarEnabled False", Then("drive 99", "wait .1"));
		// The options menu sets time scale 0, so deltaTime is zero and over-speed time stops
		// growing.
		Assert.Contains("BarEnabled False", Then("GameplayMenu OptionsMenu", "drive 100", "wait 1"));
	}

	[Fact]
	public void ChopperShowsTiltInfo()
	{
		Shows(Run("pref SelectedVehicleIndex 1", "load 2", Start, "wait .1"), "NosBar: active 0\n", "TiltInfo: active", "platform02: inactive");
	}

	[Fact]
	public void EmptyBatteryEndsTheGame()
	{
		// At 1 energy per second the battery empties after 100 s; 103 s leaves room for the
		// game-over steps.
		Shows(Run("load 2", Start, "wait 103"), "\"Out Of Battery\"", "energy 0 controller True engine False");
	}

	[Fact]
	public void ArenaIsWonWhenEveryAiCarIsGone()
	{
		// One of two AI cars inactive gives 1/2; the win waits for the second.
		Shows(Run("load 4", Start, "AiCar1 SetActive 0", "wait .1"), "EnemiesLabel: active \"1/2\"", "TotalArenaPlays=1");
		Assert.Contains("\"You Win\"", Then("AiCar2 SetActive 0", "wait 3"));
	}

	// The third game over asks for a rating.
	[Theory]
	[InlineData("OutOfBattery", "Out Of Battery", 0, 0, 0, "inactive")]
	[InlineData("GameOver", "Game Over", 0, 0, 2, "active")]
	[InlineData("Win", "You Win", 0, 1, 0, "inactive")]
	[InlineData("Win", "You Win", 5, 5, 0, "inactive")]
	public void GameOverShowsTheAdThenThePanel(string state, string title, int unlocked, int unlockedAfter, int rated, string rating)
	{
		// At 1.9 s the HUD canvas is still up; by 3.9 s the ad has run and the panel shows the one
		// over-speed coin.
		Assert.Contains("GameplayCanvas: active", Run($"pref Game_LevelsUnlocked {unlocked}", $"pref ratenow {rated}", "load 2", Start, "drive 100", "wait 1.5", "GameplayHandler GameOver " + state, "wait 1.9"));
		var screen = Then("wait 2");
		Assert.Contains("Ad shown: between games", log.ToString());
		Shows(screen, "GameplayCanvas: inactive", $"GameOverCanvas: active\n  GameOverTitle: active \"{title}\"\n  GameOverCoins: active \"1\"", "FadeOverlay: inactive\n  Rateme: active\n  RatemePanel: " + rating);
		Assert.Equal(state == "OutOfBattery", screen.Contains("engine False"));
		// A win raises Game_LevelsUnlocked from 0 to 1 but leaves 5, and ratenow steps to (rated +
		// 1) mod 3, with the rating panel shown when it was 2.
		Shows(screen, "time scale 0, volume 1, pause True", $"Game_LevelsUnlocked={unlockedAfter}, ratenow={(rated + 1) % 3}");
	}

	[Fact]
	public void ContinueCancelsTheGameOver()
	{
		// 100.1 s empties the battery; energy 97 after the next 3 s is 100 less 3 s of drain, and
		// time runs again.
		Shows(Run("load 2", Start, "wait 100.1", "GameplayHandler ContinueToGame", "wait 3"), "GameOverCanvas: inactive", "energy 97 controller True engine True", "time scale 1, volume 1, pause False");
	}

	[Fact]
	public void OptionsMenuPausesAndResumes()
	{
		Assert.Contains("OptionsMenu: active", Run("load 2", "wait .1", "GameplayMenu OptionsMenu"));
		Assert.Contains("time scale 0, volume 1, pause True", Program.Show());
		Assert.Contains("OptionsMenu: inactive", Then("GameplayMenu OptionsMenu"));
		Assert.Contains("time scale 1, volume 1, pause False", Program.Show());
		Assert.Contains("OptionsMenu: inactive", Then("GameplayMenu OptionsMenu", "GameplayMenu EnableMenu none"));
		Assert.Contains("time scale 0", Program.Show());
	}

	[Theory]
	[InlineData("pref PlayerVolume 1", "SoundsOff", 0)]
	[InlineData("pref PlayerVolume 0", "SoundsOn", 1)]
	[InlineData("wait 0", "SoundsOn", 1)]
	public void SoundPreference(string preference, string sprite, int volume)
	{
		// A saved PlayerVolume 1 shows SoundsOff at volume 0, and no saved value acts like 0;
		// EnableSound flips the volume and saves the old one.
		Shows(Run(preference, "load 2", "wait .1"), $"SoundButton: active {sprite}", $"volume {volume}");
		Shows(Then("GameplayMenu EnableSound"), $"volume {1 - volume}", $"PlayerVolume={volume}");
	}

	[Fact]
	public void ResetCarStopsItAtTheSpawnPoint()
	{
		Run("load 2", Start, "drive 50", "wait 1");
		// drive sets only linear velocity, so spin is added by hand to check that ResetCar clears
		// it too.
		Object.FindObjectOfType<Rigidbody>().angularVelocity = new Vector3(1f, 0f, 0f);
		Assert.Contains("Car(Clone): active at (0, 0, 5) 0 km/h", Then("GameplayMenu ResetCar", "wait .02"));
		Assert.Equal(0f, Object.FindObjectOfType<Rigidbody>().angularVelocity.magnitude);
	}

	[Fact]
	public void RestartAndMainMenu()
	{
		Run("load 2", Start, "GameplayHandler GameOver GameOver", "wait 4", "GameplayMenu RestartScene");
		// After reloading, each static event holds one handler, so the old scene's subscriptions
		// are gone.
		foreach (var name in new[] { "OnPlayerSpawned", "OnPlayerDied" })
			Assert.Single(((Delegate)typeof(TCS_GameplayHandler).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).GetInvocationList());
		var screen = Then("wait .1");
		Assert.DoesNotContain("(Clone)", screen);
		Assert.Contains("time scale 1, volume 1, pause False", screen);
		Assert.Contains("scene MainMenu", Then("GameplayMenu OptionsMenu", "GameplayMenu MainMenu"));
		Assert.Contains("pause False", Program.Show());
	}

	[Fact]
	public void MenuCarShowsOutsideTheMainMenu()
	{
		Assert.Contains("MenuCar: inactive", Run("wait .1"));
		Assert.Contains("MenuCar: active", Then("load 2", "MenuCar SetActive 0", "wait .1"));
	}

	[Fact]
	public void RewardedVideo()
	{
		Assert.EndsWith("prefs \n", Run("wait .1", "VideoAds ShowAdvertisement"));
		Assert.Contains("UnlockedVehicle1=1", Then("pref SelectedVehicleIndex 1", "pref RewardVideoReward 1", "VideoAds ShowAdvertisement"));
		// Reward 2 adds 100 coins per ad, so two ads give 200, and an ad closed early adds none.
		Assert.Contains("PlayerCoins=200", Then("pref RewardVideoReward 2", "VideoAds ShowAdvertisement", "VideoAds ShowAdvertisement"));
		Assert.Contains("Analytics: Ads, Reward video, Free coins, 1", log.ToString());
		Heyzap.HZIncentivizedAd.closedEarly = true;
		Assert.Contains("PlayerCoins=200", Then("VideoAds ShowAdvertisement"));
		Heyzap.HZIncentivizedAd.closedEarly = false;
		// Reward 3 during a game over closes the panel and hides the continue offer.
		Shows(Then("load 2", Start, "GameplayHandler GameOver GameOver", "wait 1", "pref RewardVideoReward 3", "VideoAds ShowAdvertisement", "wait 3"), "GameOverCanvas: inactive", "ContinueOffer: inactive");
		Assert.Contains("Analytics: Ads, Reward video, Continue game, 1", log.ToString());
	}

	[Theory]
	[InlineData(ShowResult.Finished, "done done")]
	[InlineData(ShowResult.Failed, " failed")]
	[InlineData(ShowResult.Skipped, "")]
	public void UnityAdsVideoCallsBack(ShowResult result, string calls)
	{
		Run("wait .1");
		var said = "";
		// Finished calls each success callback, Failed only the failure callback given, and
		// Skipped neither; the static result is reset afterwards for later tests.
		Advertisement.result = result;
		VideoAdHandler.instance.ShowAdvertisement(() => said += "done");
		VideoAdHandler.instance.ShowAdvertisement(() => said += " done", () => said += " failed");
		Advertisement.result = ShowResult.Finished;
		Assert.Equal(calls, said);
	}
}
