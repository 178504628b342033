/*
 * Pooled explosion effect: Explosion plays its animation and returns the object to the pool one
 * second later.
 */
using UnityEngine;

public class Bomb : PoolObject {
	public float height;
	private tk2dSpriteAnimator animator;

	public override void Awake ()
	{
		base.Awake ();
		animator = GetComponent<tk2dSpriteAnimator>();
	}

	public void Explosion(){
		animator.Play("explosion");
		Invoke("OnAutoRelease", 1f);
	}

	void OnAutoRelease() {
		PoolUtil.Despawn(myTransform);
	}

	
}
