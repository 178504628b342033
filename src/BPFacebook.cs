/*
 * Wraps the Facebook SDK in one persistent singleton component that logs in, asks for the
 * user_friends or publish_actions permission, then posts screenshots or feed entries or sends app
 * requests. A request made before login or before its permission is granted stores its arguments
 * in fields, sets actionAfterLogin and starts a login coroutine. Once the login or the
 * /me/permissions check succeeds, DoActionOnLoginFinish calls the same public method again with
 * the stored values. Every outcome goes to the one shared onTaskFinishCallback, which each public
 * action overwrites with the callback passed in (InviteFriend and OpenNativeSelector skip a null
 * one). The login coroutines wait until FB.Init, started in Awake, has completed.
 */
using UnityEngine;
using System.Collections;
using Facebook;
using System.Collections.Generic;
using System.Linq;
using System;
/// <summary>
/// Signature of every completion report: which action finished, how it ended, and a short text or
/// the raw SDK response text.
/// </summary>
public delegate void FacebookTaskFinishDelegate(FacebookAction action, TaskState state = TaskState.Success, string message = "");
/// <summary>
/// None must stay distinct from Login, since OnLoginSuccess replays any deferred action other
/// than Login.
/// </summary>
public enum FacebookAction
{
	Login,
	Init,
	PostScreenShot,
	PostScreenShotWindow,
	PostFeed,
	InviteFriend,
	InviteFriendSelector,
	None,
	AutoInviteFriend
}

public class BPFacebook : MonoBehaviour {
	/// <summary>
	/// Graph API version prefix, used only in the invitable_friends request path.
	/// </summary>
	const string apiVersion = "v2.3";
	/// <summary>
	/// Action to replay after login. Its default is Login, the first enum member, so a plain Login
	/// before any request replays nothing. DoActionOnLoginFinish resets it to None after each
	/// replay.
	/// </summary>
	private FacebookAction actionAfterLogin;
	/// <summary>
	/// Stays null until the first invitable-friends fetch, and null is InviteFriend's signal to
	/// fetch. After that the id, name and avatar lists stay parallel by index.
	/// </summary>
	private ArrayList inviteFriend_friendIds ; 
	private ArrayList inviteFriend_names = new ArrayList(); 
	private ArrayList inviteFriend_avatar = new ArrayList();
	/// <summary>
	/// Start of the next 50-entry window shown by OpenFriendSelector; it wraps to 0 once it passes
	/// the end of the list.
	/// </summary>
	private int inviteFriend_index;
	private string inviteFriend_nextPage = string.Empty;
	private string inviteFriend_title = "Invite Friend";
	private string inviteFriend_message = "Hi friend, This is great game to play";
	/// <summary>
	/// These fields hold arguments for DoActionOnLoginFinish to replay once the publish permission
	/// is granted.
	/// </summary>
	private string postScreenshot_content = string.Empty;
	private string postFeed_message = string.Empty;
	private string postFeed_name = string.Empty;
	private string postFeed_description = string.Empty;
	private string postFeed_link= string.Empty ;
	private string postFeed_picture =string .Empty;
	private int offset;
	private string friendSelector_title;
	private string friendSelector_message;

	/// <summary>
	/// In-memory grant flag, set when a permissions check finds publish_actions granted.
	/// PostScreenShotWindow and PostFeed gate on it, while PostScreenShot reads the persisted
	/// preference.
	/// </summary>
	private bool publishActionPermissed;
	/// <summary>
	/// Gates OpenNativeSelector and starts false in each run.
	/// </summary>
	private bool userFriendsPermissed;
	private bool isInit = false;
	private FacebookTaskFinishDelegate onTaskFinishCallback;

