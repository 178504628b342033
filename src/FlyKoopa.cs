/*
 * A flying Koopa that moves along its path with an endlessly yoyo-looping HOTween tween, while a
 * self-renewing DOTween timer targeted at this component flips its facing after each leg. Being
 * stomped from above pauses the motion, bounces the player, despawns it and spawns a walking
 * KoopaNormal at its position. A star player, fireball or hit from below instead kills it: it
 * shows the death sprite, drops under gravity, pops a coin and despawns after two seconds.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Core;
using Holoville.HOTween.Path;
using DG.Tweening;

public class FlyKoopa : BaseEnemy {
	public float speed;
	private HOPath movePath;
	private float duration;
	private bool movingLeft = true;
	private Holoville.HOTween.Tweener tweener;
	private tk2dSprite sprite;
	
	public override void DoStart()
	{
		movePath = GetComponent<HOPath>();
		animator = GetComponent<tk2dSpriteAnimator>();
		sprite = GetComponent<tk2dSprite>();
	}
	
	public override void DoActiveAction()
	{
		animator.Play("koopa_fly");
		Fly();
	}
	
	public void Fly() {
		// Leg time is end-to-end path distance over speed; for example, 4 units at speed 2 gives 2
		// seconds per leg, which keeps the flip timer in step with the yoyo.
		duration = Mathf.Abs(Vector3.Distance(movePath.Points[0], movePath.Points[movePath.Points.Length-1]))/speed;
		InvertFly();
		tweener = HOTween.To(myTransform, duration, new TweenParms()
		           .Prop("position", movePath.MakePlugVector3Path().Is2D(false))
		           .Ease(EaseType.Linear)
		           .Loops(-1,Holoville.HOTween.LoopType.Yoyo));
	}
	
	void InvertFly() {
		var sequense = DOTween.Sequence().SetTarget(this);
		sequense.AppendInterval(duration).OnComplete( () => {
			movingLeft = !movingLeft;
			if(movingLeft) {
				myTransform.localScale = Vector3.one;
			}
			else {
				myTransform.localScale = new Vector3(-1f,1f,1f);
			}
			InvertFly();
		});
	}

	public override void OnCollideWithStarPlayer (Collider2D col)
	{
		Death();
	}
	
	public override void OnAboveCollideWithPlayer (Collider2D col)
	{
		BecameNormalKoopa();
	}

	public override void OnCollideWithFireball (Collider2D col)
	{
		Death();
	}
	
	public override void OnBelowCollideWithPlayer(Collider2D col)
	{
		Death();
	}

	void BecameNormalKoopa() {
		// Pausing by target halts the flip timer, because InvertFly registers it with this
		// component as its target.
		DOTween.Pause(this);
		tweener.Pause();
		ForcePlayerJump();
		PoolUtil.Despawn(myTransform);
		KoopaNormal koopa = PoolUtil.Spawn<KoopaNormal>("KoopaNormal", myTransform.position);
		koopa.PutToWorld();
	}
	
	void Death() {
		GetComponent<Collider2D>().enabled = false;
		tweener.Pause();
		DOTween.Kill(this);
		isDeath = true;
		animator.Stop();
		sprite.SetSprite("koopa_die_1");
		GetComponent<Rigidbody2D>().isKinematic = false;
		GetComponent<Rigidbody2D>().velocity = new Vector3(-3f,6f,0f);
		GetComponent<Rigidbody2D>().gravityScale = 3f;
		Vector3 coinSpawnPos = myTransform.position;
		coinSpawnPos.y -= 0.1f;
		Coin coin = PoolUtil.Spawn<Coin>("Coin", coinSpawnPos);
		coin.SpinUp(true);
		Invoke("OnAutoRelease", 2f);
		SoundManager.Instance.playSfx("kill_enemy");
	}
	
	void OnAutoRelease() {
		PoolUtil.Despawn(myTransform);
	}
}
