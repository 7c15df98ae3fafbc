/*
 * Ends an arena round: StartGame activates the AI cars of the gameplay handler's current level,
 * then each Update counts those destroyed or inactive and, once all are gone, declares a win and
 * stops checking. Instance is found once and cached.
 */
using UnityEngine;

public class TCS_ArenaHandler : MonoBehaviour {

	private static TCS_ArenaHandler _Instance;
	public static TCS_ArenaHandler Instance {get{ if(_Instance == null) _Instance = FindObjectOfType<TCS_ArenaHandler>(); return _Instance; }}

	[System.Serializable]
	public class Level { public GameObject[] AiCars; }
	public Level[] Levels;

	internal GameObject playerVehicle;
	internal int diedAICars = 0;
	private bool started = false;

	public void StartGame () {

		foreach(GameObject aiCar in Levels[TCS_GameplayHandler.Instance.CurrentLevel].AiCars)
			aiCar.SetActive(true);
		started = true;

	}

	void Update () {

		if(!started)
			return;

		// An AI car is gone when it is destroyed or deactivated.
		GameObject[] aiCars = Levels[TCS_GameplayHandler.Instance.CurrentLevel].AiCars;
		diedAICars = 0;
		foreach(GameObject aiCar in aiCars)
			if(!aiCar || !aiCar.activeSelf)
				diedAICars++;

		// With an empty AiCars array the count 0 equals the length 0, so the win comes on the
		// first frame after StartGame.
		if(diedAICars == aiCars.Length){
			started = false;
			TCS_GameplayHandler.Instance.GameOver(TCS_GameplayHandler.GameOverState.Win);
		}

	}

}
