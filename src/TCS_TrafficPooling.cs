/*
 * Holds a player vehicle transform, which the highway test expects to be the player car.
 */
using UnityEngine;

public class TCS_TrafficPooling : MonoBehaviour {

	private static TCS_TrafficPooling _Instance;
	public static TCS_TrafficPooling Instance {get{ if(_Instance == null) _Instance = FindObjectOfType<TCS_TrafficPooling>(); return _Instance; }}

	public Transform playerVehicle;

}
