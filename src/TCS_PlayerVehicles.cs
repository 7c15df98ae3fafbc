/*
 * Holds entries that each wrap one vehicle GameObject; Instance finds the first active holder and
 * caches it.
 */
using UnityEngine;

public class TCS_PlayerVehicles : MonoBehaviour {

	private static TCS_PlayerVehicles _Instance;
	public static TCS_PlayerVehicles Instance {get{ if(_Instance == null) _Instance = FindObjectOfType<TCS_PlayerVehicles>(); return _Instance; }}

	[System.Serializable]
	public class PlayerVehicle { public GameObject vehicle; }
	public PlayerVehicle[] vehicles;

}
