/*
 * A single brick fragment that, on Start, is launched with the velocity set in forceDirection.
 */
using UnityEngine;

public class BrickPartical : MonoBehaviour {
	
	public Vector3 forceDirection;
	
	// Use this for initialization
	void Start () {
		Break();
	}
	
	private void Break()
	{
		GetComponent<Rigidbody2D>().velocity = forceDirection;
	}
}
