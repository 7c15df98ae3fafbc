// Stand-ins for the outside vehicle controllers: RCC_CarControllerV3 keeps the state that the
// game's messages leave; ChopperController, the flying vehicle's, is only looked up.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
	public float highspeedsteerAngle = 35f, NoS = 100f;
	public bool canControl, engineRunning = true, lightsOn;
	void EnableController() => canControl = true;
	void EnableLights() => lightsOn = true;
	void EnableEngine() => engineRunning = true;
	void DisableEngine() => engineRunning = false;
}

public class ChopperController : MonoBehaviour { }
