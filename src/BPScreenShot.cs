/*
 * Preview popup for a captured screenshot, with a label holding the message text. Each button
 * hides it, then reports Yes or No.
 */
using UnityEngine;

public class BPScreenShot : BaseUIManager {

	public UITexture screenTexture;
	public UILabel userInput;
	public void SetScreenTexture(Texture2D tex)
	{
		screenTexture.mainTexture = tex;
	}
	public void OnInputTextChange()
	{
	}
	public void OnClickYes()
	{
		Hide(()=>{
			DispatchTweenForButtonFinishEvent(ButtonName.Yes);
		});
	}
	public void OnClickNo()
	{
		Hide(()=>{
			DispatchTweenForButtonFinishEvent(ButtonName.No);
		});
	}
}
