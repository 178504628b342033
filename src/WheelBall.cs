/*
 * Becomes physics-driven when activated. Hitting the player deals damage, and touching Background
 * sets its velocity to (-4, 3). Reaching a Boundary destroys it.
 */
using UnityEngine;
using DG.Tweening;

public class WheelBall : ObjectBase 
{
	private bool forceAdded = false;
    public override void DoActiveAction()
    {
        GetComponent<Rigidbody2D>().isKinematic = false;
    }
	
	private void OnTriggerEnter2D(Collider2D col)
	{
		if (col.CompareTag("Player"))
		{
			GameManager.Instance.Player.OnDangerousCollide();
			
		}
		else if (col.CompareTag("Background"))
		{
			if (!forceAdded)
			{
				GetComponent<Rigidbody2D>().velocity = new Vector2(-4, 3);
			}
		}
		else if (col.CompareTag("Boundary"))
		{
			Destroy(gameObject);
		}
	}
}
