/*
 * Once activated, this shoots a ShotItem leftward every shootDuration seconds after startDelay
 * while the player is to its left.
 */
using UnityEngine;

public class ShooterAI : ObjectBase 
{
	public Transform shotLeftPos;
	public float startDelay = 0.1f;
	public float shootDuration = 3f;
	
	public override void DoActiveAction ()
	{
		InvokeRepeating("CheckToShoot", startDelay, shootDuration);
	}
	
	public void CheckToShoot()
	{
		if (GameManager.Instance.Player.CurrentPosition().x < myTransform.position.x)
		{
			ShotItem ball = PoolUtil.Spawn<ShotItem>("ShotItem", shotLeftPos.position);
			ball.Shoot(true);
		}
		else
		{
			// When the player is at or past its x, shooting stops for good; only a new
			// DoActiveAction call starts it again.
			CancelInvoke("CheckToShoot");
		}
	}
}
