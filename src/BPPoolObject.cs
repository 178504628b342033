/*
 * Caches its Transform once and resets state each time it is enabled.
 */
using UnityEngine;

public class BPPoolObject : MonoBehaviour
{
    protected Transform myTransform;
	
	// Use this for initialization
	void Awake () {
        myTransform = transform;	
	}
	
	void OnEnable () {
        ResetAll();
	}

    /// <summary>
    /// Empty here; subclasses override it.
    /// </summary>
    public virtual void ResetAll()
    {

    }
}
