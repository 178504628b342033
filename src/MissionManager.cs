/*
 * Mission popup that fills its labels with a fixed hint and the coin target, then shows itself.
 * The agree button just hides it.
 */
using UnityEngine;

public class MissionManager : BaseUIManager  {

	public UILabel coinReward;
	public UILabel content;
	
	public void ShowMission (int coinMustCollect) {
		content.text = "Try to kill enemy, collect potential coin and score. You will get more life";
		coinReward.text = coinMustCollect.ToString ();
		Show(null);
	}
	
	public void OnAgreeClick(){
		Hide (null);
	}
}
