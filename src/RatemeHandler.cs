/*
 * Holds the rating panel and activates it on ShowNow; Instance finds the first active handler once
 * and caches it.
 */
using UnityEngine;

namespace WelbeVel.Rateme
{
	public class RatemeHandler : MonoBehaviour {

		private static RatemeHandler _Instance;
		public static RatemeHandler Instance {get{ if(_Instance == null) _Instance = FindObjectOfType<RatemeHandler>(); return _Instance; }}

		public GameObject ratemePanel;

		public void ShowNow () {
			ratemePanel.SetActive(true);
		}

	}
}
