/*
 * Plays the looping background clip and one-shot effects through a single AudioSource. Awake loads
 * the indexed clip list from the Resources "Sounds" folder. The effect and music toggles flip mute
 * flags and drop the button's alpha to 0.5 when muted. They also write the flag to PlayerPrefs as
 * "True" or "False".
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : SingletonMono<SoundManager> {
	[HideInInspector]
	public AudioClip[] lstSound ;

	private AudioSource source;

	public AudioClip bg;
    public AudioClip win;
	public AudioClip lose;
	public AudioClip coin;
    public AudioClip enemy1;
    public AudioClip enemy2;
    public AudioClip enemy3;

	private bool muteEffect;
	private bool muteMusic;

	private string EFFECT = "EFFECT";
	private string MUSIC = "MUSIC";
	// Use this for initialization
	void Awake () {
		// The background starts in Awake without checking the music flag.
		lstSound = Resources.LoadAll<AudioClip>("Sounds");
		source = GetComponent<AudioSource> ();
		 PlaySoundBG();
	}

	public void PlaySoundBG()
	{
		source.clip = bg;
		source.loop = true;
		source.Play ();
	}

	private void StopSoundBG()
	{
		source.Stop ();
	}

    public void PlayWin()
    {
        if (muteEffect)
            return;

        // The source volume also scales the looping background, so a PlaySound call at 0.5 stays
        // in effect until another effect resets it to 1.
        source.volume = 1;
        source.PlayOneShot(win);
    }


    public void PlayLose()
	{
		if (muteEffect)
			return;

		source.volume = 1;
		source.PlayOneShot(lose);
	}

	public void PlayCoin()
	{
		if (muteEffect)
			return;

		source.volume = 1;
		source.PlayOneShot(coin);
	}

    public void PlayEnemy1()
    {
        if (muteEffect)
            return;

        source.volume = 1;
        source.PlayOneShot(enemy1);
    }

    public void PlayEnemy2()
    {
        if (muteEffect)
            return;

        source.volume = 1;
        source.PlayOneShot(enemy2);
    }

    public void PlayEnemy3()
    {
        if (muteEffect)
            return;

        source.volume = 1;
        source.PlayOneShot(enemy3);
    }

    /// <summary>
    /// The index is into lstSound, the clips loaded from "Sounds" in Awake.
    /// </summary>
    public void PlaySound(int index , float volume = 1f)
    {
        if (muteEffect)
            return;

        source.volume = volume;
        source.PlayOneShot(lstSound[index]);
    }

    public void OnEffectClick(Button btn)
	{
		Debug.Log ("dsdsd");
		// The mute flag only gates effects; background music has its own flag.
		muteEffect = ! muteEffect;
		if(muteEffect)
		{
			btn.image.color = new Color (btn.image.color.r, btn.image.color.g, btn.image.color.b, 0.5f);
		}
		else
		{
			btn.image.color = new Color (btn.image.color.r, btn.image.color.g, btn.image.color.b, 1f);
		}

		PlayerPrefs.SetString(EFFECT,muteEffect+"");
	}

	public void OnMusicClick(Button btn)
	{
		// Unmuting calls Play, which starts the background clip over from the beginning.
		muteMusic = ! muteMusic;
		if(muteMusic)
		{
			btn.image.color = new Color (btn.image.color.r, btn.image.color.g, btn.image.color.b, 0.5f);
			StopSoundBG ();
		}
		else
		{
			btn.image.color = new Color (btn.image.color.r, btn.image.color.g, btn.image.color.b, 1f);
			PlaySoundBG ();
		}
		PlayerPrefs.SetString(MUSIC,muteMusic+"");

	}
}
