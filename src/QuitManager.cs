/// <summary>
/// Two-button popup whose Yes and No hide it, then pass the pressed button to the registered
/// callback.
/// </summary>
public class QuitManager : BaseUIManager {

	public void OnYesClick(){
		SoundManager.Instance.playSfx ("click");
        Hide(() => {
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
