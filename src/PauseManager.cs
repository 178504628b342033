/*
 * Pause popup that sets the time scale to 0 once its show tween finishes. Every button restores
 * the time scale to 1 before hiding the popup.
 */
using UnityEngine;
using System;

public class PauseManager : BaseUIManager {

    public override void Show (Action callbackWhenFinish) {
        // Time stops only after the show tween ends, and any FadeEffect object is destroyed at
        // that same point.
        base.Show(() => {
            if (callbackWhenFinish != null) {
                callbackWhenFinish();
            }
            FadeEffect fadeEffect = FindObjectOfType<FadeEffect>();
            if (fadeEffect != null) {
                GameObject.Destroy(fadeEffect.gameObject);
            }
            Time.timeScale = 0;
        });
    }

	public void OnClickResume () {
		SoundManager.Instance.playSfx ("click");
		Time.timeScale = 1;
		Hide(null);
	}

	public void OnClickReplay () {
		SoundManager.Instance.playSfx ("click");
		Time.timeScale = 1;
		Hide(() => {
            Application.LoadLevel ("LevelNew" + PrefManager.GetCurrentLevel ());
		});
	}

	public void OnClickHome () {
		SoundManager.Instance.playSfx ("click");
        // Cancels any pending ReloadScene invoke on GameManager before the home scene loads.
        GameManager.Instance.CancelInvoke("ReloadScene");
		Time.timeScale = 1;
		Hide(() => {
			Application.LoadLevel ("HomeScene");
		});
	}
}
