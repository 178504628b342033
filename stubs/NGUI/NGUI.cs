// Stand-in for NGUI, a UI framework: labels, textures, grids and toggles keep the values the game
// sets; a tweener really runs for its delay plus duration (in scaled time) and then calls its
// finish listeners, since every popup waits for that.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback callback;

	public EventDelegate(Callback call)
	{
		callback = call;
	}

	public static void Add(List<EventDelegate> list, Callback callback)
	{
		list.Add(new EventDelegate(callback));
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate del in list.ToArray()) del.callback();
	}
}

public class UITweener : MonoBehaviour
{
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	/// <summary>0 at the start of the tween, 1 at its end.</summary>
	public float tweenFactor { get; private set; }

	bool forward = true;
	bool playing;
	float elapsed;

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	void Play(bool forward)
	{
		this.forward = forward;
		elapsed = 0f;
		playing = true;
		enabled = true;
	}

	void Update()
	{
		if (!playing) return;
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		float t = duration > 0f ? Mathf.Clamp01((elapsed - delay) / duration) : 1f;
		tweenFactor = forward ? t : 1f - t;
		if (t < 1f) return;
		playing = false;
		EventDelegate.Execute(onFinished);
	}
}

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}

public class UIToggle : MonoBehaviour
{
	public bool value;
	public bool startsActive;

	void Start()
	{
		value = startsActive;
	}
}

public class UIGrid : MonoBehaviour
{
	public bool repositionNow;

	void LateUpdate()
	{
		repositionNow = false;
	}
}
