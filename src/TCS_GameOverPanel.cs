/*
 * Show writes a title and a coin count into its two texts; Instance finds the first active panel
 * and caches it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TCS_GameOverPanel : MonoBehaviour {

	private static TCS_GameOverPanel _Instance;
	public static TCS_GameOverPanel Instance {get{ if(_Instance == null) _Instance = FindObjectOfType<TCS_GameOverPanel>(); return _Instance; }}

	public Text titleText;
	public Text coinsText;

	public void Show (string title, int coins) {

		titleText.text = title;
		coinsText.text = coins.ToString();

	}

}
