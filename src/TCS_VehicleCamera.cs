using UnityEngine;

public class TCS_VehicleCamera : MonoBehaviour {

	public Transform playerCar;
	public float distance = 6f;
	public float height = 2f;
	public bool reverseCam = true;

	public void SetPlayerCar (GameObject player) {
		playerCar = player.transform;
	}

	void LateUpdate () {

		if(!playerCar)
			return;

		// Behind the car at distance and above it at height, facing its way.
		transform.position = playerCar.position + playerCar.rotation * new Vector3(0f, height, -distance);
		transform.rotation = playerCar.rotation;

	}

}
