// Stand-in for 2D Toolkit (tk2d), a sprite renderer: sprites, sliced sprites, text meshes and the
// sprite animator keep the state the game sets (sprite names, scale, sorting order, the clip
// playing) and draw nothing. tk2dUICamera keeps the raycast mask that popups narrow and restore.
using UnityEngine;

namespace tk2dRuntime.TileMap
{
	internal static class TileMapNamespace { }
}

public class tk2dBaseSprite : MonoBehaviour
{
	public string spriteName = string.Empty;
	public Vector3 scale = Vector3.one;
	public int sortingOrder;

	public int SortingOrder
	{
		get { return sortingOrder; }
		set { sortingOrder = value; }
	}

	public void SetSprite(string newSpriteName)
	{
		spriteName = newSpriteName;
	}
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite { }

public class tk2dTextMesh : MonoBehaviour
{
	public string text = string.Empty;
	public Color color = Color.white;
}

public class tk2dSpriteAnimationFrame
{
	public string eventInfo = string.Empty;
}

public class tk2dSpriteAnimationClip
{
	public string name;
	public tk2dSpriteAnimationFrame[] frames = { new tk2dSpriteAnimationFrame() };

	public tk2dSpriteAnimationFrame GetFrame(int frame)
	{
		return frames[frame % frames.Length];
	}
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

	public tk2dSpriteAnimationClip CurrentClip { get; private set; }
	public bool Playing { get; private set; }
	public bool Paused { get; private set; }

	public void Play(string name)
	{
		if (CurrentClip == null || CurrentClip.name != name) CurrentClip = new tk2dSpriteAnimationClip { name = name };
		Playing = true;
	}

	public void Pause() { Paused = true; }
	public void Resume() { Paused = false; }

	public void Stop()
	{
		Playing = false;
		Paused = false;
	}
}

public class tk2dUIItem : MonoBehaviour { }

public class tk2dUICamera : MonoBehaviour
{
	[SerializeField] private LayerMask raycastLayerMask = -1;

	public LayerMask FilteredMask
	{
		get { return raycastLayerMask; }
	}

	public void AssignRaycastLayerMask(LayerMask mask)
	{
		raycastLayerMask = mask;
	}
}
