/*
 * A pooled brick-break effect with four fragment bodies. Break launches each fragment with its own
 * configured velocity and despawns the effect two seconds later. ResetAll puts every fragment back
 * at the centre so a reused effect starts whole.
 */
using UnityEngine;

public class BrickBreaker : PoolObject {
	public Vector3 topLeftForce;
	public Vector3 topRightForce;
	public Vector3 bottomLeftForce;
	public Vector3 bottomRightForce;
	public Rigidbody2D topLeftBody;
	public Rigidbody2D topRightBody;
	public Rigidbody2D bottomLeftBody;
	public Rigidbody2D bottomRightBody;
	
	public void Break () 
	{
		topLeftBody.velocity = topLeftForce;
		topRightBody.velocity = topRightForce;
		bottomLeftBody.velocity = bottomLeftForce;
		bottomRightBody.velocity = bottomRightForce;
		
		Invoke("OnAutoRelease", 2f);
	}

	public override void ResetAll ()
	{
		topLeftBody.transform.localPosition = Vector3.zero;
		topRightBody.transform.localPosition = Vector3.zero;
		bottomLeftBody.transform.localPosition = Vector3.zero;
		bottomRightBody.transform.localPosition = Vector3.zero;
	}
	void OnAutoRelease() {
		// Despawns only while the object is still active.
		if(gameObject.activeSelf) {
			PoolUtil.Despawn(myTransform);
		}
	}
}
