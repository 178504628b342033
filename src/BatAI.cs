/*
 * Moves a bat enemy back and forth along a path once it becomes active, and kills it when hit.
 * DoActiveAction starts the fly animation and Fly, which runs an endlessly yoyo-looping HOTween
 * path tween. Alongside it, a DOTween timer chain flips the sprite horizontally each time one leg
 * of the path should finish. Both death routines pause that tween, kill the DOTween timers
 * registered on the game object, turn the collider off and hand the body to gravity. Both are
 * guarded by isDeath, so repeated hits take effect once.
 */
using UnityEngine;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Core;
using Holoville.HOTween;
using DG.Tweening;
using Holoville.HOTween.Path;

public class BatAI : BaseEnemy {
	public float speed;
	private HOPath movePath;
	private float duration;
	private Holoville.HOTween.Tweener tweener;
	private bool movingLeft = true;

	public override void DoStart()
	{
		movePath = GetComponent<HOPath>();
		animator = GetComponent<tk2dSpriteAnimator>();
	}

	public override void DoActiveAction()
	{
		animator.Play("bat_fly");
		Fly();
	}

	public void Fly() {
		// Leg duration is the straight-line distance between the first and last path points
		// divided by speed; for example, points 6 units apart at speed 2 give 3 seconds, and
		// intermediate points do not change it.
		duration = Mathf.Abs(Vector3.Distance(movePath.Points[0], movePath.Points[movePath.Points.Length-1]))/speed;
		InvertFly();
		tweener = HOTween.To(myTransform, duration, new TweenParms()
		             .Prop("position", movePath.MakePlugVector3Path().Is2D(false))
		             .Ease(EaseType.Linear)
		             .Loops(-1,Holoville.HOTween.LoopType.Yoyo));
	}

	void InvertFly() {
		// Targeting the game object is what lets DOTween.Kill(gameObject) in the death routines
		// stop this recursive timer chain.
		var mSequence = DOTween.Sequence().SetTarget(gameObject);
		mSequence.AppendInterval(duration).OnComplete( () => {
			movingLeft = !movingLeft;
			if(movingLeft) {
				myTransform.localScale = Vector3.one;
			}
			else {
				myTransform.localScale = new Vector3(-1f,1f,1f);
			}
			// Each completion schedules the next flip, so the facing toggles every duration
			// seconds while the chain is alive.
			InvertFly();
		});
		
	}

	public override void OnCollideWithFireball (Collider2D col)
	{
		Death();
	}

	public override void OnAboveCollideWithPlayer(Collider2D col)
	{
		Death();
	}

	public override void OnCollideWithBoundary(Collider2D col)
	{
		
	}

	public override void OnBelowCollideWithPlayer(Collider2D col)
	{
		FreeFallDeath();
	}

	public override void OnCollideWithStarPlayer (Collider2D col)
	{
		FreeFallDeath();
	}

	public override void OnCollideWithKoopaRoot (Collider2D col)
	{
		FreeFallDeath();
	}

	public override void OnCollideWithPlatform(Collider2D col)
	{
	}

	void FreeFallDeath() {
		if(!isDeath) {
			isDeath = true;
			GetComponent<Collider2D>().enabled = false;
			SoundManager.Instance.playSfx("kill_enemy");
			animator.Stop();
			tweener.Pause();
			DOTween.Kill(gameObject);
			GetComponent<Rigidbody2D>().fixedAngle = false;
			GetComponent<Rigidbody2D>().gravityScale = 3f;
			GetComponent<Rigidbody2D>().AddForce(new Vector3(-2f,4f,0f));
			myTransform.DORotate(new Vector3(0f,0f,900f),1f, RotateMode.FastBeyond360);
			Invoke("OnAutoRelease", 2f);

			CoinNumber coinNumber = PoolUtil.Spawn<CoinNumber>("CoinNumber", myTransform.position);
			coinNumber.SpinUp(1000);
		}
	}

	void Death() {
		if (!isDeath) {
			GetComponent<Collider2D>().enabled = false;
			tweener.Pause();
			DOTween.Kill(gameObject);
			isDeath = true;
			animator.Stop();
			GetComponent<Rigidbody2D>().velocity = new Vector3(-3f,6f,0f);
			GetComponent<Rigidbody2D>().gravityScale = 3f;
			Vector3 coinSpawnPos = myTransform.position;
			coinSpawnPos.y -= 0.1f;
			Coin coin = PoolUtil.Spawn<Coin>("Coin", coinSpawnPos);
			coin.SpinUp(true);
			Invoke("OnAutoRelease", 2f);
			SoundManager.Instance.playSfx("kill_enemy");
		}
	}

	protected override void ResetAll ()
	{
		
	}

	void OnAutoRelease() {
	}
}
