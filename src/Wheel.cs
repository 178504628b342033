/*
 * Turns into a physics-driven body when activated and damages the player on contact.
 */
using UnityEngine;

public class Wheel : ObjectBase 
{
    public override void DoActiveAction()
    {
        rigidbody2D.isKinematic = false;
    }
		
	private void OnTriggerEnter2D(Collider2D col)
	{
		if (col.CompareTag("Player"))
		{
			GameManager.Instance.Player.OnDangerousCollide();
			
		}
	}
}
