using UnityEngine;
using UnityEngine.Advertisements;

public class ScreenFader : MonoBehaviour {

	// Shown while the screen is not clear.
	public GameObject overlay;
	public float fadeSpeed = 2f;
	internal bool FadingInDone = false;
	private bool fadingIn = false;
	private float alpha = 0f;

	public void StartFadeIn () {
		fadingIn = true;
	}

	public void StartFadeOut () {
		fadingIn = false;
	}

	void Update () {

		// Unscaled, so that a fade ends while the game over has frozen time.
		alpha = System.Math.Clamp(alpha + (fadingIn ? fadeSpeed : -fadeSpeed) * Time.unscaledDeltaTime, 0f, 1f);
		FadingInDone = fadingIn && alpha == 1f;
		overlay.SetActive(alpha > 0f);

	}

	public void ShowAdvertisement () {
		Advertisement.Show();
	}

}
