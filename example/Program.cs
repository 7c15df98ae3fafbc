// The start, in the host's part: builds the scenes from the real classes, opens the main menu and reads commands.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using static TCS_GameplayHandler;

/// <summary>
/// Open registers each scene's builder and loads the menu. Do turns each input line into a scene
/// load, simulated frames, a preference or a reflected method call, and Show prints every object of
/// the active scene with the state of its known components.
/// </summary>
public static class Program
{
	/// <summary>
	/// Prints the screen before the first read and after every command, until ReadLine gives null
	/// at the end of input.
	/// </summary>
	static void Main()
	{
		Open();
		Console.Write(Show());
		for (string line; (line = Console.ReadLine()) != null; Console.Write(Show()))
			Do(line);
	}

	/// <summary>
	/// Index 1, the main menu, is loaded first; load 2 to load 5 reach the gameplay scenes.
	/// </summary>
	public static void Open()
	{
		SceneManager.scenes[1] = ("MainMenu", MainMenu);
		SceneManager.scenes[2] = ("FreeRoam", () => Gameplay(GameType.freeRoamMode, DayType.day));
		SceneManager.scenes[3] = ("Highway", () => Gameplay(GameType.highwayMode, DayType.day));
		SceneManager.scenes[4] = ("Arena", () => Gameplay(GameType.arenaMode, DayType.day));
		SceneManager.scenes[5] = ("FreeRoamNight", () => Gameplay(GameType.freeRoamMode, DayType.night));
		SceneManager.LoadScene(1);
	}

	/// <summary>
	/// Every object gets a fresh GameObject with one component T, and its name is what Named, Tap
	/// and Show go by.
	/// </summary>
	static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

	static GameObject Hidden(GameObject o) { o.SetActive(false); return o; }

	static void MainMenu()
	{
		Add<TCS_MenuHandlerMainMenu>("MainMenu");
		Add<VideoAdHandler>("VideoAds");
		Add<TCS_Properties>("Properties");
		MenuCar();
	}

	static void MenuCar() => Add<dissapper>("Disappear").car = new GameObject("MenuCar");

	static void Gameplay(GameType type, DayType day)
	{
		var game = Add<TCS_GameplayHandler>("GameplayHandler");
		game._gameType = type;
		game._dayType = day;
		game.spawnPoint = new GameObject("SpawnPoint").transform;
		game.spawnPoint.position = new Vector3(0f, 0f, 5f);
		Add<TCS_Properties>("Properties");
		// Order matters: entry 0 is the car and entry 1 the chopper, which the tests pick with the
		// SelectedVehicleIndex preference.
		Add<TCS_PlayerVehicles>("PlayerVehicles").vehicles = new[] { Vehicle<RCC_CarControllerV3>("Car"), Vehicle<ChopperController>("Chopper") };
		var camera = Add<Camera>("Camera").gameObject;
		camera.AddComponent<FlareLayer>();
		camera.AddComponent<TCS_VehicleCamera>();
		Add<Light>("Sun").flare = new Flare();
		var menu = Add<TCS_MenuHandlerGameplay>("GameplayMenu");
		menu.gameplayCanvas = new GameObject("GameplayCanvas");
		(menu.totalEnergyBar, menu.nosBar) = (Add<Slider>("EnergyBar"), Add<Slider>("NosBar"));
		(menu.totalPointsLabel, menu.enemiesLeftLabel) = (Add<Text>("CoinsLabel"), Add<Text>("EnemiesLabel"));
		(menu.overSpeedBarAnimator, menu.overSpeedBarText) = (Add<Animator>("OverSpeedBar"), Add<Text>("OverSpeedCoins"));
		menu.soundSprite = Add<Image>("SoundButton");
		(menu.soundsONSprite, menu.soundsOFFSprite) = (new Sprite { name = "SoundsOn" }, new Sprite { name = "SoundsOff" });
		(menu.optionsMenu, menu.tiltInfo) = (Hidden(new GameObject("OptionsMenu")), Hidden(new GameObject("TiltInfo")));
		var panel = Add<TCS_GameOverPanel>("GameOverCanvas");
		(panel.titleText, panel.coinsText) = (Add<Text>("GameOverTitle"), Add<Text>("GameOverCoins"));
		menu.gameoverCanvas = Hidden(panel.gameObject);
		Add<ScreenFader>("ScreenFader").overlay = Hidden(new GameObject("FadeOverlay"));
		Add<WelbeVel.Rateme.RatemeHandler>("Rateme").ratemePanel = Hidden(new GameObject("RatemePanel"));
		Add<VideoAdHandler>("VideoAds");
		Add<TCS_UAdsWatchVideoToContinue>("WatchVideoToContinue").content = new GameObject("ContinueOffer");
		new GameObject("platform02");
		MenuCar();
		if (type == GameType.highwayMode)
		{
			Add<TCS_RoadPooling>("RoadPooling");
			Add<TCS_TrafficPooling>("TrafficPooling");
			Add<TCS_CoinsPooling>("CoinsPooling");
		}
		if (type == GameType.arenaMode)
			Add<TCS_ArenaHandler>("ArenaHandler").Levels = new[] { new TCS_ArenaHandler.Level { AiCars = new[] { Hidden(new GameObject("AiCar1")), Hidden(new GameObject("AiCar2")) } } };
	}

