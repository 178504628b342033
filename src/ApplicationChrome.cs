/*
 * Drives the Android status bar and navigation bar from static properties. Each setter that
 * changes a value either recomputes the window flags and system UI visibility bits or posts the
 * bar colors, and hands the work to the activity's UI thread through JNI. applyUIStatesAndroid
 * builds both bit sets from the two bar states, the dimmed flag, and whether either color differs
 * from opaque black. setFlags and setSystemUiVisibility keep the last values sent and skip
 * unchanged ones. The static constructor fills the flag fields and then runs each apply step once.
 */
using UnityEngine;
using System;

internal class ApplicationChrome
{
	/// <summary>
	/// Unknown is the starting state for both bars and adds no bits for its bar in
	/// applyUIStatesAndroid.
	/// </summary>
	public enum States
	{
		Unknown,
		Visible,
		VisibleOverContent,
		TranslucentOverContent,
		Hidden
	}

	/// <summary>
	/// These hold Android window flag bits, set in the static constructor.
	/// </summary>
	static int WINDOW_FLAG_FULLSCREEN;
	static int WINDOW_FLAG_FORCE_NOT_FULLSCREEN;
	static int WINDOW_FLAG_LAYOUT_IN_SCREEN;
	static int WINDOW_FLAG_TRANSLUCENT_STATUS;
	static int WINDOW_FLAG_TRANSLUCENT_NAVIGATION;
	static int WINDOW_FLAG_DRAWS_SYSTEM_BAR_BACKGROUNDS;

	// see http://developer.android.com/reference/android/view/View.html#SYSTEM_UI_FLAG_FULLSCREEN
	private const int VIEW_SYSTEM_UI_FLAG_VISIBLE = 0;
	private const int VIEW_SYSTEM_UI_FLAG_LOW_PROFILE = 1 << 0; // added in API level 14
	private const int VIEW_SYSTEM_UI_FLAG_HIDE_NAVIGATION = 1 << 1; // added in API level 14
	private const int VIEW_SYSTEM_UI_FLAG_FULLSCREEN = 1 << 2; // added in API level 16
	private const int VIEW_SYSTEM_UI_FLAG_LAYOUT_STABLE = 1 << 8; // added in API level 16
	private const int VIEW_SYSTEM_UI_FLAG_LAYOUT_HIDE_NAVIGATION = 1 << 9; // added in API level 16
	private const int VIEW_SYSTEM_UI_FLAG_LAYOUT_FULLSCREEN = 1 << 10; // added in API level 16
	private const int VIEW_SYSTEM_UI_FLAG_IMMERSIVE = 1 << 11; // added in API level 19
	private const int VIEW_SYSTEM_UI_FLAG_IMMERSIVE_STICKY = 1 << 12; // added in API level 19

	/// <summary>
	/// Opaque black. While both bar colors equal this value,
	/// WINDOW_FLAG_DRAWS_SYSTEM_BAR_BACKGROUNDS is left out of the flags.
	/// </summary>
	private const uint DEFAULT_BACKGROUND_COLOR = 0xFF000000;

	/// <summary>
	/// These hold the last values posted to the UI thread. Both start at 0, so a computed value of
	/// 0 is not sent until some other value has been sent first.
	/// </summary>
	private static int systemUiVisibilityValue = 0;
	private static int flagsValue = 0;

	/// <summary>
	/// Static field initializers, including the Unknown states and default colors below, run before
	/// this body, so the first applyUIStates sees both bars as Unknown. With dimmed false, that
	/// pass yields flags 0 and visibility 0, which equal the cached values, so nothing is posted.
	/// applyUIColors does post the two default colors.
	/// </summary>
	static ApplicationChrome()
	{
		WINDOW_FLAG_FULLSCREEN = 0x00000400;
		WINDOW_FLAG_FORCE_NOT_FULLSCREEN = 0x00000800;
		WINDOW_FLAG_LAYOUT_IN_SCREEN = 0x00000100;
		WINDOW_FLAG_TRANSLUCENT_STATUS = 0x04000000;
		WINDOW_FLAG_TRANSLUCENT_NAVIGATION = 0x08000000;
		// As a constant this value exceeds int.MaxValue, so the cast to int needs unchecked to
		// compile.
		WINDOW_FLAG_DRAWS_SYSTEM_BAR_BACKGROUNDS = unchecked((int)0x80000000);

		applyUIStates();
		applyUIColors();
	}

