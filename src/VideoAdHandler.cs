/*
 * Runs two rewarded-video paths. In the Heyzap path, Start registers a listener that grants a
 * reward on a completed ad, chosen by the saved "RewardVideoReward" value: 1 unlocks a vehicle, 2
 * adds coins, 3 continues the game. That value is read when the ad completes, so it must be set
 * before showing. In the Unity Ads path, the overloads with callbacks store them in fields, and
 * the result handler runs callBack on Finished, failedCallBack on Failed, and nothing on Skipped.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using Heyzap;

public class VideoAdHandler : MonoBehaviour
{
	/// <summary>
	/// Set in OnEnable, so it points to the most recently enabled handler.
	/// </summary>
	public static VideoAdHandler instance;

	private System.Action callBack;
	/// <summary>
	/// Only the two-argument overload sets this, so a later one-argument call keeps the earlier
	/// failure callback.
	/// </summary>
	private System.Action failedCallBack;

	// Use this for initialization
	void OnEnable()
	{
		instance = this;
	}
	
	// Use this for initialization
	void Start()
	{
		HZIncentivizedAd.AdDisplayListener listener = delegate (string adState, string adTag)
		{
			if (adState.Equals("incentivized_result_complete"))
			{
				//  state: incentivized_result_complete
				// you should reward the user for watching the ad
				Debug.Log("Reward video Completed");
				if(PlayerPrefs.GetInt("RewardVideoReward") == 1)
				{
					TCS_MenuHandlerMainMenu.Instance.UnlockVehicleNow();
				}
				if(PlayerPrefs.GetInt("RewardVideoReward") == 2)
				{
					int c = PlayerPrefs.GetInt("PlayerCoins", 0);
					// For example, 100 saved coins with freeCoinsAmount 50 stores 150.
					PlayerPrefs.SetInt("PlayerCoins", c + TCS_Properties.Instance.freeCoinsAmount);
					GoogleAnalyticsV4.instance.LogEvent("Ads", "Reward video", "Free coins", 1);
				}
				if (PlayerPrefs.GetInt("RewardVideoReward") == 3)
				{
					FindObjectOfType<TCS_GameplayHandler>().ContinueToGame();
					FindObjectOfType<TCS_UAdsWatchVideoToContinue>().content.SetActive(false);
					GoogleAnalyticsV4.instance.LogEvent("Ads", "Reward video", "Continue game", 1);
				}
			}
			if (adState.Equals("incentivized_result_incomplete"))
			{
				//  state: incentivized_result_incomplete
				// The user did not watch the complete ad
			}
		};
		HZIncentivizedAd.SetDisplayListener(listener);
	}

	public void ShowAdvertisement()
	{
		if (HZIncentivizedAd.IsAvailable())
		{
			HZIncentivizedAd.Show();
		}
		// Fetch runs whether or not an ad was shown, so a call with none ready only requests one.
		HZIncentivizedAd.Fetch();
	}

	public void ShowAdvertisement(Action cb)
	{
		callBack = cb;

		ShowOptions options = new ShowOptions();
		options.resultCallback = OnVideoCompleted;
		Advertisement.Show("rewardedVideo", options);
	}

	public void ShowAdvertisement(Action cb, Action failed)
	{
		callBack = cb;
		failedCallBack = failed;

		ShowOptions options = new ShowOptions();
		options.resultCallback = OnVideoCompleted;
		Advertisement.Show("rewardedVideo", options);
	}

	private void OnVideoCompleted()
	{
		if (callBack != null)
			callBack.Invoke();
	}

	private void OnVideoFailed()
	{
		if (failedCallBack != null)
			failedCallBack.Invoke();
	}

	private void OnVideoCompleted(ShowResult result)
	{
		switch (result)
		{
			case ShowResult.Failed:
				OnVideoFailed();
				break;
			case ShowResult.Skipped:
				break;
			case ShowResult.Finished:
				OnVideoCompleted();
				break;
		}
	}
}