	/// <summary>
	/// A hidden template with TCS_PlayerHandler, the Rigidbody whose velocity that handler turns
	/// into km/h, and the controller T; the tests see only its copy, Car(Clone).
	/// </summary>
	static TCS_PlayerVehicles.PlayerVehicle Vehicle<T>(string name) where T : Component, new()
	{
		var vehicle = Add<TCS_PlayerHandler>(name).gameObject;
		vehicle.AddComponent<Rigidbody>();
		vehicle.AddComponent<T>();
		return new TCS_PlayerVehicles.PlayerVehicle { vehicle = Hidden(vehicle) };
	}

	/// <summary>
	/// The commands are load N, wait S, pref KEY INT, drive KMH, or OBJECT METHOD ARGS; a blank
	/// line is skipped, and a missing word or a word that does not parse throws.
	/// </summary>
	public static void Do(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		switch (words[0])
		{
			case "load": SceneManager.LoadScene(int.Parse(words[1])); break;
			// Runs S times 50 frames of 0.02 s, rounded: wait 1.5 runs 75 frames, wait .1 runs 5
			// and wait 0 runs none.
			case "wait": for (int i = (int)Math.Round(double.Parse(words[1]) * 50); i > 0; i--) SceneManager.Frame(.02f); break;
			case "pref": PlayerPrefs.SetInt(words[1], int.Parse(words[2])); break;
			case "drive":
				var player = Object.FindObjectOfType<TCS_PlayerHandler>();
				// Converts km/h to m/s along the first active player's forward: drive 100 sets
				// 27.78 m/s, which TCS_PlayerHandler reads back as 100 km/h.
				player.GetComponent<Rigidbody>().velocity = player.transform.forward * (float.Parse(words[1]) / 3.6f);
				break;
			default: Tap(words); break;
		}
	}

	static void Tap(string[] words)
	{
		var target = Named(words[0]);
		// The GameObject comes first, so its own methods are reached, as in AiCar1 SetActive 0;
		// the first method matching name and argument count runs, and with no match nothing
		// happens.
		foreach (var o in target.GetComponents<object>().Prepend(target))
			foreach (var method in o.GetType().GetMethods())
				if (method.Name == words[1] && method.GetParameters().Length == words.Length - 2)
				{
					// All words are converted to the first parameter's type.
					method.Invoke(o, words.Skip(2).Select(word => Argument(word, method.GetParameters()[0].ParameterType)).ToArray());
					return;
				}
	}

	/// <summary>
	/// Finds an inactive object too, unlike GameObject.Find; null when no object has the name.
	/// </summary>
	static GameObject Named(string name) => SceneManager.objects.FirstOrDefault(o => o.name == name);

	/// <summary>
	/// Enums by member name, GameObjects by name, anything else through a double, so 0 gives false
	/// and 1 true for a bool.
	/// </summary>
	static object Argument(string word, Type type) =>
		type.IsEnum ? Enum.Parse(type, word) : type == typeof(GameObject) ? Named(word) : Convert.ChangeType(double.Parse(word), type);

	public static string Show()
	{
		var screen = new StringBuilder($"scene {SceneManager.GetActiveScene().name}\n");
		foreach (var o in SceneManager.objects)
		{
			screen.Append($"  {o.name}: {(o.activeSelf ? "active" : "inactive")}");
			foreach (var c in o.GetComponents<Component>())
				screen.Append(c switch
				{
					Text t => $" \"{t.text}\"",
					Slider s => $" {s.value:0.###}",
					Image i => " " + i.sprite?.name,
					Animator a => string.Concat(a.bools.Select(b => $" {b.Key} {b.Value}")),
					TCS_PlayerHandler p => $" at {p.transform.position} {p.speed:0} km/h energy {p.totalEnergy:0.#}",
					RCC_CarControllerV3 r => $" controller {r.canControl} engine {r.engineRunning} lights {r.lightsOn} steer {r.highspeedsteerAngle}",
					TCS_VehicleCamera v => $" distance {v.distance} height {v.height} reverse {v.reverseCam} at {v.transform.position}",
					Light l => $" flare {l.flare != null}",
					FlareLayer f => $" flare layer {f.enabled}",
					_ => ""
				});
			screen.AppendLine();
		}
		screen.AppendLine($"time scale {Time.timeScale}, volume {AudioListener.volume}, pause {AudioListener.pause}");
		// With no preferences saved the last line is just prefs followed by a space.
		return screen.AppendLine("prefs " + string.Join(", ", PlayerPrefs.saved.Select(p => $"{p.Key}={p.Value}"))).ToString();
	}
}
