/*
 * Crossfades two background images in turn: every 60 s the visible one fades out over 2 s while
 * the other fades in, and the hidden one then swaps to a background sprite index the other isn't
 * showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fade : MonoBehaviour
{
	public GameObject otherBG;
	Image img;
	public int indexImg;
	float time = 2;
	public bool isStart;
	int timeDelay = 60;
	void Awake()
	{
		img = GetComponent<Image>();
	}
	void Start()
	{
		if (isStart)
			Invoke("FadeIn", timeDelay);
	}
	void FadeIn()
	{
		img.CrossFadeAlpha(0, time, true);
		Invoke("ChangeSprite", time);
		otherBG.GetComponent<Fade>().FadeOut();
	}

	void ChangeSprite()
	{
		indexImg = Random.Range(0, 2);
		while (indexImg == otherBG.GetComponent<Fade>().indexImg)
			indexImg = Random.Range(0, 2);
		img.sprite = GameManager.Instance.lstBG[indexImg];
	}
	void FadeOut()
	{
		img.CrossFadeAlpha(1, time, true);
		Invoke("FadeIn", timeDelay);
	}
}
