/// <summary>
/// Shortcuts to the ads singleton.
/// </summary>
public class Constance
{
	public static void RequestBanner()
	{
		GoogleMobileAdsDemoScript.Instance.RequestBanner();
	}
}
