using UnityEngine;
using System;

public class Utils {

	public static void ShowPause () {
		BPUtils.FindOrLoadResource<PauseManager>("PauseManager").Show(null);
	}

	/// <summary>
	/// The callback hears which button closed the popup, once it is hidden.
	/// </summary>
	public static void ShowPopup (string content, Action<ButtonName> onButtonClick) {
		PopupManager popup = BPUtils.FindOrLoadResource<PopupManager>("PopupManager");
		popup.RegisterTweenForButtonFinish(onButtonClick);
		popup.ShowPopup(content);
	}

	/// <summary>
	/// Asks for a rating; Yes opens the store page. The callback runs after either answer.
	/// </summary>
	public static void ShowRate (Action callback) {
		ShowPopup("Do you enjoy the game? Please rate it!", (button) => {
			if (button == ButtonName.Yes) {
				Application.OpenURL("market://details?id=com.example.platformadventure");
			}
			callback();
		});
	}

	public static void ReloadCurrentScence () {
		Application.LoadLevel(Application.loadedLevelName);
	}

	public static void RegisterTweenFinishListener (UITweener tween, Action callback) {
		EventDelegate.Add(tween.onFinished, () => callback());
	}
}
