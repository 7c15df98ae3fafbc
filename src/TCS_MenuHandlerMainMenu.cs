/*
 * UnlockVehicleNow saves UnlockedVehicleN = 1, N being the saved SelectedVehicleIndex or 0 when
 * none is saved; index 1 gives UnlockedVehicle1.
 */
using UnityEngine;

public class TCS_MenuHandlerMainMenu : MonoBehaviour {

	private static TCS_MenuHandlerMainMenu _Instance;
	public static TCS_MenuHandlerMainMenu Instance {get{ if(_Instance == null) _Instance = FindObjectOfType<TCS_MenuHandlerMainMenu>(); return _Instance; }}

	public void UnlockVehicleNow () {

		PlayerPrefs.SetInt("UnlockedVehicle" + PlayerPrefs.GetInt("SelectedVehicleIndex"), 1);

	}

}
