/*
 * Game-over popup that plays its music on Start. Its buttons play a click, hide the popup, then
 * reload the scene or load the home scene.
 */
using UnityEngine;

public class GameOver : BaseUIManager {

    private void Start () {
        SoundManager.Instance.playSfx("music_game_over");
    }

    public void OnReplayClick(){
        SoundManager.Instance.playSfx("click");
		PrefManager.MissionShowed (false);
        Hide (() => {
            Utils.ReloadCurrentScence();
        });
    }

	public void OnHomeClick(){
		SoundManager.Instance.playSfx("click");
		Hide (() => {
            Application.LoadLevel ("HomeScene");
        });
	}
}
