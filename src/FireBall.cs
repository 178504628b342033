/*
 * A bouncing projectile fired left or right. Shoot stores the bounce-up velocity for the chosen
 * side and sets the initial downward velocity. On platform contact where CollideFromBelow is true,
 * it takes that stored velocity; any other platform contact, Koopa root or other collision makes
 * it explode. Explosion is guarded by isExploded, plays the animation and despawns after 0.1
 * seconds. ResetAll restores the plain sprite for reuse.
 */
using UnityEngine;
using Holoville.HOTween;
using DG.Tweening;

public class FireBall : BaseEnemy {
	
	private Vector2 forceUp;
	public Vector2 forceDownLeft;
	public Vector2 forceUpLeft;
	public Vector2 forceDownRight;
	public Vector2 forceUpRight;
	private bool isExploded;
	private tk2dSprite sprite;
	
	public override void DoStart()
	{
		isActive = true;
		sprite = GetComponent<tk2dSprite>();
	}
	
	public void Shoot(bool isToLeft) {
		if(isToLeft) {
			forceUp = forceUpLeft;
			rigidbody2D.velocity = forceDownLeft;
		}
		else  {
			forceUp = forceUpRight; 
			rigidbody2D.velocity =  forceDownRight;
		}
		
		isExploded = false;

		SoundManager.Instance.playSfx("fireball");
	}
	
	public override void OnCollideWithPlatform (Collider2D col)
	{
		if(!isExploded) {
			StopMoving();
			if(CollideFromBelow(col)) {
				rigidbody2D.velocity = forceUp;
			}
			else {
				Explosion();
			}
		}
	}
	public override void OnCollideWithKoopaRoot(Collider2D col)
	{
		Explosion();
	}
	
	public override void OnCollideWithSomething (Collider2D col)
	{
		Explosion();
	}
	
	void Explosion(){
		if(isExploded) return;
		isExploded = true;
		
		animator.Play("explosion");
		StopMoving();
		Invoke("OnAutoRelease", 0.1f);
	}
	
	void OnAutoRelease() {
		PoolUtil.Despawn(myTransform);
	}
	
	void StopMoving() {
		rigidbody2D.velocity = Vector2.zero;
	}
	
	protected override void ResetAll ()
	{
		isExploded = false;
		if(animator != null) {
			animator.Stop();
		}
		if(sprite != null) {
			sprite.SetSprite("fireball");
		}
	}
}
