using UnityEngine;

public class TCS_PlayerHandler : MonoBehaviour {

	private Rigidbody rigid;

	// Km/h, from the rigidbody.
	public float speed;
	public float totalEnergy = 100f;
	// Energy drained in each second of play.
	public float energyConsumption = 1f;
	public int overSpeedCoins, totalCoins;
	private float overSpeedTime;

	void Awake () {
		rigid = GetComponent<Rigidbody>();
	}

	void Update () {

		speed = rigid.velocity.magnitude * 3.6f;
		if(!TCS_GameplayHandler.Instance.gameStarted)
			return;

		// One coin for each second at or above the over-speed limit.
		if(speed >= TCS_Properties.Instance.minimumSpeedForOverSpeed)
			overSpeedTime += Time.deltaTime;
		while(overSpeedTime >= 1f){
			overSpeedTime--;
			overSpeedCoins++;
			totalCoins++;
		}

		totalEnergy -= energyConsumption * Time.deltaTime;
		if(totalEnergy <= 0f){
			totalEnergy = 0f;
			TCS_GameplayHandler.Instance.GameOver(TCS_GameplayHandler.GameOverState.OutOfBattery);
		}

	}

}
