/*
 * Holds a player vehicle transform set from outside; Instance finds the first active one and
 * caches it.
 */
using UnityEngine;

public class TCS_CoinsPooling : MonoBehaviour {

	private static TCS_CoinsPooling _Instance;
	public static TCS_CoinsPooling Instance {get{ if(_Instance == null) _Instance = FindObjectOfType<TCS_CoinsPooling>(); return _Instance; }}

	public Transform playerVehicle;

}
