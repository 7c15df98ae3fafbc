/*
 * Holds tuning values; minimumSpeedForOverSpeed is in km/h, compared with the player's speed in
 * TCS_PlayerHandler.
 */
using UnityEngine;

public class TCS_Properties : MonoBehaviour {

	private static TCS_Properties _Instance;
	public static TCS_Properties Instance {get{ if(_Instance == null) _Instance = FindObjectOfType<TCS_Properties>(); return _Instance; }}

	public float timeScale = 1f;
	public float minimumSpeedForOverSpeed = 100f;
	public int freeCoinsAmount = 100;

}
