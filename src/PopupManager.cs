/*
 * General message popup. ShowPopup sets the text and shows the popup. Yes and No hide it, then
 * pass the pressed button to the registered callback.
 */
using UnityEngine;

public class PopupManager : BaseUIManager {

    public UILabel content;

    public void ShowPopup (string content) {
        this.content.text = content;
        Show(null);
    }

	public void OnYesClick(){
		SoundManager.Instance.playSfx ("click");
		Hide (() => {
            DispatchTweenForButtonFinishEvent(ButtonName.Yes);
        });
	}

	public void OnNoClick() {
		SoundManager.Instance.playSfx ("click");
		Hide(() => {
            DispatchTweenForButtonFinishEvent(ButtonName.No);
        });
	}
}
