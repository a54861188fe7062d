/*
 * Wraps the AdinCube ad SDK in a singleton. Init registers rewarded-video event handlers, sets the
 * Android app key and prepares interstitial, rewarded and banner ads. Callers pass callbacks to
 * ShowRewardedVideo; the SDK's completed and hidden events later run them and fetch the next
 * rewarded ad.
 */
using RSG;
using UnityEngine;

public class AdSystem : Singleton<AdSystem>
{
	private System.Action OnRewardedVideoCompleted;
	private System.Action OnRewardedVideoHidden;
	private System.Action OnOfferwallClosedEventCallback;
	private System.Action<Currency> OnEarnedCurrencyEventCallback;
	private System.Action OnGetCurrencyBalanceResponseFailureEventCallback;

	public void Init(string adSystemAppKey)
	{
		AddListeners();
		AdinCube.SetAndroidAppKey(adSystemAppKey);

		AdinCube.Interstitial.Init();
		AdinCube.Rewarded.Fetch();

		AdinCube.Banner.Load(AdinCube.Banner.Size.Tablet, AdinCube.Banner.Position.BottomCenter);
		// Consent is sent to the SDK only when GDPRService reports privacy accepted.
		if (GDPRService.GetPrivacyAccepted())
		{
			AdinCube.UserConsent.SetAccepted();
		}
	}

	public void OnDestroy()
	{
		RemoveListeners();
	}

	public void ShowBanner()
	{
		AdinCube.Banner.Show(AdinCube.Banner.Size.Tablet, AdinCube.Banner.Position.BottomCenter);
	}

	public void HideBanner()
	{
		AdinCube.Banner.Hide();

		// Loads a fresh banner with the same size and position that Init and ShowBanner use.
		AdinCube.Banner.Load(AdinCube.Banner.Size.Tablet, AdinCube.Banner.Position.BottomCenter);
	}


	public bool ShowRewardedVideo(System.Action OnRewardedVideoCompleted, System.Action OnRewardedVideoHidden = null)
	{
		// Callbacks are stored before the readiness check, so they replace earlier ones even when
		// this returns false.
		this.OnRewardedVideoCompleted = OnRewardedVideoCompleted;
		this.OnRewardedVideoHidden = OnRewardedVideoHidden;

		if (AdinCube.Rewarded.IsReady())
		{
			AdinCube.Rewarded.Show();

			return true;
		}

		return false;
	}

	public void OnAdCompleted()
	{
		if (OnRewardedVideoCompleted != null)
		{
			OnRewardedVideoCompleted();
		}

		// Requests the next rewarded ad so a later ShowRewardedVideo can find one ready.
		AdinCube.Rewarded.Fetch();
	}

	public void OnAdHidden()
	{
		if (OnRewardedVideoHidden != null)
		{
			OnRewardedVideoHidden();
		}

		AdinCube.Rewarded.Fetch();
	}

	public bool ShowInterstitialVideo()
	{
		if (AdinCube.Interstitial.IsReady())
		{
			AdinCube.Interstitial.Show();

			return true;
		}

		return false;
	}

	void AddListeners()
	{
		AdinCubeRewardedEventManager.OnAdCompleted += OnAdCompleted;
		AdinCubeRewardedEventManager.OnAdHidden += OnAdHidden;
	}

	void RemoveListeners()
	{
		AdinCubeRewardedEventManager.OnAdCompleted -= OnAdCompleted;
		AdinCubeRewardedEventManager.OnAdHidden -= OnAdHidden;
	}
}