	private static States _statusBarState = States.Unknown;
	private static States _navigationBarState = States.Unknown;
	private static uint _statusBarColor = DEFAULT_BACKGROUND_COLOR;
	private static uint _navigationBarColor = DEFAULT_BACKGROUND_COLOR;
	private static bool _isStatusBarTranslucent;
	private static bool _isNavigationBarTranslucent;
	private static bool _dimmed;

	public static States navigationBarState
	{
		get
		{
			return _navigationBarState;
		}
		set
		{
			// Assigning the current value is ignored, so no JNI work is queued.
			if (_navigationBarState != value)
			{
				_navigationBarState = value;
				applyUIStates();
			}
		}
	}

	public static States statusBarState
	{
		get
		{
			return _statusBarState;
		}
		set
		{
			if (_statusBarState != value)
			{
				_statusBarState = value;
				applyUIStates();
			}
		}
	}

	public static bool dimmed
	{
		get
		{
			return _dimmed;
		}
		set
		{
			if (_dimmed != value)
			{
				_dimmed = value;
				applyUIStates();
			}
		}
	}

	public static uint statusBarColor
	{
		get
		{
			return _statusBarColor;
		}
		set
		{
			if (_statusBarColor != value)
			{
				_statusBarColor = value;
				// Colors are posted first, then states are recomputed, because
				// WINDOW_FLAG_DRAWS_SYSTEM_BAR_BACKGROUNDS depends on whether either color differs
				// from DEFAULT_BACKGROUND_COLOR.
				applyUIColors();
				applyUIStates();
			}
		}
	}

	public static uint navigationBarColor
	{
		get
		{
			return _navigationBarColor;
		}
		set
		{
			if (_navigationBarColor != value)
			{
				_navigationBarColor = value;
				applyUIColors();
				applyUIStates();
			}
		}
	}

	private static void applyUIStates()
	{
		applyUIStatesAndroid();
	}

	private static void applyUIColors()
	{
		applyUIColorsAndroid();
	}

