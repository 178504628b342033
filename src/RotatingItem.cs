/*
 * Spins the object around its z axis by speed degrees on every frame.
 */
using UnityEngine;

public class RotatingItem : MonoBehaviour {

	public float speed;
	
	private Transform myTransform;
	
	private Vector3 rotation;
	
	public bool repeat = true;
	
	void Awake()
	{
		myTransform = transform;
		rotation = myTransform.localRotation.eulerAngles;
	}
	
	Quaternion quaternion = new Quaternion();
	
	void Update () {
		// The step is per frame rather than per second, so the spin rate follows the frame rate.
		rotation.z -= speed;
		quaternion.eulerAngles = rotation;
		myTransform.localRotation = quaternion;
	}
}
