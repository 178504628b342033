/*
 * A hazard that, once active, rises by heigh over one second, waits delay seconds, sinks back the
 * same distance and waits again, with each sequence starting the next from its callback. Contact
 * from above or with a star player calls the player's dangerous-collision handler.
 */
using UnityEngine;
using DG.Tweening;

public class FirePipe : BaseEnemy {
	
	public float delay;

	void FireUp() {
		DOTween.Sequence().Append(myTransform.DOMoveY(myTransform.position.y + heigh, 1f).SetEase(Ease.Linear)).AppendInterval(delay).AppendCallback(() => {
			FireDown();
		});
	}
	
	void FireDown() {
		var sequ = DOTween.Sequence();
		sequ.Append(myTransform.DOMoveY(myTransform.position.y - heigh, 1f).SetEase(Ease.Linear));
		sequ.AppendInterval(delay).AppendCallback(() => {
			FireUp();
		});
	}

	public override void DoActiveAction ()
	{
		FireUp();
	}

	public override void OnAboveCollideWithPlayer(Collider2D col)
	{
		player.OnDangerousCollide();
	}

	public override void OnCollideWithStarPlayer (Collider2D col)
	{
		player.OnDangerousCollide();
	}
}
