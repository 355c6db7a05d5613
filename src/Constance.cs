/// <summary>
/// Shortcuts to the ads singleton.
/// </summary>
public class Constance
{
	public static void RequestBanner()
	{
		SingletonMono<GoogleMobileAdsDemoScript>.Instance.RequestBanner();
	}
}
