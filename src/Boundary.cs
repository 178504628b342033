/*
 * A kill zone: a player entering this trigger dies at once.
 */
using UnityEngine;

public class Boundary : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other) {
		if(other.CompareTag("Player")) {
			GameManager.Instance.Player.Death();
		}
	}
}
