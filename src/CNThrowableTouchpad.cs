using UnityEngine;

/// <summary>
/// Cn throwable touchpad.
/// </summary>
public class CNThrowableTouchpad : CNTouchpad
{
	/// <summary>
	/// Speed reduction factor.
	/// </summary>
	#region Variables (Private)
	
	[HideInInspector][SerializeField] private float _speedDecay = 0.9f;
	
	#endregion

	#region Properties (Public)

	/// <summary>
	/// Gets or sets the speed decay.
	/// </summary>
	/// <value>The speed decay.</value>
	public float SpeedDecay
	{
		get { return _speedDecay; }
		set { _speedDecay = value; }
	}

	#endregion

	#region Unity methods

	/// <summary>
	/// Resets the control state.
	/// </summary>
	protected override void ResetControlState ()
	{
		// Axis values are not cleared here, so a throw keeps decaying in Update after the finger
		// lifts.
		IsCurrentlyTweaking = false;
		OnFingerLifted();
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	protected override void Update ()
	{
		// base.Update runs first, so any new touch delta is already in CurrentAxisValues before
		// decay.
		base.Update ();

		// Bail out if the axis value are too small to care for floating point stability
		if ( CurrentAxisValues.sqrMagnitude <= 0.001f )
		{
			// The cut-off is a magnitude of about 0.0316. With decay 0.9 and start 1, that is
			// reached after about 33 frames.
			CurrentAxisValues = Vector2.zero;
			return;
		}
		
		// Delay to the speed
		CurrentAxisValues *= SpeedDecay;
		
		// The decayed value is reported every frame, so movement carries on after release.
		OnControllerMoved ( CurrentAxisValues );
	}
	
	#endregion
}
