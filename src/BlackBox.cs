/*
 * A box that pays out a bonus when the jumping player hits it from below. A hit starts a short
 * up-and-down bounce. When the bounce finishes, the box counts one payout, switches to the empty
 * animation once maxBonus payouts are reached, and spawns the award for its type. The moving flag
 * blocks new hits until the bounce ends, and OnEnable resets the count and state for reuse.
 */
using UnityEngine;
using DG.Tweening;

public class BlackBox : ObjectBase {
	public BoxBonusType type;
	private int spinnedCoin;
	public int maxBonus = 1;
	private bool moving;
	public float starTime = 20f;
	private BoxState state = BoxState.CLOSED;

	void OnTriggerEnter2D(Collider2D col) {
		if(col.CompareTag("Player") && player.IsJumping 
		   && state == BoxState.CLOSED 
		   && CollideFromBelow() && !moving
		   ) {

			moving = true;

			PingpongUpDown();
		}
	}

	void OnEnable ()
	{
		spinnedCoin = 0;
		state = BoxState.CLOSED;
	}

	public void PingpongUpDown() {
		var yDownValue = myTransform.position.y;

		myTransform.DOMoveY(myTransform.position.y + 0.2f, 0.1f).SetEase(Ease.InCirc).OnComplete(delegate() {

			myTransform.DOMoveY(yDownValue, 0.1f).SetEase(Ease.InOutBounce).OnComplete(delegate() {

				//MoveDone => Hiển thị hiệu ứng chạy ra từ Box
				moving = false;
				if(state == BoxState.CLOSED) {
					
					++spinnedCoin;

					// With the default maxBonus of 1, the first hit both pays out and empties the
					// box; the award is still shown on that final hit.
					if(spinnedCoin == maxBonus) {
						state = BoxState.OPENED;

						animator.Play("empty_box");
					}
					
					ShowAward();	
				}
			});
		});
	}

	public void ShowAward() {
		if(type == BoxBonusType.MUSHROOM_BONUS) {
			Bonus bonus = PoolUtil.Spawn<Bonus>("MushRoom", myTransform.position);
			bonus.GrowUp();
		}
		else if(type == BoxBonusType.COIN_BONUS) {

			GameManager.Instance.AddCoin(1);
			Coin coin = PoolUtil.Spawn<Coin>("Coin", myTransform.position);
			coin.SpinUp(true);
		}
		else if(type == BoxBonusType.STAR_BONUS) {
			Bonus bonus = PoolUtil.Spawn<Bonus>("StarBonus", myTransform.position);
			bonus.GrowUp().SetStarTime(starTime);
		}
		else if(type == BoxBonusType.FLOWER_BONUS) {
			Bonus bonus = PoolUtil.Spawn<Bonus>("FlowerBonus", myTransform.position);
			bonus.GrowUp();
		}
	}

	public bool IsMoving {
		get {
			return moving;
		}
	}
}
