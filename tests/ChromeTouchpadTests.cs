/*
 * Checks that ApplicationChrome's bar settings reach the Android window as flag, system UI
 * visibility and navigation bar colour calls, and that the throwable touchpad reports drags and
 * decays a thrown motion. The static properties read back the first argument of the last recorded
 * call on the current activity's window or decor view, so each assertion sees only the latest
 * value sent.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using S = ApplicationChrome.States;

public class ChromeTouchpadTests
{
	static AndroidJavaObject Activity { get { return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity"); } }
	static AndroidJavaObject Window { get { return Activity.Call<AndroidJavaObject>("getWindow"); } }
	/// <summary>
	/// Reads the first argument of the most recent setFlags call and casts it to int.
	/// </summary>
	static int Flags { get { return (int)Window.LastCall("setFlags")[0]; } }
	static int Ui { get { return (int)Window.Call<AndroidJavaObject>("getDecorView").LastCall("setSystemUiVisibility")[0]; } }

	/// <summary>
	/// The four statics are set one after another with no further step, and the tests read the
	/// window right afterwards.
	/// </summary>
	static void Bars(S status, S navigation, bool dimmed = false, uint colour = 0xFF000000)
	{
		ApplicationChrome.statusBarState = status;
		ApplicationChrome.navigationBarState = navigation;
		ApplicationChrome.dimmed = dimmed;
		ApplicationChrome.navigationBarColor = colour;
	}

	[Fact]
	public void TheBarsReachTheWindowAndADragMovesTheTouchpad()
	{
		Bars(S.Visible, S.Visible);
		Assert.Equal(0x800, Flags);
		Assert.Equal(0x100, Ui);
		Bars(S.VisibleOverContent, S.Hidden, true, 0xFF336699);
		// unchecked is needed because this flag value has its top bit set and does not fit in a
		// positive int.
		Assert.Equal(unchecked((int)0x80000900), Flags);
		Assert.Equal(0x1407, Ui);
		Assert.Equal(unchecked((int)0xFF336699), Window.LastCall("setNavigationBarColor")[0]);
		Assert.False(Screen.fullScreen);

		Play.Start();
		Engine.LoadScene("Touchpad");
		CNThrowableTouchpad pad = Play.Find<CNThrowableTouchpad>();
		List<Vector3> moves = new List<Vector3>();
		int lifted = 0;
		pad.ControllerMovedEvent += (v, c) => moves.Add(v);
		pad.FingerLiftedEvent += c => lifted++;
		// A drag starting at x 100 moves nothing, while one starting at x 900 does; an equal drag
		// in x and y normalizes to about 0.7071 on each axis, which is 1/√2.
		Play.Do("drag 100 100 300 300 10");
		Assert.Empty(moves);
		Play.Do("drag 900 100 1100 300 10");
		Assert.Equal(0.7071f, moves[0].x, 3);
		Assert.Equal(0.7071f, moves[0].y, 3);
		Assert.Equal(1, lifted);
		Assert.False(pad.IsCurrentlyTweaking);
	}

	[Fact]
	public void HiddenKeepsTheTranslucencyAndOnlyChangesAreSent()
	{
		Bars(S.TranslucentOverContent, S.TranslucentOverContent);
		Assert.Equal(0x0C000900, Flags);
		Bars(S.Hidden, S.Hidden);
		// The 0x0C000000 bits left by the translucent state stay when both bars are hidden, and
		// are gone once the bars have passed through Visible.
		Assert.Equal(0x0C000500, Flags);
		Assert.Equal(0x1006, Ui);
		Bars(S.Visible, S.Visible);
		Bars(S.Hidden, S.Hidden);
		Assert.Equal(0x500, Flags);
		// Changing dimmed by itself causes exactly one more run on the UI thread.
		int runs = Activity.UiThreadRuns;
		ApplicationChrome.dimmed = true;
		Assert.Equal(runs + 1, Activity.UiThreadRuns);
		Assert.Equal(0x1007, Ui);
	}

	[Fact]
	public void AThrowKeepsGoingShrinkingBySpeedDecayThenStops()
	{
		Play.Scene("UICamera 0 0", "CNThrowableTouchpad 0 0 _speedDecay=0.5 _isAlwaysNormalized=false");
		CNThrowableTouchpad pad = Play.Find<CNThrowableTouchpad>();
		List<Vector3> moves = new List<Vector3>();
		pad.ControllerMovedEvent += (v, c) => moves.Add(v);
		Play.Do("drag 900 100 1100 100 10");
		// With normalization off, the 200-pixel drag in 10 steps is expected to give x = 20 * 10 /
		// 720, about 0.278.
		Assert.Equal(20 * 10f / 720, moves[0].x, 4);
		Vector2 thrown = pad.CurrentAxisValues;
		Play.Do("wait 1");
		// Each frame multiplies the thrown value by _speedDecay, here 0.5, and 20 frames later it
		// has reached zero.
		Assert.Equal(thrown * 0.5f, pad.CurrentAxisValues);
		Play.Do("wait 20");
		Assert.Equal(Vector2.zero, pad.CurrentAxisValues);
	}
}
