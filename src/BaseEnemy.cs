/*
 * Base behaviour for enemies. An enemy stays idle until the player comes within activeRange,
 * checked every 0.1 s; it then calls DoActiveAction once and stops polling. While active, trigger
 * entries are routed by tag to virtual hooks that subclasses override. Player contact is
 * classified by short line casts along the enemy's edges into a touch while star bonus is on, a
 * hit from above, a hit from below, or a dangerous hit. Awake caches components, Start caches the
 * player from GameManager, and OnEnable calls ResetAll so subclasses can reset on each enable.
 */
using UnityEngine;

public class BaseEnemy : MonoBehaviour {

	/// <summary>
	/// This offset is added past the half width or half height so the edge line casts start just
	/// outside the enemy's bounds.
	/// </summary>
	public float rayCastMargin = 0.02f;
	/// <summary>
	/// Full extents used by the edge line casts and ground probes, set in the inspector.
	/// </summary>
	public float width;
	public float heigh;
	public float activeRange = 6.0f;

	protected bool isDeath = false;
	protected bool isActive = false;
	/// <summary>
	/// Latches the first entry of the player's collider, so repeated trigger entries count once
	/// until OnTriggerExit2D clears the flag.
	/// </summary>
	protected bool isCollidingWithPlayer = false;

	protected Player player;
	protected Transform playerTrans;
	protected tk2dSpriteAnimator animator;
	protected Movement moveController;

	private float distance;

	public Transform myTransform {
		get; protected set;
	}

	private void Awake () {
		myTransform = transform;
		animator = GetComponent<tk2dSpriteAnimator> ();
		moveController = GetComponent<Movement>();
	}

	private void Start () {
		player = GameManager.Instance.Player;
		playerTrans = GameManager.Instance.PlayerTrans;
		DoStart ();
		// Starts at 0 s and repeats every 0.1 s until DoCheckActive cancels it.
		InvokeRepeating("DoCheckActive", 0, 0.1f);
	}

	public virtual void DoStart () {
	}

	private void OnEnable () {
		ResetAll ();
	}

	public virtual void DoActiveAction () {
	}

	private void DoCheckActive () {
		// If playerTrans was null when Start ran, every poll returns here and the enemy never
		// activates.
		if (isActive || playerTrans == null) {
			return;
		}
		
		// Uses the full positional distance, whereas ObjectBase compares only x.
		distance = Vector3.Distance(playerTrans.position, myTransform.position);
		if(distance < activeRange) {
			isActive = true;
			DoActiveAction();
			CancelInvoke ("DoCheckActive");
		}
	}

	private void OnTriggerEnter2D (Collider2D col) {
		if (isActive) {
			switch (col.tag) {
			case "Player":
				if (!isCollidingWithPlayer) {
					isCollidingWithPlayer = true;
					if (player.IsStarBonus) {
						OnCollideWithStarPlayer(col);
					} else {
						bool shouldDangerous = true;
						// Only an airborne player can land on or bump the enemy. A grounded
						// player's touch is always dangerous unless star bonus is on.
						if (!player.Controller.isGrounded) {
							// Above is tested before below. If neither edge line hits this
							// collider, the contact counts as a side hit and stays dangerous.
							if (CollideFromAbove (col)) {
								shouldDangerous = false;
								ForcePlayerJump();
								OnAboveCollideWithPlayer(col);
							}
							else if (CollideFromBelow(col)){
								shouldDangerous = false;
								OnBelowCollideWithPlayer(col);
							}
						}

						if (shouldDangerous) {
							player.OnDangerousCollide();
						}
					}
				}
				break;
			// These five tags all go to OnCollideWithPlatform, the same set IsCollidePlatform
			// checks.
			case "Background":
				OnCollideWithPlatform(col);
				break;
			case "Brick":
				OnCollideWithPlatform(col);
				break;
			case "BlackBox":
				OnCollideWithPlatform(col);
				break;
			case "Pipe":
				OnCollideWithPlatform(col);
				break;
			case "EntryPipe":
				OnCollideWithPlatform(col);
				break;
			case "FireBall":
				OnCollideWithFireball(col);
				break;
			case "KoopaRoot":
				OnCollideWithKoopaRoot(col);
				break;
			case "Boundary":
				OnCollideWithBoundary(col);
				break;
			default:
				OnCollideWithSomething(col);
				break;
			}
		}
	}

