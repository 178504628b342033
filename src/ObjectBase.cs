/*
 * Base class for level objects that wake when the player comes near. Start caches the player, then
 * polls every 0.5 s. Once the horizontal distance drops below activeRange, it calls DoActiveAction
 * once and stops polling. CollideFromBelow lets subclasses test whether the player is under the
 * object, using separate distances for the large and small body states.
 */
using UnityEngine;

public class ObjectBase : MonoBehaviour {

	protected bool isDeath = false;
	protected bool isActive = false;
	protected Player player;
	protected Transform playerTrans;
	protected tk2dSpriteAnimator animator;
	public float activeRange = 6.0f;
	private bool isExcuteEditorMode;
	private float distance;
	
	public Transform myTransform {
		get; protected set;
	}

	/// <summary>
	/// Returns true when the player is below the object by more than a body-size offset and within
	/// a horizontal margin of its centre. Both distances depend on bodyState. For example, with a
	/// small body and the object at y=3, the player's y must be below 2.445.
	/// </summary>
	protected bool CollideFromBelow () {
        var playerSize = player.bodyState == BodyState.LARGE ? 0.695f : 0.555f;
        if (playerTrans.position.y < myTransform.position.y - playerSize) {
            var margin = player.bodyState == BodyState.LARGE ? 0.455f : 0.485f;
            float distance = Mathf.Abs(playerTrans.position.x - myTransform.position.x);
            if (distance <= margin) {
                return true;
            }
        }
		return false;
	}

	// Use this for initialization
	void Start () {
		myTransform = transform;
		// This flag is never set, so the player is always looked up.
		if (!isExcuteEditorMode) {
			player = GameManager.Instance.Player;
			playerTrans = GameManager.Instance.PlayerTrans;
		}
		animator = GetComponent<tk2dSpriteAnimator> ();
		DoStart ();
		InvokeRepeating ("DoCheckActive", 0.0f, 0.5f);
	}
	
	public virtual void DoStart () {
	}
	
	public virtual void DoActiveAction () {
	}

	private void DoCheckActive () {
		if (isActive || playerTrans == null) {
			return;
		}

		// Only x is compared, so the height difference does not matter.
		distance = playerTrans.position.x - myTransform.position.x;
		distance = distance > 0 ? distance : -distance;

		if(distance < activeRange) {
			isActive = true;
			DoActiveAction();
			CancelInvoke ("DoCheckActive");
		}
	}
}
