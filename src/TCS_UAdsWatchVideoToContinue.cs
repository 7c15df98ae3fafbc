using UnityEngine;

public class TCS_UAdsWatchVideoToContinue : MonoBehaviour {

	// The offer to watch a video and continue.
	public GameObject content;

}
