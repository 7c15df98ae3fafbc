using UnityEngine;
using Xunit;

public class GameTests
{
	// Opens the main menu with no saved preferences and runs the commands.
	static string Run(params string[] commands)
	{
		PlayerPrefs.saved.Clear();
		Program.Open();
		foreach (var command in commands) Program.Do(command);
		return Program.Show();
	}

	[Fact]
	public void FreeRoamSpawnsTheSelectedVehicle()
	{
		var screen = Run("pref SelectedVehicleIndex 1", "load 2", "GameplayHandler StartGame");
		Assert.Contains("Chopper(Clone): active at (0, 0, 5)", screen);
		Assert.Contains("FreeRoamPlays=1, SelectedVehicleIndex=1, TotalPlays=1", screen);
	}
}
