using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Glow on the toy that warns it is slowing down.
/// </summary>
public class Effect : MonoBehaviour
{
	Image img;
	float time = 0.5f;
	void Awake()
	{
		img = GetComponent<Image>();
	}

	public void FadeIn(float alpha)
	{
		img.CrossFadeAlpha(alpha, time, true);
	}

	public void FadeOut()
	{
		img.CrossFadeAlpha(0, time, true);
	}
}
