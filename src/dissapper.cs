using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class dissapper : MonoBehaviour
{
	/// <summary>
	/// Must be assigned, or Update throws.
	/// </summary>
	public GameObject car;


	// Update is called once per frame
	void Update () {
        // Exact, case-sensitive scene name match, rechecked every frame.
        if (SceneManager.GetActiveScene().name == "MainMenu"){
			car.SetActive (false);
		} else {
			car.SetActive (true);
		}
	}
}
