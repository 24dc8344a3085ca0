// Stand-in for the ad services: ads are not rebuilt. Requests are recorded and printed; no ad is
// shown.
using System.Collections.Generic;
using UnityEngine;

public static class AlternateAdCall
{
	/// <summary>The interstitial placements requested, in order.</summary>
	public static readonly List<string> requests = new List<string>();

	public static void CallInterstitialAd(string placement)
	{
		requests.Add(placement);
		Debug.Log("Interstitial ad requested: " + placement);
	}
}

/// <summary>The component on the scene's "UnityAds" object that answers ShowUnityVideo.</summary>
public class UnityAdsVideo : MonoBehaviour
{
	public int videoRequests;

	public void ShowUnityVideo()
	{
		videoRequests++;
		Debug.Log("Video ad requested");
	}
}
