/*
 * Shows a bottom banner when the object starts, and plays rewarded videos on request through the
 * shared RewardBasedVideoAd instance. A show call records the reward kind in rewardType and clears
 * ableToCall so repeat taps are ignored. It then tells UIManager the video is not ready and starts
 * a load, and the loaded handler shows the ad at once. The failed, rewarded and closed handlers
 * set ableToCall again and report readiness. Start must run before any show call, because it
 * fetches the ad instance and attaches the handlers.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class AdMobRequest : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, so it stays null for any script that reads it before this object starts.
	/// </summary>
	public static AdMobRequest _instance;
	private BannerView bannerView;
	private RewardBasedVideoAd rewardBasedVideo;
	private RewardBasedVideoAd rewardSuperVideo;
	/// <summary>
	/// A value of 0 selects the auto-upgrade reward and 1 selects the super reward; the rewarded
	/// handler branches on it.
	/// </summary>
	private int rewardType;

	/// <summary>
	/// This guard is shared by both show methods, so only one load runs at a time.
	/// </summary>
	public bool ableToCall = true;

	private void Start()
	{
		_instance = this;
		string appId = "YOUR_ADMOB_APP_ID";
		MobileAds.Initialize(appId);
	    this.RequestBanner ();
		this.rewardBasedVideo = RewardBasedVideoAd.Instance;
		this.rewardBasedVideo.OnAdLoaded += this.HandleOnAdLoaded;
		this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
		this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
		this.rewardBasedVideo.OnAdClosed += this.HandleOnAdClosed;
	}

	private void OnDestroy()
	{
		// RewardBasedVideoAd.Instance outlives the scene: a reloaded scene's handlers would run
		// beside these.
		this.rewardBasedVideo.OnAdLoaded -= this.HandleOnAdLoaded;
		this.rewardBasedVideo.OnAdFailedToLoad -= this.HandleRewardBasedVideoFailedToLoad;
		this.rewardBasedVideo.OnAdRewarded -= this.HandleRewardBasedVideoRewarded;
		this.rewardBasedVideo.OnAdClosed -= this.HandleOnAdClosed;
	}

	public void hideBanner()
	{
		// RequestBanner is called only from Start, so no banner reappears until a new instance
		// starts, for example after resetGame reloads the scene.
		bannerView.Destroy();
	}

	void videoType(int n)
	{
		rewardType = n;
	}

	private AdRequest CreateAdRequest()
	{
		return new AdRequest.Builder()
			.AddTestDevice(AdRequest.TestDeviceSimulator)
			.AddTestDevice("YOUR_TEST_DEVICE_ID")
			.Build();
	}

	private void RequestBanner()
	{
		string adUnitId = "YOUR_BANNER_AD_UNIT_ID";

		// Create a 320x50 banner at the bottom of the screen.
		this.bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
		// Load a banner ad.
		this.bannerView.LoadAd(this.CreateAdRequest());
	}

	public void ShowRewardBasedVideo()
	{
		if (!ableToCall)
			return;
		ableToCall = false;
		// rewardType is set before videoReady so that the UI receives the right video kind.
		videoType (0);
		UIManager._instance.videoReady (false, rewardType);
		this.RequestRewardedVideo();
	}

	public void ShowRewardBaseVideoSuper() {
		if (!ableToCall)
			return;
		videoType (1);
		ableToCall = false;
		UIManager._instance.videoReady (false, rewardType);
		this.RequestSuperVideo ();
	}

	private void RequestRewardedVideo()
	{
		string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
		
		this.rewardBasedVideo.LoadAd(this.CreateAdRequest(), adUnitId);	
	}

	private void RequestSuperVideo() {
		string adUnitId = "YOUR_SUPER_REWARDED_AD_UNIT_ID";
		
		this.rewardBasedVideo.LoadAd(this.CreateAdRequest(), adUnitId);	
	}

	/// <summary>
	/// Showing the ad as soon as it loads means each load request also acts as a show request.
	/// </summary>
	private void HandleOnAdLoaded(object sender, EventArgs args)
	{
		this.rewardBasedVideo.Show();
	}

	private void HandleRewardBasedVideoFailedToLoad(object sender, EventArgs args)
	{
		ableToCall = true;
		UIManager._instance.videoReady (true, rewardType);
	}

	private void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		ableToCall = true;
		// Kind 0 grants a free auto upgrade; any other kind hides the monster, adds one super use
		// and closes the super panel.
		if (rewardType == 0)
			UIManager._instance.uiUpgradePanel.upgradeAuto (true);
		else {
			GameManager._instance.hideMonster (true);
			GameManager._instance.addSuperUseTime (1);
			UIManager._instance.uiSuperPanel.showPanel (false);
		}
		UIManager._instance.videoReady (true, rewardType);
	}

	private void HandleOnAdClosed(object sender, EventArgs args) {
		// A closed ad with no reward also lands here, so the button is re-enabled either way.
		UIManager._instance.videoReady (true, rewardType);
		ableToCall = true;
	}
}
