/*
 * Launches the player with force when the player enters the trigger from any side but below, and
 * plays the spring animation.
 */
using UnityEngine;

public class Spring : ObjectBase 
{
	
	public Vector2 force;
	
	private void OnTriggerEnter2D(Collider2D col)
	{
		if (col.CompareTag ("Player") && !CollideFromBelow())
		{
			animator.Play("spring");
				GameManager.Instance.Player.ForceJump(force);
		}
	}
	
	public void OnSpringFinish()
	{
		GameManager.Instance.Player.ForceJump(force);
	}
	
	void HandleAnimationEvent(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameNo)
	{
		// Frame 3 of the clip fires a second ForceJump with the same force.
		if (frameNo == 3)
		{
			OnSpringFinish();
		}
		tk2dSpriteAnimationFrame frame = clip.GetFrame(frameNo);	
	}
}
