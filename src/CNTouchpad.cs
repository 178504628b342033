using UnityEngine;

/// <summary>
/// Cn touchpad.
/// </summary>
public class CNTouchpad : CNAbstractController 
{
	/// <summary>
	/// Flag to indicate if touchpad is normalized.
	/// </summary>
	#region Variables (Private)

	[HideInInspector][SerializeField] private bool _isAlwaysNormalized = true;
	
	#endregion

	#region Properties

	/// <summary>
	/// Gets or sets a value indicating whether this is always normalized.
	/// </summary>
	/// <value><c>true</c> if this is always normalized; otherwise, <c>false</c>.</value>
	public bool IsAlwaysNormalized
	{
		get { return _isAlwaysNormalized; }
		set { _isAlwaysNormalized = value; }
	}

	/// <summary>
	/// Gets or sets the previous position.
	/// </summary>
	/// <value>The previous position.</value>
	public Vector3 PreviousPosition
	{
		get; set;
	}
	#endregion

	#region Unity functions

	/// <summary>
	/// Update this instance.
	/// </summary>
	protected virtual void Update ()
	{
		// Return if we're tweaking already
		if ( TweakIfNeeded() )
		{
			return;
		}
		
		// Bail out if we are not currently captirung to any finger
		Touch touchedFinger;
		// Past this check a finger is captured. Its world position becomes the base for the first
		// TweakControl delta.
		if ( !IsTouchCaptured( out touchedFinger ) )
		{
			return;
		}

		// Set the initial position for later tweak calls
		PreviousPosition = ParentCamera.ScreenToWorldPoint( touchedFinger.position );
	}

	#endregion

	#region Controller manipulation

	/// <summary>
	/// Tweaks the control.
	/// </summary>
	/// <param name='touchPosition'>
	/// Touch position.
	/// </param>
	protected override void TweakControl ( Vector2 touchPosition )
	{
		// Calculate the values
		Vector3 cachedWorld = ParentCamera.ScreenToWorldPoint ( touchPosition );
		// The delta is in world units between successive touch positions, not in screen pixels.
		Vector3 axisValues = cachedWorld - PreviousPosition;

		// Normalize the result
		if ( IsAlwaysNormalized )
		{
			// Normalizing keeps only the direction, at length 1. A near-zero delta becomes zero.
			axisValues.Normalize();
		}

		// This value is stored so CNThrowableTouchpad can keep decaying it after the finger lifts.
		CurrentAxisValues = axisValues;

		// Send the axis values
		OnControllerMoved ( axisValues );

		// Set the new previous position
		PreviousPosition = cachedWorld;
	}

	#endregion
}
