/*
 * Draws a centred column of IMGUI test buttons that drive the BPFacebook singleton: login, invite,
 * post a screenshot directly or through the preview window, post a feed entry, and open the native
 * friend selector. Each action button passes a callback that only logs the reported action and
 * state; the selector one also logs the message. The buttons work in any order, since each
 * BPFacebook method handles login and permissions itself.
 */
using UnityEngine;

public class BPFacebookExample : MonoBehaviour {
    static FacebookTaskFinishDelegate onTaskInviteFriendCallback;
	static FacebookTaskFinishDelegate onTaskPostScreenShotCallback;
	static FacebookTaskFinishDelegate onTaskPostScreenShotWindowCallback;
	static FacebookTaskFinishDelegate onTaskPostFeed;
	static FacebookTaskFinishDelegate onTaskOpenFriendSelector;
	void Start () {
		GameConfig gameConfiggConfig = GameContext.Instance.gameConfig;
	}

	void OnGUI()
	{
		
		// Buttons are stacked downward: button n, counting from 0, sits at y = 50 + n × 60. For
		// example, PostFeed, the fifth, is at 290.
		int buttonWidth =200;
		int buttonHeight = 50;
		int yButton = 50;
		int ySpace = 10;
		int numButton = 0;
		if(GUI.Button(new Rect(Screen.width/2 - buttonWidth/2 , yButton,buttonWidth,buttonHeight),"Login"))
		{
			BPDebug.LogMessage("Logging...");
			// Login is a coroutine, so it must go through StartCoroutine; here it runs on this
			// component rather than on the singleton.
			StartCoroutine(BPFacebook.Instance.Login());
		}
		numButton++;
		if(GUI.Button(new Rect(Screen.width/2 - buttonWidth/2 ,yButton+ numButton * (buttonHeight+ySpace),buttonWidth,buttonHeight),"Invite"))
		{
			BPFacebook.Instance.InviteFriend(
				(action,state,message)=>{
				BPDebug.LogMessage(action.ToString()+state.ToString());
			});
		}
		numButton++;
		if(GUI.Button(new Rect(Screen.width/2 - buttonWidth/2 ,yButton+ numButton * (buttonHeight+ySpace),buttonWidth,buttonHeight),"PostScreenShot"))
		{
			BPFacebook.Instance.PostScreenShot("You can do it as me? :D",
			(action,state,message)=>{
				BPDebug.LogMessage(action.ToString()+state.ToString());
			});
		}
		numButton++;
		if(GUI.Button(new Rect(Screen.width/2 - buttonWidth/2 ,yButton+ numButton * (buttonHeight+ySpace),buttonWidth,buttonHeight),"PostScreenShotWindow"))
		{
			BPFacebook.Instance.PostScreenShotWindow("Jonh have complete this level? :D",
				(action,state,message)=>{
				BPDebug.LogMessage(action.ToString()+state.ToString());
			});
		}
		numButton++;
		if(GUI.Button(new Rect(Screen.width/2 - buttonWidth/2 ,yButton+ numButton * (buttonHeight+ySpace),buttonWidth,buttonHeight),"PostFeed"))
		{
			BPFacebook.Instance.PostFeed( 
			"Woo! You should play this game! It's so great",
			"postfeed_Name",
			"postfeed_description", 
			"https://play.google.com/store/apps/details?id=com.outfit7.mytalkingtomfree",
			"http://www.museumofplay.org/sites/default/files/press/kits/2014/05/Game%20Time%20Logo%20Crop.jpg",
			(action,state,message)=>{
				BPDebug.LogMessage(action.ToString()+state.ToString());
			}
			);
		}
		numButton++;
		if(GUI.Button(new Rect(Screen.width/2 - buttonWidth/2 ,yButton+ numButton * (buttonHeight+ySpace),buttonWidth,buttonHeight),"Open Friend Selector"))
		{
			BPFacebook.Instance.OpenNativeSelector("Select friend to invite","Yeah! Many fun to play this game :)",
			(action,state,message)=>{
				BPDebug.LogMessage(action.ToString()+state.ToString()+ message);
			});
		}
	}
}
