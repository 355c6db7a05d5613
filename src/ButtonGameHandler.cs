using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "more games" install button: shows a game's icon and opens its address when tapped.
/// </summary>
public class ButtonGameHandler : MonoBehaviour
{
	string url;

	public void Init(Sprite icon, string _url)
	{
		GetComponent<Image>().sprite = icon;
		url = _url;
	}

	public void OnInstallClick()
	{
		Application.OpenURL(url);
	}
}
