/*
 * A brick block that reacts when the player hits it from below while it is idle and still closed.
 * A large player breaks a normal brick outright. Otherwise the brick bounces up and down, and on
 * landing a coin brick pays out, while black-box and bomb bricks break and release a box or a bomb
 * only if the player is large. Breaking hides the mesh, spawns the flying fragments and destroys
 * the object 0.1 seconds later.
 */
using UnityEngine;
using DG.Tweening;
public class Brick : ObjectBase {
	public BrickType type;
	public BoxBonusType blackBoxType;
	public int maxCoin = -1;
	private int spinnedCoin;
	private bool moving;
	private MeshRenderer mesh;
	public float starTime = 20f;
	private BoxState state = BoxState.CLOSED;

	public override void DoStart ()
	{
		mesh = GetComponent<MeshRenderer>();
	}
	void OnTriggerEnter2D(Collider2D col) {

		if(col.CompareTag("Player")) {
			
			if(!moving && state == BoxState.CLOSED) {
				if(CollideFromBelow()) {
					
					if(GameManager.Instance.Player.bodyState == BodyState.LARGE && type == BrickType.NORMAL) {
						Invoke("Breaking", 0.01f);
					}
					else {
						PingpongUpDown();
					}
				}
			}
		}

	}

	void EmptyBrick() {
		animator.Play ("empty_box");
	}

	public void PingpongUpDown() {
		moving = true;
		var yDownValue = myTransform.position.y;
		
		myTransform.DOMoveY(yDownValue + 0.2f, 0.1f).SetEase(Ease.Linear).OnComplete(delegate() {
			
			myTransform.DOMoveY(yDownValue, 0.1f).SetEase(Ease.Linear).OnComplete(delegate() {
				
				//MoveDone => Hiển thị hiệu ứng chạy ra từ Box
				moving = false;
				if(type == BrickType.COIN && state == BoxState.CLOSED) {

					++spinnedCoin;
					
					// A coin brick empties when the count reaches maxCoin or when maxCoin is -1.
					// With maxCoin 3, hits one and two spin coins and the third empties the brick
					// without spawning a coin; the default of -1 empties it on the first hit with
					// no coin.
					if(spinnedCoin == maxCoin || maxCoin==-1) {
						state = BoxState.OPENED;

						EmptyBrick();
					}
					else {
						SpinUpCoin();
					}
						
				}
				else if(type == BrickType.BLACK_BOX) {
					if(GameManager.Instance.Player.bodyState == BodyState.LARGE) { 
						Breaking();
						ShowBox();
					}
				}
				else if(type == BrickType.BOMB) {
					if(GameManager.Instance.Player.bodyState == BodyState.LARGE) { 
						Breaking();
						ExplosionBomb();
					}
				}
			});
		});
	}

	public void ExplosionBomb() {
		Bomb bomb = PoolUtil.Spawn<Bomb>("Bomb", myTransform.position);
		bomb.Explosion();
	}

	public void ShowBox() {
		string boxType = string.Empty;
		switch(blackBoxType) {
			case BoxBonusType.COIN_BONUS:
				boxType = "CoinBox";
				break;
			case BoxBonusType.FLOWER_BONUS:
				boxType = "FlowerBox";
				break;
			case BoxBonusType.MUSHROOM_BONUS:
				boxType = "MushRoomBox";
				break;
			case BoxBonusType.STAR_BONUS:
				boxType = "StarBox";
				break;
		}
		BlackBox box = PoolUtil.Spawn<BlackBox>(boxType, myTransform.position);
		// Only star boxes receive this brick's starTime, which BlackBox passes on to the star
		// bonus it spawns.
		if(boxType == "StarBox") {
			box.starTime = starTime;
		}
	}

	public void SpinUpCoin()
	{
		if(type == BrickType.COIN) {
			GameManager.Instance.AddCoin(1);
			PoolUtil.Spawn<Coin>("Coin", myTransform.position).SpinUp(true);
		}
	}

	public void Breaking()
	{
		SoundManager.Instance.playSfx("destroy_block");
		BrickBreaker brickBreaker = PoolUtil.Spawn<BrickBreaker>("BrickBreaker", myTransform.position);
		brickBreaker.Break();
		mesh.enabled = false;
		Invoke("OnAutoRelease",0.1f);		
	}

	void OnAutoRelease() {
		Destroy(gameObject);
	}
	
	public bool IsMoving {
		get {
			return moving;
		}
	}
}
