// Stand-in for the ad service (no ad network here): consent is kept in PlayerPrefs, nothing is
// shown, an interstitial closes at once and a rewarded video counts as watched to the end.
using UnityEngine;
using UnityEngine.Events;

public class Advertisements
{
	const string consentKey = "stub_ads_user_consent";
	bool initialized;

	// A test may put a fresh instance here.
	public static Advertisements Instance { get; set; } = new Advertisements();

	public void SetUserConsent(bool consent) => PlayerPrefs.SetString(consentKey, consent.ToString());
	public bool UserConsentWasSet() => PlayerPrefs.GetString(consentKey) != "";

	public void Initialize()
	{
		initialized = true;
		Debug.Log("Advertisements: initialized");
	}

	public bool IsInterstitialAvailable() => initialized;
	public bool IsRewardVideoAvailable() => initialized;

	public void ShowInterstitial(UnityAction interstitialClosed)
	{
		Debug.Log("Advertisements: interstitial shown");
		interstitialClosed();
	}

	public void ShowRewardedVideo(UnityAction<bool> completeMethod)
	{
		Debug.Log("Advertisements: rewarded video shown");
		completeMethod(true);
	}
}