	private static BPFacebook instance;
	/// <summary>
	/// Lazily creates a GameObject named [BPFacebook] that survives scene loads and adds this
	/// component to it, whose Awake then starts FB.Init.
	/// </summary>
	public static BPFacebook Instance {
		get{
			if(instance == null) {
				GameObject go = new GameObject("[BPFacebook]");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<BPFacebook>();
			}
			return instance;
		}
	}
	// Use this for initialization
	void Awake ()
	{
		// Runs as soon as AddComponent attaches the component. OnInitComplete sets isInit, which
		// the login coroutines poll.
		FB.Init (OnInitComplete);
	}
	/// <summary>
	/// Only stores the callback. A callback set after OnInitComplete has run misses the Init
	/// report.
	/// </summary>
	public void Init(FacebookTaskFinishDelegate onTaskFinishCallback)
	{
		this.onTaskFinishCallback = onTaskFinishCallback;
	}
	public bool IsInit {
		get {
			return isInit;
		}
	}
	private void OnInitComplete() {
		isInit = true;
		BPDebug.LogMessage ("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
		//Do facebook init finish callback
		if(onTaskFinishCallback != null)
			onTaskFinishCallback(FacebookAction.Init,TaskState.Success,"InitFinish");
	}
	/// <summary>
	/// Same effect as Init: it replaces the shared callback, which later actions may overwrite
	/// again.
	/// </summary>
	public void RegisterLoginEvent(FacebookTaskFinishDelegate onTaskCallback)
	{
		onTaskFinishCallback = onTaskCallback;
	}
	/// <summary>
	/// Polls at each frame end until init completes, then logs in without extra permissions if
	/// needed. A user who is already logged in goes straight to OnLoginSuccess, which reports Login
	/// success and replays any pending action.
	/// </summary>
	public IEnumerator Login()
	{
		while(!isInit)
			yield return new WaitForEndOfFrame();
		if(!FB.IsLoggedIn)
		{
			// Success is judged by FB.IsLoggedIn, not by the result. A failure reports result.Text
			// as the error message.
			FB.Login(string.Empty,(FBResult result)=>{
				if(FB.IsLoggedIn)
				{
					OnLoginSuccess();
				}else{
					//Action false. Dispatch Login Finish Event
					if(onTaskFinishCallback != null)
						onTaskFinishCallback(FacebookAction.Login,TaskState.Error,result.Text);
				}
				
			});
		}else{
			OnLoginSuccess();
		}
		yield return null;
	}
	private void OnLoginSuccess()
	{
		//Action success. Dispatch Login Finish Event
		if(onTaskFinishCallback != null)
			onTaskFinishCallback(FacebookAction.Login,TaskState.Success,"User login");
		
		if(actionAfterLogin != FacebookAction.Login)
		{
			DoActionOnLoginFinish();
		}	
	}
	/// <summary>
	/// A logged-out user logs in asking for user_friends. For a logged-in user, /me/permissions is
	/// checked first, and the dialog is shown again only if the grant is missing. Either way the
	/// pending action runs once the permission is granted.
	/// </summary>
	public IEnumerator LoginForUserFriend()
	{
		while(!isInit)
			yield return new WaitForEndOfFrame();
		if(!FB.IsLoggedIn)
		{
			FB.Login("user_friends",OnLoginForUserFriendsCallback);
		}else{
			//Check permission user_friends
			FB.API("/me/permissions",HttpMethod.GET,(FBResult response)=>{
				if(IsGranted(response,"user_friends"))
				{
					userFriendsPermissed =true;
					PrefManager.SetBool(PrefKey.UserFriendsPermissed,true);
					DoActionOnLoginFinish();
				}
				else{
					FB.Login("user_friends",OnLoginForUserFriendsCallback);
				}
			});
		}
		yield return null;
	}
	/// <summary>
	/// Same flow as LoginForUserFriend, for publish_actions. Both grant paths also persist the flag
	/// that PostScreenShot reads.
	/// </summary>
	public IEnumerator LoginForPushlishAction()
	{
		while(!isInit)
			yield return new WaitForEndOfFrame();
		if(!FB.IsLoggedIn)
		{
			FB.Login("publish_actions",OnLoginForPublishActionCallback);
		}else{
			//Check permission publish_actions
			FB.API("/me/permissions",HttpMethod.GET,(FBResult response)=>{
				if(IsGranted(response,"publish_actions"))
				{
					publishActionPermissed =true;
					PrefManager.SetBool(PrefKey.PublishActionPermissed,true);
					DoActionOnLoginFinish();
				}
				else{
					FB.Login("publish_actions",OnLoginForPublishActionCallback);
				}
			});
		}
		yield return null;
	}
	/// <summary>
	/// True when the /me/permissions answer lists the permission with the status granted; a declined
	/// one is listed too.
	/// </summary>
	bool IsGranted(FBResult response, string permission)
	{
		// MiniJSON yields Dictionary<string, object> for objects and List<object> for arrays. A
		// body that is not an object, or has no data key, counts as not granted.
		Dictionary<string, object> dict = Facebook.MiniJSON.Json.Deserialize(response.Text) as Dictionary<string, object>;
		if(dict == null || !dict.ContainsKey("data"))
			return false;
		// Example: data [{permission: publish_actions, status: declined}] gives false for
		// publish_actions; the same entry with status granted gives true.
		return ((List<object>)dict["data"]).Cast<Dictionary<string, object>>().Any(p => (string)p["permission"] == permission && (string)p["status"] == "granted");
	}
	/// <summary>
	/// Runs when the login dialog closes, whatever its result. It rechecks /me/permissions rather
	/// than the result, and a missing grant is reported as PermisionNotPermitted under the Login
	/// action.
	/// </summary>
	void OnLoginForUserFriendsCallback(FBResult result)
	{
		FB.API("/me/permissions",HttpMethod.GET,(FBResult response)=>{
			if(IsGranted(response,"user_friends"))
				{
					userFriendsPermissed =true;
					DoActionOnLoginFinish();
				}
				else{
					//Action false. Dispatch Login Finish Event
					if(onTaskFinishCallback != null)
						onTaskFinishCallback(FacebookAction.Login,TaskState.PermisionNotPermitted,"Don't have permission");
				}
		});
	}
	/// <summary>
	/// Publish counterpart of OnLoginForUserFriendsCallback; it also persists the grant.
	/// </summary>
	void OnLoginForPublishActionCallback(FBResult result)
	{
		FB.API("/me/permissions",HttpMethod.GET,(FBResult response)=>{
			if(IsGranted(response,"publish_actions"))
				{
					publishActionPermissed =true;
					PrefManager.SetBool(PrefKey.PublishActionPermissed,true);
					DoActionOnLoginFinish();
				}
				else{
					//Action false. Dispatch Login Finish Event
					if(onTaskFinishCallback != null)
						onTaskFinishCallback(FacebookAction.Login,TaskState.PermisionNotPermitted,"Don't have permission");
				}
		});
	}
	/// <summary>
	/// Calls the pending action's public method with the stored arguments and the current shared
	/// callback. When the replay comes from the matching permission path, the flag is already set,
	/// so the call takes its direct branch instead of starting another login. Login, None, Init and
	/// AutoInviteFriend fall through to the reset.
	/// </summary>
	void DoActionOnLoginFinish()
	{
		switch(actionAfterLogin)
		{
			case FacebookAction.PostScreenShot:
				PostScreenShot(postScreenshot_content,onTaskFinishCallback);
				break;
			case FacebookAction.PostScreenShotWindow:
				PostScreenShotWindow(postScreenshot_content,onTaskFinishCallback);
				break;
			case FacebookAction.InviteFriend:
				InviteFriend(onTaskFinishCallback); 
				break;
			case FacebookAction.PostFeed:
				PostFeed(postFeed_message,postFeed_name,postFeed_description,postFeed_link,postFeed_picture,onTaskFinishCallback);
				break;
			case FacebookAction.InviteFriendSelector:
				OpenNativeSelector(friendSelector_title,friendSelector_message,onTaskFinishCallback);
				break;
		}
		// Reset to None, not Login, so later successful logins still enter DoActionOnLoginFinish,
		// which then does nothing.
		actionAfterLogin = FacebookAction.None;
	}
	#region Invite Friend
	/// <summary>
	/// A logged-out user first logs in, then this call is replayed. A logged-in user with no list
	/// yet gets one fetch of the invitable friends (limit 5000), and the selector opens from the
	/// response. Once the list exists, each call opens the next window.
	/// </summary>
	public void InviteFriend(FacebookTaskFinishDelegate onActionFinishCallback)
	{
		if(onActionFinishCallback != null)
		{
			onTaskFinishCallback = onActionFinishCallback;
		}
		if(!FB.IsLoggedIn)
		{
			actionAfterLogin = FacebookAction.InviteFriend;
		
			StartCoroutine(Login());
		}
		else if(inviteFriend_friendIds == null){
			// The lists are created before the request returns. A second call while it is in
			// flight therefore sees an empty list and opens the native selector.
			inviteFriend_friendIds = new ArrayList();
			inviteFriend_names = new ArrayList();
			inviteFriend_avatar = new ArrayList();
			FB.API("/"+apiVersion+"/me/invitable_friends?limit=5000",HttpMethod.GET,GetListFriendCallBack);
		}
		else 
		{
			OpenFriendSelector();
		}
	}
	/// <summary>
	/// Appends id, name and picture.data.url from each entry of data[] at the same index of the
	/// three lists, then shows the first window. An error is reported and leaves the lists empty
	/// but non-null, so later calls open the native selector instead of fetching again.
	/// </summary>
	public void GetListFriendCallBack(FBResult result)
	{
		if(!string.IsNullOrEmpty(result.Error))
		{
			onTaskFinishCallback(FacebookAction.InviteFriend,TaskState.Error,result.Text);
		}else{
			Dictionary<string, object>  dict = Facebook.MiniJSON.Json.Deserialize( result.Text)  as Dictionary<string,object>;
			
			List<object> users = (List<object>)dict ["data"];
			for(int i=0;i<users.Count;i++)
			{
				Dictionary<string, object> user = (Dictionary<string, object>)users[i];
				string id = (string)user["id"];
				string name = (string)user["name"];
				inviteFriend_names.Add(name);
								
				Dictionary<string, object>  picture = (Dictionary<string, object>)user["picture"] ;
				Dictionary<string, object>  pic_data = (Dictionary<string, object>)picture["data"] ;
				string pic_url = (string)pic_data["url"];
				inviteFriend_avatar.Add(pic_url);
				
				inviteFriend_friendIds.Add(id);
			}
			OpenFriendSelector();
		}
	}
	/// <summary>
	/// Copies up to 50 entries starting at inviteFriend_index, then advances the index by 50,
	/// wrapping to 0 past the end. Example: with 120 friends, calls show entries 0-49, 50-99,
	/// 100-119, then 0-49 again.
	/// </summary>
	void OpenFriendSelector()
	{
		if(inviteFriend_friendIds.Count > 0)
		{
			PrefManager.SetBool(PrefKey.CanAutoInviteFriend,true);
			ArrayList idListToShow = new ArrayList();
			ArrayList nameListToShow = new ArrayList();
			ArrayList avatarListToShow = new ArrayList();
			int maxFriendToInvite = 15;
			//Get first 50
			int max = 50;
			int index = 0;
		
			for(int i=0;i< max;i++)
			{
				index = i+inviteFriend_index;
				if(index < inviteFriend_friendIds.Count)
				{
					idListToShow.Add(inviteFriend_friendIds[index]);
					nameListToShow.Add(inviteFriend_names[index]);
					avatarListToShow.Add(inviteFriend_avatar[index]);
				}
			}
			//Increase friendlist show next time
			inviteFriend_index+= max;
			//Check if friend list is end, back to start
			if(inviteFriend_index >= inviteFriend_friendIds.Count)
				inviteFriend_index = 0;
			// While this is false, each window goes straight to an app request addressed to its
			// first 15 ids.
			bool useCustomFriendSelector = false;
			if(useCustomFriendSelector) {
				OpenCussomSelector(idListToShow,nameListToShow,avatarListToShow,maxFriendToInvite);
			}else{
				ArrayList friendToSend = new ArrayList();
				for(int i=0;i<maxFriendToInvite && i<idListToShow.Count;i++)
				{
					friendToSend.Add(idListToShow[i]);
				}
				CallAppRequest(friendToSend);
			}
		}
		else{
			// With no invitable friends, this falls back to the SDK's own friend picker with fixed
			// texts.
			OpenNativeSelector("Select Friend","Hello fans of Super Mario Bros",onTaskFinishCallback);
		}
	}
	/// <summary>
	/// On success, the request is sent only when at least maxFriendToInvite ids were picked. With
	/// fewer, a popup appears: Yes reopens the same list with the same arguments, and the other
	/// button reports Cancel. A non-success result is passed on unchanged.
	/// </summary>
	void OpenCussomSelector(ArrayList friendToShow,ArrayList friendNameToShow,ArrayList friendAvatarToShow,int maxFriendToInvite)
	{
		BPCustomFriend.Instance.LoadAllFriends(friendToShow,friendNameToShow,friendAvatarToShow,(taskState,message,listToSends)=>{
			if(taskState == TaskState.Success)
			{
				if(listToSends.Count >=maxFriendToInvite)
				{
					CallAppRequest(listToSends);
				}
				else{
					Utils.ShowPopup("You must select at least "+maxFriendToInvite+" friends to play the game",(ButtonName name)=>{
						if(name == ButtonName.Yes)
						{
							OpenCussomSelector(friendToShow,friendNameToShow,friendAvatarToShow,maxFriendToInvite);
						}else{
							onTaskFinishCallback(FacebookAction.InviteFriend,TaskState.Cancel,"User cancel");
						}
					});
				}
			}else{
				onTaskFinishCallback(FacebookAction.InviteFriend,taskState,message);
			}
		});
	}
	/// <summary>
	/// Addresses the dialog to exactly these ids, with maxRecipients equal to their count. An empty
	/// list gives a zero-length array and a maximum of 0.
	/// </summary>
	void CallAppRequest(ArrayList friendIdList)
	{
		string[] friendIds = null;
		int friendToInviteNum =0; 
		
		friendToInviteNum = friendIdList.Count;
		friendIds = new string[friendToInviteNum];
		for(int i=0;i<friendToInviteNum;i++)
		{
			friendIds[i] = (string)friendIdList[i];
		}
		FB.AppRequest(
			inviteFriend_message,
			friendIds,
			null,
			null,
			friendToInviteNum,
			"",
			inviteFriend_title,
			OnAppRequestCallback
			);
	}
	/// <summary>
	/// Substring tests on the raw text, in order: an SDK error or the word error means Error,
	/// cancelled means Cancel, and request together with to means Success. A text that matches none
	/// of these reports nothing.
	/// </summary>
	void OnAppRequestCallback(FBResult result)
	{
		if(onTaskFinishCallback != null)
		{
			if(!string.IsNullOrEmpty(result.Error) || result.Text.Contains("error"))
			{
				onTaskFinishCallback(FacebookAction.InviteFriend,TaskState.Error,result.Text);
			}else if(result.Text.Contains("cancelled")){
				onTaskFinishCallback(FacebookAction.InviteFriend,TaskState.Cancel,result.Text);
			}else if(result.Text.Contains("request") && result.Text.Contains("to")){
				onTaskFinishCallback(FacebookAction.InviteFriend,TaskState.Success,result.Text);
			}
		}
	}
	#endregion

	#region PostPhoto
	/// <summary>
	/// Without the in-memory grant, this stores the default text and defers to the permission
	/// login. With it, the screen is captured and previewed. Yes uploads the PNG to /me/photos with
	/// the typed text, or with the default text when the field is empty or still holds its
	/// placeholder.
	/// </summary>
	public void PostScreenShotWindow(string defaultConftent, FacebookTaskFinishDelegate onActionFinishCallback)
	{
		onTaskFinishCallback = onActionFinishCallback;
		postScreenshot_content = defaultConftent;
		if(!publishActionPermissed)
		{
			actionAfterLogin = FacebookAction.PostScreenShotWindow;
			StartCoroutine(LoginForPushlishAction());
		}else{
			StartCoroutine(TakeScreenShot((tex)=>{
				BPScreenShot popup = BPUtils.FindOrLoadResource<BPScreenShot>("BPScreenShot");
				popup.SetScreenTexture(tex);
				popup.RegisterTweenForButtonFinish((button)=>{
					if(button == ButtonName.Yes)
					{
						WWWForm wwwForm = new WWWForm();
						wwwForm.AddBinaryData("image",tex.EncodeToPNG());
						wwwForm.AddField("message",popup.userInput.text == string.Empty || popup.userInput.text == "Type something here" ? postScreenshot_content : popup.userInput.text );
						FB.API("/me/photos", HttpMethod.POST, PostPhotoCallBack, wwwForm);
					}
					// Runs after either button; on Yes the PNG bytes are already encoded by this
					// point.
					Destroy(tex);
				});
				popup.Show(null);
				
			}));
		}
		
	}
	/// <summary>
	/// Same upload without the preview. A grant persisted in an earlier session posts at once. The
	/// texture is destroyed right after encoding, before the request is sent.
	/// </summary>
	public void PostScreenShot(string content, FacebookTaskFinishDelegate onActionFinishCallback)
	{
		onTaskFinishCallback = onActionFinishCallback;
		if( !PrefManager.GetBool(PrefKey.PublishActionPermissed,false))
		{
			postScreenshot_content = content;
			actionAfterLogin = FacebookAction.PostScreenShot;
			StartCoroutine(LoginForPushlishAction());
		}else{
			StartCoroutine(TakeScreenShot((tex)=>{
				WWWForm wwwForm = new WWWForm();
				wwwForm.AddBinaryData("image",tex.EncodeToPNG());
				Destroy(tex);
				wwwForm.AddField("message",content);
				FB.API("/me/photos", HttpMethod.POST, PostPhotoCallBack, wwwForm);
			}));
		}
		
	}
	/// <summary>
	/// Both posting methods report under PostScreenShot. Success needs both id and post_id in the
	/// text, and unmatched text reports nothing.
	/// </summary>
	void PostPhotoCallBack(FBResult result)
	{
		if(!string.IsNullOrEmpty(result.Error) || result.Text.Contains("error"))
		{
			onTaskFinishCallback(FacebookAction.PostScreenShot,TaskState.Error,result.Text);
		}else if(result.Text.Contains("cancelled")){
			onTaskFinishCallback(FacebookAction.PostScreenShot,TaskState.Cancel,result.Text);
		}else if(result.Text.Contains("id") && result.Text.Contains("post_id")){
			onTaskFinishCallback(FacebookAction.PostScreenShot,TaskState.Success,result.Text);
		}
	}
	/// <summary>
	/// Waiting for the end of the frame lets ReadPixels copy the finished frame. The caller owns
	/// the returned texture and has to Destroy it, as both posting methods do.
	/// </summary>
	public IEnumerator TakeScreenShot(System.Action<Texture2D> successCallback)
	{
		yield return new WaitForEndOfFrame();
		Screen.fullScreen = true;
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D(width,height,TextureFormat.RGB24,false);
		
		//Add read data to tex
		tex.ReadPixels(new Rect(0,0,width,height),0,0);
		// ReadPixels fills only the CPU-side copy; Apply uploads it so the preview can display it.
		tex.Apply();
		if( successCallback != null)
			successCallback(tex);
	}
	#endregion
	
	#region Post Feed
	/// <summary>
	/// Stores the five fields for replay when the in-memory grant is missing; otherwise they are
	/// posted as form fields to /me/feed.
	/// </summary>
	public void PostFeed(string message,string name,string description, string link, string picture, FacebookTaskFinishDelegate onActionFinishCallback)
	{
		onTaskFinishCallback = onActionFinishCallback;
		if(! publishActionPermissed)
		{
			postFeed_message = message;
			postFeed_name =name;
			postFeed_description = description;
			postFeed_link = link;
			postFeed_picture =  picture;
			actionAfterLogin = FacebookAction.PostFeed;
			StartCoroutine(LoginForPushlishAction());
		}
		else{
			Dictionary<string,string> feedData = new Dictionary<string, string>();
			feedData.Add("message",message);
			feedData.Add("name",name);
			feedData.Add("description",description);
			feedData.Add("link",link);
			feedData.Add("picture",picture);
			FB.API("/me/feed",HttpMethod.POST,PostFeedCallback,feedData);
		}
	}
	void PostFeedCallback(FBResult result)
	{
		BPDebug.LogMessage(result.Text);
		if(!string.IsNullOrEmpty(result.Error) || result.Text.Contains("error"))
		{
			onTaskFinishCallback(FacebookAction.PostFeed,TaskState.Error,result.Text);
		}else if(result.Text.Contains("id")){
			onTaskFinishCallback(FacebookAction.PostFeed,TaskState.Success,result.Text);
		}else if(result.Text.Contains("cancelled")){
			onTaskFinishCallback(FacebookAction.PostFeed,TaskState.Cancel,result.Text);
		}
	}
	#endregion

	#region Open Friend Native Selector
	/// <summary>
	/// Opens the SDK request dialog with no fixed recipients, gated on user_friends. Title and
	/// message are stored first so DoActionOnLoginFinish can replay the call. With the fixed
	/// locals, filters, excludeIds and maxRecipients all end up null.
	/// </summary>
	public void OpenNativeSelector(string title, string message,FacebookTaskFinishDelegate onActionFinishCallback)
	{
		friendSelector_title = title;
		friendSelector_message = message;

		string[] filters = new string[] { "None (default)", "app_users", "app_non_users" };
		int selectedFilterIndex = 0;
		
        List<string> customFilterNames = new List<string>();
        List<string> customFilterUsers = new List<string>();
		int numCustomFilters = 0;
		
		string data = "{}";
		
		string inExcludeIds = string.Empty;
		string defaultIds =string.Empty ;
		string defaultMax = string.Empty;

		if (onActionFinishCallback != null) {
			onTaskFinishCallback = onActionFinishCallback;
		}
		if (!userFriendsPermissed)
		{
			actionAfterLogin = FacebookAction.InviteFriendSelector;
			StartCoroutine(LoginForUserFriend());
		}else{
			int? max;
			max = null;
			if (defaultMax != string.Empty)
			{
				try
				{
					max = int.Parse(defaultMax);
				}
				catch (Exception ex)
				{
					onActionFinishCallback(FacebookAction.InviteFriendSelector,TaskState.Error,ex.Message);
				}
			}
			
			string[] inExcludeIdArray = inExcludeIds == string.Empty ? null : inExcludeIds.Split(',');
			
			List<object> filtersArray = new List<object>();
			if (selectedFilterIndex > 0)
			{
				filtersArray.Add(filters[selectedFilterIndex]);
			}
			
			if (numCustomFilters > 0)
            {
                for(int i = 0; i< numCustomFilters; ++i)
                {
				    filtersArray.Add(new FBAppRequestsFilterGroup(customFilterNames[i], customFilterUsers[i].Split(',').ToList()));
                }
			}

			FB.AppRequest(
				message: friendSelector_message,
				to: null,
				filters: filtersArray.Count > 0 ? filtersArray : null,
				excludeIds: inExcludeIdArray,
				maxRecipients: max,
				data: data,
				title: friendSelector_title,
				callback: InviteFriendSelectorCallback);
		}
		
	}
	public void InviteFriendSelectorCallback(FBResult result)
	{
		BPDebug.LogMessage(result.Text);
		if(onTaskFinishCallback != null)
		{
			// Here an SDK error string counts as Cancel. A text containing error is reported as
			// Error only if it also fails the request/to test.
			if(!string.IsNullOrEmpty(result.Error) ||result.Text.Contains("cancelled"))
			{
				onTaskFinishCallback(FacebookAction.InviteFriendSelector,TaskState.Cancel,result.Text);
			}else if(result.Text.Contains("request") && result.Text.Contains("to")){
				onTaskFinishCallback(FacebookAction.InviteFriendSelector,TaskState.Success,result.Text);
			}else if(result.Text.Contains("error")){
				onTaskFinishCallback(FacebookAction.InviteFriendSelector,TaskState.Error,result.Text);
			}
		}
	}

	#endregion
}
