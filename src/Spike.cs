/*
 * Once activated and after startDelay, moves up by heigh over one second, waits delay, moves back
 * down and waits again. FireUp and FireDown start each other, so the cycle never ends. Touching
 * the player counts as a dangerous hit.
 */
using UnityEngine;
using DG.Tweening;

public class Spike : ObjectBase 
{
	public float startDelay = 0;
	public float delay = 1;
	
	
	private float heigh = 0.36f;
	
	private void FireUp()
	{
		DOTween.Sequence().Append(myTransform.DOMoveY(myTransform.position.y + heigh, 1).SetEase(Ease.Linear)).AppendInterval(delay).AppendCallback(() => {
			FireDown();
		});
	}
	
	private void FireDown()
	{
		DOTween.Sequence().Append(myTransform.DOMoveY(myTransform.position.y - heigh, 1).SetEase(Ease.Linear)).AppendInterval(delay).AppendCallback(() => {
			FireUp();
		});
		
	}
	
	public override void DoActiveAction ()
	{
		DOTween.Sequence().AppendInterval(startDelay).AppendCallback(() => {
			FireUp();
		});
	}
	
	
	public void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Player"))
		{
			GameManager.Instance.Player.OnDangerousCollide();
		}
	}
}
