// Stands in for the AdColony video ad SDK: every configured zone has a video available, a video plays at once and a
// rewarded (V4VC) video then reports its reward.
using System;
using System.Collections.Generic;

public static class AdColony
{
	public delegate void AdAvailabilityChangeDelegate(bool available, string zone_id);
	public delegate void V4VCResultDelegate(bool success, string name, int amount);
	public delegate void VideoStartedDelegate();

	// The reward a rewarded video grants, in the game's chips.
	private const string kRewardName = "Chips";
	private const int kRewardAmount = 500;

	public static AdAvailabilityChangeDelegate OnAdAvailabilityChange;
	public static V4VCResultDelegate OnV4VCResult;
	public static VideoStartedDelegate OnVideoStarted;

	private static readonly HashSet<string> s_zones = new HashSet<string>();
	private static string s_customId;

	public static void SetCustomID(string custom_id)
	{
		s_customId = custom_id;
	}

	public static void Configure(string app_version, string app_id, params string[] zone_ids)
	{
		foreach (string zone in zone_ids)
		{
			if (s_zones.Add(zone) && OnAdAvailabilityChange != null) OnAdAvailabilityChange(true, zone);
		}
	}

	public static string StatusForZone(string zone_id)
	{
		return s_zones.Contains(zone_id) ? "active" : "unknown";
	}

	public static int GetV4VCAmount(string zone_id)
	{
		return s_zones.Contains(zone_id) ? kRewardAmount : 0;
	}

	public static bool ShowVideoAd(string zone_id)
	{
		if (!s_zones.Contains(zone_id)) return false;
		Console.WriteLine("[AdColony] video played in zone " + zone_id);
		if (OnVideoStarted != null) OnVideoStarted();
		return true;
	}

	public static bool ShowV4VC(bool popup_result, string zone_id)
	{
		if (!ShowVideoAd(zone_id)) return false;
		if (OnV4VCResult != null) OnV4VCResult(true, kRewardName, kRewardAmount);
		return true;
	}
}
