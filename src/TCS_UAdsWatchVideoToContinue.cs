/*
 * Holds one content GameObject, which tests expect hidden after a continue.
 */
using UnityEngine;

public class TCS_UAdsWatchVideoToContinue : MonoBehaviour {

	public GameObject content;

}
