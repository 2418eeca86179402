// Stands in for DoodlePlatform, the Android side of the game: ads, billing, store page, more games,
// toasts, notifications. No ad is ever ready or showing, a purchase is never paid (nothing is
// delivered), and each call prints one line.
using System;

public static class DoodlePlatform
{
	static bool Say(string call, bool answer = false) { Console.WriteLine("[platform] " + call); return answer; }

	public static void ShowAds() => Say("ShowAds");
	public static void HideAds() => Say("HideAds");
	public static void ShowExitAds() => Say("ShowExitAds");
	public static void HideExitAds() => Say("HideExitAds");
	public static bool IsFullScreenShowing() => Say("IsFullScreenShowing false");
	public static bool IsFullScreenSmallIsShowing() => Say("IsFullScreenSmallIsShowing false");
	public static bool IsFullScreenSmallIsReady() => Say("IsFullScreenSmallIsReady false");
	public static void ShowFeatureview() => Say("ShowFeatureview");
	public static void HideFeatureview() => Say("HideFeatureview");
	public static void ClearNotification() => Say("ClearNotification");
	public static void MoreGames() => Say("MoreGames");
	public static void Rate(string packageName) => Say("Rate " + packageName);
	public static void Purchase(int id) => Say("Purchase " + id + " unpaid");
	public static void Toast(string text) => Console.WriteLine("[toast] " + text);
}
