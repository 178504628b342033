/*
 * Runs an automatic friend-invite flow and reports each outcome to one stored callback.
 * InviteFriend initializes through BPFacebook and, when logged in, queries the Graph API for
 * invitable friends. GetListFriendCallBack collects their ids, and CallAppRequest sends one app
 * request to all of them. OnAppRequestCallback then sorts the result text into error, cancel or
 * success. The id list is recreated in InviteFriend, so the callbacks rely on that call having run
 * first.
 */
using UnityEngine;
using System.Collections;
using Facebook;
using System;
using System.Collections.Generic;



public class BPAutoFacebook : MonoBehaviour {

	private const string apiVersion = "v2.3";

	private FacebookAction actionAfterLogin;
	/// <summary>
	/// Holds the ids as strings. GetListFriendCallBack fills it and CallAppRequest reads it, and
	/// each logged-in InviteFriend call starts it empty.
	/// </summary>
	private ArrayList inviteFriend_friendIds ;
	private int inviteFriend_index;
	private int offset;

	private bool isInit = false;
	private bool userFriendsPermissed = false;

	/// <summary>
	/// Set by InviteFriend. Every report through it passes FacebookAction.AutoInviteFriend, and
	/// each call site checks it for null first.
	/// </summary>
	private FacebookTaskFinishDelegate onTaskFinishCallback;

	//Singleton: 

	private static BPAutoFacebook instance;

	public static BPAutoFacebook Instance
	{
		get{
			// Created lazily on first access on its own GameObject, which DontDestroyOnLoad keeps
			// across scene loads.
			if (instance==null)
			{
				GameObject go = new GameObject("[BPAutoFacebook]");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<BPAutoFacebook>();
			}
			return instance;
		}
	}

	//BEHAVIOR:

	public void InviteFriend(FacebookTaskFinishDelegate onActionFinishCallback)
	{
		onTaskFinishCallback = onActionFinishCallback;
		// The Init arguments are ignored here; only FB.IsLoggedIn decides whether to query friends
		// or report UserNotLoginYet.
		BPFacebook.Instance.Init(delegate(FacebookAction action, TaskState state, string message) {
			if(FB.IsLoggedIn){
				inviteFriend_friendIds= new ArrayList();
				FB.API("/" + apiVersion + "/me/invitable_friends?limit=5000", Facebook.HttpMethod.GET, GetListFriendCallBack,null);
			}
			else if(onTaskFinishCallback != null) {
				onTaskFinishCallback(FacebookAction.AutoInviteFriend, TaskState.None, "UserNotLoginYet");
			}
		});
	}

	public void GetListFriendCallBack(FBResult result)
	{
		if (!string.IsNullOrEmpty(result.Error))
		{
			if(onTaskFinishCallback != null) {
				onTaskFinishCallback(FacebookAction.AutoInviteFriend, TaskState.Error, result.Text);
			}
		}
		else
		{
			// The response must be a JSON object whose data array holds one object per friend,
			// each with a string id; any other shape throws at these casts or lookups.
			var dict = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
			var friends = (List<object>)dict["data"];

			for(int i = 0; i<friends.Count; i++)
			{
				var user = (Dictionary<string, object>)friends[i];
				string id = (string)user["id"];
				inviteFriend_friendIds.Add(id);
			}

			// An empty data array is reported as an error instead of opening a request dialog.
			if (friends.Count>0)
			{
				CallAppRequest();
			}
			else
			{
				if(onTaskFinishCallback != null) {
					onTaskFinishCallback(FacebookAction.AutoInviteFriend, TaskState.Error, "CantGetFriendList");
				}
			}
		}
	}


	private void CallAppRequest()
	{
		// The attempt is counted before sending, whatever the result; for example, a stored 2
		// becomes 3.
		PrefManager.SetInt(PrefKey.AutoInviteCount, PrefManager.GetInt(PrefKey.AutoInviteCount, 0)+1);

		int receiverCount = inviteFriend_friendIds.Count;
		string[] frienstToInvite = new string[receiverCount];
		for(int i = 0; i<receiverCount; i++)
		{
			frienstToInvite[i] = (string)inviteFriend_friendIds[i];
		}

		// All collected ids go into one request with an empty message, title and data, and the
		// recipient limit set to the list size.
		FB.AppRequest(
			string.Empty,
			frienstToInvite,
			null,
			null,
			receiverCount,
			string.Empty,
			string.Empty,
			OnAppRequestCallback
		);


	}

	void OnAppRequestCallback(FBResult result){
		if(onTaskFinishCallback != null) {
			// Checks run in order: any error wins, then cancelled, then text containing both
			// request and to counts as success. Text matching none of these sends no report.
			if ((!String.IsNullOrEmpty(result.Error)) ||
				(result.Text.Contains("error")))
			{
				onTaskFinishCallback(FacebookAction.AutoInviteFriend, TaskState.Error, result.Text);
			}
			else if (result.Text.Contains("cancelled"))
			{
				onTaskFinishCallback(FacebookAction.AutoInviteFriend, TaskState.Cancel, result.Text);
			}
			else if (result.Text.Contains("request") && result.Text.Contains("to"))
			{
				onTaskFinishCallback(FacebookAction.AutoInviteFriend, TaskState.Success, result.Text);
			}
		}
	}
}
