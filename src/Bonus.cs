/*
 * A pooled power-up that rises out of a box and applies its effect when the player touches it.
 * GrowUp plays a sound and lifts the item by half its height plus 0.23 units. It then starts the
 * blinking animation for flowers and stars, and returns itself so a star time can be chained on.
 */
using UnityEngine;
using DG.Tweening;


public class Bonus : PoolObject {
	public BonusType type;
	public float height;
	public float starTime {get;set;}
	private tk2dSpriteAnimator animator;

	public override void Awake ()
	{
		base.Awake ();
		animator = GetComponent<tk2dSpriteAnimator>();
	}

	public Bonus GrowUp() {
		SoundManager.Instance.playSfx("1up");
		myTransform.DOMoveY(myTransform.position.y + height/2f + 0.23f, 0.5f).SetEase(Ease.Linear).OnComplete(delegate() {
			if(type == BonusType.FLOWER) {
				animator.Play("flower_blink");
			}
			else if(type == BonusType.STAR) {
				animator.Play("star_blink");
			}
		});

		return this;
	}

	public void SetStarTime(float time) {
		starTime = time;
	}
	
	public void OnTriggerEnter2D(Collider2D col) {
		if(col.CompareTag("Player")) {
			
			// Disabling the collider first stops a second trigger from applying the bonus twice
			// before despawn; ResetAll turns it back on for reuse.
			gameObject.GetComponent<Collider2D>().enabled = false;

			if(type == BonusType.STAR) {
				GameManager.Instance.Player.OnGetStarBonus(starTime);
			}
			else if(type == BonusType.FLOWER) {
				GameManager.Instance.Player.OnGetFlowerBonus();
			}
			else if(type == BonusType.MUSHROOM) {
				GameManager.Instance.Player.OnGetMushroomBonus();
			}
			
			CoinNumber coinNumber = PoolUtil.Spawn<CoinNumber>("CoinNumber", myTransform.position);
			coinNumber.SpinUp(200);
			
			SoundManager.Instance.playSfx("bigness");
			
			if(gameObject.activeSelf) {
				PoolUtil.Despawn(myTransform);
			}

		}
	}

	public override void ResetAll ()
	{
		GetComponent<Collider2D>().enabled = true;
	}
}