	/// <summary>
	/// Both bit sets are rebuilt from zero on each call rather than toggled, so the result always
	/// reflects the full current combination of states, colors and dimming.
	/// </summary>
	private static void applyUIStatesAndroid()
	{
		int flags = 0;
		int systemUiVisibility = 0;

		if (_dimmed)
			systemUiVisibility |= VIEW_SYSTEM_UI_FLAG_LOW_PROFILE;

		if (_navigationBarColor != DEFAULT_BACKGROUND_COLOR || _statusBarColor != DEFAULT_BACKGROUND_COLOR)
			flags |= WINDOW_FLAG_DRAWS_SYSTEM_BAR_BACKGROUNDS;

		// The status bar state maps mostly to window flags. Unknown matches no case and adds
		// nothing.
		switch (_statusBarState)
		{
		case States.Visible:
			_isStatusBarTranslucent = false;
			flags |= WINDOW_FLAG_FORCE_NOT_FULLSCREEN;
			break;

		case States.VisibleOverContent:
			_isStatusBarTranslucent = false;
			flags |= WINDOW_FLAG_FORCE_NOT_FULLSCREEN | WINDOW_FLAG_LAYOUT_IN_SCREEN;
			systemUiVisibility |= VIEW_SYSTEM_UI_FLAG_LAYOUT_FULLSCREEN;
			break;

		case States.TranslucentOverContent:
			_isStatusBarTranslucent = true;
			flags |= WINDOW_FLAG_FORCE_NOT_FULLSCREEN | WINDOW_FLAG_LAYOUT_IN_SCREEN | WINDOW_FLAG_TRANSLUCENT_STATUS;
			systemUiVisibility |= VIEW_SYSTEM_UI_FLAG_LAYOUT_FULLSCREEN;
			break;

		// Hidden leaves _isStatusBarTranslucent as it was. Hiding a bar that was
		// TranslucentOverContent therefore keeps the translucent flag, while hiding a Visible bar
		// does not.
		case States.Hidden:
			flags |= WINDOW_FLAG_FULLSCREEN | WINDOW_FLAG_LAYOUT_IN_SCREEN;
			if (_isStatusBarTranslucent)
				flags |= WINDOW_FLAG_TRANSLUCENT_STATUS;
			break;
		}

		// The navigation bar state maps mostly to view visibility bits. Only the translucent cases
		// touch window flags.
		switch (_navigationBarState)
		{
		case States.Visible:
			_isNavigationBarTranslucent = false;
			systemUiVisibility |= VIEW_SYSTEM_UI_FLAG_LAYOUT_STABLE;
			break;

		case States.VisibleOverContent:
			_isNavigationBarTranslucent = false;
			systemUiVisibility |= VIEW_SYSTEM_UI_FLAG_LAYOUT_STABLE | VIEW_SYSTEM_UI_FLAG_LAYOUT_HIDE_NAVIGATION;
			break;

		case States.TranslucentOverContent:
			_isNavigationBarTranslucent = true;
			flags |= WINDOW_FLAG_TRANSLUCENT_NAVIGATION;
			systemUiVisibility |= VIEW_SYSTEM_UI_FLAG_LAYOUT_STABLE | VIEW_SYSTEM_UI_FLAG_LAYOUT_HIDE_NAVIGATION;
			break;

		case States.Hidden:
			// Hidden uses sticky immersive mode and also sets the view fullscreen bit, so the
			// status bar is hidden through visibility as well.
			systemUiVisibility |= VIEW_SYSTEM_UI_FLAG_IMMERSIVE_STICKY | VIEW_SYSTEM_UI_FLAG_FULLSCREEN | VIEW_SYSTEM_UI_FLAG_HIDE_NAVIGATION;
			if (_isNavigationBarTranslucent)
				flags |= WINDOW_FLAG_TRANSLUCENT_NAVIGATION;
			break;
		}

		// Unity's own fullscreen mode is switched off each time these flags are applied.
		if (Screen.fullScreen)
			Screen.fullScreen = false;

		// Flags are posted before visibility. Each call is skipped when its value matches the last
		// one sent.
		setFlags(flags);
		setSystemUiVisibility(systemUiVisibility);
	}

	/// <summary>
	/// Wraps the action in a Java Runnable and posts it to the current activity's UI thread, so the
	/// action may run after this method returns.
	/// </summary>
	private static void runOnAndroidUiThread(Action target)
	{
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(target));
	}

	private static void setSystemUiVisibility(int value)
	{
		// The field is updated before posting, and the runnable reads it only when it runs. If
		// several changes arrive before it runs, it applies the latest value.
		if (systemUiVisibilityValue != value)
		{
			systemUiVisibilityValue = value;
			runOnAndroidUiThread(setSystemUiVisibilityInThread);
		}
	}

	private static void setSystemUiVisibilityInThread()
	{
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		using (AndroidJavaObject window = currentActivity.Call<AndroidJavaObject>("getWindow"))
		using (AndroidJavaObject decorView = window.Call<AndroidJavaObject>("getDecorView"))
		decorView.Call("setSystemUiVisibility", systemUiVisibilityValue);
	}

	private static void setFlags(int value)
	{
		if (flagsValue != value)
		{
			flagsValue = value;
			runOnAndroidUiThread(setFlagsInThread);
		}
	}

	/// <summary>
	/// A mask of -1 makes Window.setFlags replace every flag bit, so bits absent from flagsValue
	/// are cleared.
	/// </summary>
	private static void setFlagsInThread()
	{
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		using (AndroidJavaObject window = currentActivity.Call<AndroidJavaObject>("getWindow"))
		window.Call("setFlags", flagsValue, -1);
	}

	private static void applyUIColorsAndroid()
	{
		runOnAndroidUiThread(applyUIColorsAndroidInThread);
	}

	private static void applyUIColorsAndroidInThread()
	{
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		using (AndroidJavaObject window = currentActivity.Call<AndroidJavaObject>("getWindow"))
		{
			// The uint ARGB values are cast to the signed int that Java expects. With full alpha,
			// the result is negative under the default unchecked context.
			window.Call("setStatusBarColor", (Int32)_statusBarColor);
			window.Call("setNavigationBarColor", (Int32)_navigationBarColor);
		}
	}
}
