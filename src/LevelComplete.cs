/*
 * Level-complete popup. ShowStars shows the popup and, once its tween ends, reveals the earned
 * stars one by one and fills in the coin, score and level labels. Each button plays a click, hides
 * the popup, then advances to the next level, sometimes after a share, a rate prompt or a store
 * page.
 */
using System.Collections;
using UnityEngine;

public class LevelComplete : BaseUIManager  {

	public UILabel scoreLabel;
	public UILabel coinReward;
	public UILabel level;
	public UITweener[] stars;

    public void ShowStars (int numberStar, int numberCoin, int score, int moreLifeByCoin, int moreLifeByScore) {
        Show(() => {
            StartCoroutine(AnimateShow(numberStar, numberCoin, score, moreLifeByCoin, moreLifeByScore));
        });
    }

    /// <summary>
    /// Stars appear 0.6 s apart, the first at once. Because i is incremented before the sound
    /// plays, the sounds are star_1, star_2 and so on. numberStar must not exceed stars.Length.
    /// </summary>
    private IEnumerator AnimateShow (int numberStar, int numberCoin, int score, int moreLifeByCoin, int moreLifeByScore) {
        int i = 0;
        while (i < numberStar) {
            if (i != 0) {
                yield return new WaitForSeconds(0.6f);
            }
            stars[i].gameObject.SetActive(true);
            stars[i].PlayForward();
            ++i;
            SoundManager.Instance.playSfx("star_" + i);
        }
        yield return new WaitForSeconds(0.6f);
        coinReward.gameObject.SetActive(true);
        coinReward.text = numberCoin.ToString() + " coins : " + moreLifeByCoin + " lifes";
        scoreLabel.gameObject.SetActive(true);
        scoreLabel.text = score.ToString() + " score : " + moreLifeByScore + " lifes";
        level.text = "Level " + PrefManager.GetCurrentLevel().ToString();
    }

    public void ShowAdmob () {
    }

	public void OnFacebookClick(){
		SoundManager.Instance.playSfx("click");
		BPFacebook.Instance.PostScreenShot("King of platform game (Old School game with new experience) Download for FREE https://play.google.com/store/apps/details?id=com.example.platformgame", (action, state, message) => {
			// On a successful share, an analytics event is sent and an info popup opens whose
			// button triggers the hide. A failed result for this action does nothing. Any other
			// action hides the popup and advances.
			if (action == FacebookAction.PostScreenShot) {
				if (state == TaskState.Success) {
					GoogleAnalyticManager.Instance.ReportEvent(EventCategory.Facebook, "ShareSuccessAt: " + PrefManager.GetCurrentLevel());
					Utils.ShowPopup("Share facebook success", (button) => {
						Hide (() => {
							LoadNextLevel();
						});
					});
				}
			} else {
				Hide (() => {
					LoadNextLevel();
				});
			}
		});
	}

	public void OnContinousClick(){
		SoundManager.Instance.playSfx("click");
		Hide(() => {
			// Without a network connection, the rate prompt is skipped.
			if(!BPNetworkUtils.IsNetworkAvailable){
				LoadNextLevel();
			} else {
				Utils.ShowRate(() => {
					LoadNextLevel();
				});
			}
		});
	}

	private void Start(){
		SoundManager.Instance.stopMusic ();
		SoundManager.Instance.playSfx ("music_level_complete");
	}

    public void OnRateClick () {
        SoundManager.Instance.playSfx("click");
        Hide(() => {
            Application.OpenURL("market://details?id=com.example.platformadventure");
            LoadNextLevel();
        });
    }

    /// <summary>
    /// Saves the incremented level first, then loads the scene named from the saved value; for
    /// example, level 3 loads LevelNew4.
    /// </summary>
    private void LoadNextLevel () {
        PrefManager.SaveCurrentLevel(PrefManager.GetCurrentLevel() + 1);
        Application.LoadLevel("LevelNew" + PrefManager.GetCurrentLevel());
    }
}
