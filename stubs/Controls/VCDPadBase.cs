// Small working replacement for Virtual Controls' VCDPadBase: a d-pad found by its name whose
// Left/Right/Up/Down are set each frame from a finger held in its zone (screen pixels), by the
// side of the zone's centre the finger is on.
using System.Collections.Generic;
using UnityEngine;

public class VCDPadBase : MonoBehaviour
{
	static readonly List<VCDPadBase> pads = new List<VCDPadBase>();

	public string vcName = "dpad";
	public Rect touchZone;
	public float deadZone = 0.2f;

	public bool Left { get; private set; }
	public bool Right { get; private set; }
	public bool Up { get; private set; }
	public bool Down { get; private set; }

	public static VCDPadBase GetInstance(string vcName)
	{
		pads.RemoveAll(p => p == null);
		return pads.Find(p => p.vcName == vcName);
	}

	void Awake()
	{
		pads.Add(this);
	}

	void Update()
	{
		Left = Right = Up = Down = false;
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) continue;
			float x = (touch.position.x - touchZone.x) / touchZone.width * 2f - 1f;
			float y = (touch.position.y - touchZone.y) / touchZone.height * 2f - 1f;
			if (x < -1f || x > 1f || y < -1f || y > 1f) continue;
			if (Mathf.Abs(x) >= Mathf.Abs(y))
			{
				Left = x < -deadZone;
				Right = x > deadZone;
			}
			else
			{
				Up = y > deadZone;
				Down = y < -deadZone;
			}
		}
	}
}
