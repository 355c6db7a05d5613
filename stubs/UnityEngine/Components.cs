// Stand-in for the Unity engine, not the engine: colliders, canvas, animator, audio and the UI
// components, with only the members the game's scripts call. Nothing is drawn or heard: the host
// reads their state and prints it.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class Collider : Behaviour { }

	/// <summary>Its box is size times the object's scale, centred on its position, in x and y.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public class Canvas : Behaviour
	{
		public float scaleFactor = 1;
	}

	public class Animator : Behaviour
	{
		[System.NonSerialized] public Dictionary<string, int> integers = new Dictionary<string, int>();
		public int playing = -1;
		public void SetInteger(string name, int value) => integers[name] = value;
		public void Play(int stateNameHash) => playing = stateNameHash;
	}

	/// <summary>What it plays is added to Engine.sounds by the clip's name.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public bool isPlaying { get; private set; }
		public void Play()
		{
			isPlaying = true;
			Engine.sounds.Add(clip.name);
		}
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip oneShot) => Engine.sounds.Add(oneShot.name);
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void RemoveAllListeners() => listeners.Clear();
		public void Invoke()
		{
			foreach (var call in listeners.ToArray())
				call();
		}
		internal UnityEvent Copy() => new UnityEvent { listeners = new List<UnityAction>(listeners) };
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		float fadeFrom = 1, fadeTo = 1, fadeStart, fadeTime;

		/// <summary>The crossfade's alpha now, times the colour's.</summary>
		public float alpha => color.a * (fadeTime <= 0 || Time.time >= fadeStart + fadeTime ? fadeTo : fadeFrom + (fadeTo - fadeFrom) * (Time.time - fadeStart) / fadeTime);

		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			fadeFrom = color.a > 0 ? this.alpha / color.a : fadeTo;
			fadeTo = alpha;
			fadeStart = Time.time;
			fadeTime = duration;
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Button : Behaviour
	{
		public UnityEvent onClick = new UnityEvent();
		public Image image => GetComponent<Image>();
	}

	public class InputField : Behaviour
	{
		public string text = "";
	}
}
