/*
 * Caches its transform in Awake and calls the overridable ResetAll each time it is enabled.
 */
using UnityEngine;

public class PoolObject : MonoBehaviour {

	protected Transform myTransform;
	
	public virtual void Awake () {
		myTransform = transform;
	}

	private void OnEnable () {
		ResetAll ();
	}

	public virtual void ResetAll () {

	}
}
