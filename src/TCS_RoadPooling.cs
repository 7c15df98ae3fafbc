/*
 * Holds a reference transform, which the highway test expects to be the player car.
 */
using UnityEngine;

public class TCS_RoadPooling : MonoBehaviour {

	private static TCS_RoadPooling _Instance;
	public static TCS_RoadPooling Instance {get{ if(_Instance == null) _Instance = FindObjectOfType<TCS_RoadPooling>(); return _Instance; }}

	public Transform reference;

}
