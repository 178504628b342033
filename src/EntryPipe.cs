/*
 * A pipe the player can enter. When the player enters its trigger from the required side (left for
 * horizontal pipes, above otherwise), the pipe registers itself as the player's current entry
 * pipe, and leaving the trigger clears it. DisableCollidePlayer moves the pipe onto the Player
 * layer during the transition, and ReenableCollidePlayer restores the layer recorded in DoStart.
 */
using UnityEngine;
using Holoville.HOTween;

public class EntryPipe : BaseEnemy {
	
	public IEntry entry;
	private int initLayer;
	
	public override void DoStart ()
	{
		initLayer = gameObject.layer;
		isActive = true;
	}

	void OnTriggerEnter2D(Collider2D col) {
		if(col.CompareTag("Player")) {
			if(entry == IEntry.Horiziontal) {
				if(CollideFromLeft(col)) {
					GameManager.Instance.Player.SetCurrentEntryPipe(this);
				}
			}
			else {
				if(CollideFromAbove(col)) {
					GameManager.Instance.Player.SetCurrentEntryPipe(this);
				}
			}
		}
	}
	
	protected override void DoTriggerExit(Collider2D col, bool hasLeftBackground, bool hasRightBackground)
	{
		if(col.CompareTag("Player")) {
			GameManager.Instance.Player.SetCurrentEntryPipe(null);
		}
	}
	
	public bool CanMoveIn(Collider2D col) {
		if(entry == IEntry.Horiziontal) {
			if(CollideFromLeft(col)) {
				return true;
			}
		}
		else {
			if(CollideFromAbove(col)) {
				return true;
			}
		}
		return false;
	}
	
	public void DisableCollidePlayer() {
		gameObject.layer = LayerMask.NameToLayer ("Player");
	}
	
	public void ReenableCollidePlayer() {
		player.ForceStopOnMoveOutPipe();
		gameObject.layer = initLayer;
	}
	
}
