/*
 * A pooled coin effect: SpinUp plays the sound and spin animation, then either rises 1.5 units and
 * falls 0.5 before despawning, or despawns at once. The isMoviing flag makes SpinUp ignore calls
 * while a coin is mid-flight, and ResetAll clears it for reuse.
 */
using UnityEngine;
using DG.Tweening;

public class Coin : PoolObject {
	private bool isMoviing;
	public tk2dSpriteAnimator animator;


	public override void Awake ()
	{
		base.Awake ();
	}

	public void SpinUp(bool isMoveup) {
		if(isMoviing) return;
		SoundManager.Instance.playSfx("coin", SoundManager.Instance.sfxVolume, SoundInterruptType.Interrupt);
		animator.Play("spin_coins");
		isMoviing = true;
		if(isMoveup) {
			myTransform.DOMoveY(myTransform.position.y + 1.5f, 0.5f).SetEase(Ease.Linear).OnComplete(SpinDown);
		}
		else {
			PoolUtil.Despawn(myTransform);
		}
	}

	void SpinDown() {
		myTransform.DOMoveY(myTransform.position.y - 0.5f, 0.3f).SetEase(Ease.Linear).OnComplete(delegate {
			isMoviing = false;
			PoolUtil.Despawn(myTransform);
		});
	}

	public override void ResetAll ()
	{
		isMoviing = false;
	}
}