	public virtual void OnCollideWithStarPlayer (Collider2D col) {
	}

	public virtual void OnAboveCollideWithPlayer (Collider2D col) {
	}

	public virtual void OnBelowCollideWithPlayer (Collider2D col) {
	}

	public virtual void OnCollideWithPlatform (Collider2D col) {
	}

	public virtual void OnCollideWithFireball (Collider2D col) {
	}

	public virtual void OnCollideWithSomething (Collider2D col) {
	}

	public virtual void OnCollideWithKoopaRoot (Collider2D col) {
	}

	public virtual void OnCollideWithBoundary (Collider2D col) {
	}

	protected virtual void DoTriggerExit (Collider2D col, bool hasLeftBackground, bool hasRightBackground) {
	}

	protected virtual void ResetAll () {
	}

	/// <summary>
	/// DoTriggerExit runs on every exit, active or not, and receives fresh ground probes for both
	/// sides.
	/// </summary>
	private void OnTriggerExit2D (Collider2D collider) {
		DoTriggerExit(collider, HasLeftBackground(), HasRightBackground());

		if (isActive) {
			if(collider.CompareTag("Player")) {
				isCollidingWithPlayer = false;
			}
		}
	}

	/// <summary>
	/// Casts a horizontal line one width long across the top edge, raised by rayCastMargin. It
	/// returns true only when the first collider that line hits is col. For example, at y=1 with
	/// heigh 0.5 and margin 0.02, the line runs at y=1.27.
	/// </summary>
	protected bool CollideFromAbove (Collider2D col) {
		Vector2 startPos = myTransform.position;
		startPos.y += heigh * 0.5f + rayCastMargin;
		startPos.x -= width * 0.5f;

		if (Physics2D.Linecast (startPos, startPos + Vector2.right * width).collider == col) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Casts rightward for one width, starting just past the right edge.
	/// </summary>
	protected bool CollideFromRight (Collider2D col) {
		Vector2 startPos = myTransform.position;
		startPos.x += width * 0.5f + rayCastMargin;
		if (Physics2D.Linecast (startPos, startPos + Vector2.right * width).collider == col) {
			return true;
		}
		return false;
	}
	
	protected bool CollideFromLeft (Collider2D col) {
		Vector2 startPos = myTransform.position;
		startPos.x -= width * 0.5f + rayCastMargin;
		if (Physics2D.Linecast (startPos, startPos - Vector2.right * width).collider == col) {
			return true;
		}
		return false;
	}

	protected bool CollideFromBelow (Collider2D col) {
		Vector2 startPos = myTransform.position;
		startPos.x -= width * 0.5f;
		startPos.y -= heigh * 0.5f + rayCastMargin;
		if (Physics2D.Linecast (startPos, startPos + Vector2.right * width).collider == col) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Probes a line three margins below the bottom edge, running left for one width from the left
	/// corner. Any hit counts, whatever its tag.
	/// </summary>
	protected bool HasLeftBackground () {
		Vector2 startPos = myTransform.position;
		startPos.x -= width * 0.5f;
		startPos.y -= heigh * 0.5f + 3*  rayCastMargin;
		RaycastHit2D hit = Physics2D.Linecast (startPos, startPos - Vector2.right * width);
		
		return hit.collider == null ? false : true;
	}
	
	protected bool HasRightBackground () {
		Vector2 startPos = myTransform.position;
		startPos.x += width * 0.5f;
		startPos.y -= heigh * 0.5f + 3* rayCastMargin;
		RaycastHit2D hit = Physics2D.Linecast (startPos, startPos + Vector2.right * width);
		
		return hit.collider == null ? false : true;
	}

	/// <summary>
	/// Passes a fixed upward vector to the player's forced jump after a hit from above.
	/// </summary>
	protected void ForcePlayerJump(){
		player.ForceJump (new Vector2 (0, 0.759f));
	}

	public float Width {
		get {
			return width;
		}
	}

	public float Heigh {
		get {
			return heigh;
		}
	}

	/// <summary>
	/// Returns true for the same five tags that the trigger switch routes to OnCollideWithPlatform.
	/// </summary>
	protected bool IsCollidePlatform (Collider2D col) {
		if (col.CompareTag ("Background") || col.CompareTag ("Brick") || col.CompareTag ("BlackBox") || col.CompareTag ("Pipe") || col.CompareTag ("EntryPipe")) {
			return true;
		}
		return false;
	}
}
