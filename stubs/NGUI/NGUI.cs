// Stand-in for NGUI, a UI framework: labels, textures, grids and toggles keep the values the game
// sets; a tweener (which animates nothing) really runs for its delay plus duration, in scaled time,
// and then calls its finish listeners, since every popup waits for that.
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

	bool playing;
	float elapsed;

	public void PlayForward() { Play(); }
	public void PlayReverse() { Play(); }

	void Play()
	{
		elapsed = 0f;
		playing = true;
		enabled = true;
	}

	void Update()
	{
		if (!playing) return;
		elapsed += Time.deltaTime;
		if (elapsed < delay + duration) return;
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
