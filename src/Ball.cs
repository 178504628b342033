/*
 * Passes any trigger contact with a Player-tagged collider to the player's dangerous-collision
 * handler.
 */
using UnityEngine;

public class Ball : MonoBehaviour {

	public void OnTriggerEnter2D (Collider2D other) {
		if (other.CompareTag ("Player")) {
			GameManager.Instance.Player.OnDangerousCollide();
		}
	}
}
