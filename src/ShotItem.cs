/*
 * Moves a projectile sideways when shot, kills the player on trigger contact, and returns itself
 * to the pool three seconds after each shot.
 */
using UnityEngine;

public class ShotItem : MonoBehaviour {
	
	public float speed;
	
	Transform myTransform;

	void Awake() {
		myTransform = transform;
	}

	void OnTriggerEnter2D (Collider2D col) {
		if(col.CompareTag("Player")) {
			GameManager.Instance.Player.Death();	
		}
	}

	public void Shoot(bool moveToLeft) {
		if (moveToLeft) {
			myTransform.localScale = new Vector3(1f,1f,1f);
			GetComponent<Rigidbody2D>().velocity = new Vector3(-speed,0,0);
		} else {
			myTransform.localScale = new Vector3(-1f,1f,1f);
			GetComponent<Rigidbody2D>().velocity = new Vector3(speed,0,0);
		}
		
		// Invoke looks the method up by its string name, so renaming OnAutoRelease silently stops
		// the despawn.
		Invoke("OnAutoRelease", 3.0f);
	}

	void OnAutoRelease() {
		PoolUtil.Despawn(myTransform);
	}

}
