using UnityEngine;

public class Rotate : MonoBehaviour {
	public float speed;
	private Transform trans;
	private Vector3 rotation;

	// Use this for initialization
	void Start () {
		trans = transform;
		rotation = trans.localRotation.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
		// Positive speed turns clockwise around z, in degrees per second; scaling by deltaTime
		// keeps the rate independent of frame rate.
		rotation.z -=Time.deltaTime*speed;
		// Accumulating the angle ourselves avoids reading eulerAngles back each frame, which can
		// jump between equivalent representations.
		trans.localRotation = Quaternion.Euler(rotation);
	}
}
