// Stand-in for the banner-ad manager PenguinAdManager (no ad service here): it only keeps whether
// the banner is paused or showing.
public static class PenguinAdManager
{
	public static bool bannerPaused { get; private set; }

	public static void pauseBannerAds() { bannerPaused = true; }

	public static void startBannerAds() { bannerPaused = false; }
}
