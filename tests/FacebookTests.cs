/*
 * Runs the Facebook example scene against scripted "fb" commands and checks the requests and posts
 * that reach FacebookUser, the states passed to callbacks, and the log lines. Example restarts
 * play and loads the scene before running commands, so every case starts fresh. Most cases cover
 * login first, permissions, paging of invites, and whether each answer is classified as success,
 * error or cancel.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook;
using Xunit;

public class FacebookTests
{
	static void Example(params string[] commands)
	{
		Play.Start();
		// The scene is loaded directly rather than through a "load" command, and the given
		// commands run afterwards.
		UnityEngine.Engine.LoadScene("BPFacebookExample");
		Play.Do(commands);
	}

	static string Ids(int from, int to)
	{
		// Ids(1, 3) takes Range(1, 3 - 1 + 1) and yields "f1,f2,f3".
		return string.Join(",", Enumerable.Range(from, to - from + 1).Select(i => "f" + i));
	}

	[Fact]
	public void InviteLogsInThenRequestsTheFirst15Friends()
	{
		// The player is not logged in, so Invite logs in first and then sends one request to f1 to
		// f15.
		Example("fb friends 20", "button Invite", "wait 10");
		Assert.Equal(Ids(1, 15), string.Join(",", FacebookUser.Requests.Single()));
		Assert.Contains("InviteFriendSuccess", Play.Log);
	}

	[Fact]
	public void InvitePagesBy50AndWrapsAround()
	{
		Example("fb login on", "fb friends 70", "button Invite", "wait 10", "button Invite", "wait 5", "button Invite", "wait 5");
		// With 70 friends, the second invite starts the next page of 50 at f51 and the third wraps
		// back to f1, while the friend list is fetched only once.
		Assert.Equal(new[] { Ids(1, 15), Ids(51, 65), Ids(1, 15) }, FacebookUser.Requests.Select(r => string.Join(",", r)));
		Assert.Single(Play.Log, l => l.Contains("invitable_friends"));
	}

	[Fact]
	public void FirstShareLogsInAsksPermissionAndPostsOnce()
	{
		Example("button PostScreenShot", "wait 10");
		// A first share logs in, asks for publish_actions, records that permission in a pref and
		// makes exactly one photo post.
		Assert.Single(FacebookUser.Posts, "/me/photos: You can do it as me? :D (image, 26170 bytes)");
		Assert.True(PrefManager.GetBool(PrefKey.PublishActionPermissed, false));
		// In the second run, refusing publish_actions leaves no posts and logs that permission was
		// not given.
		Example("fb refuse publish_actions", "button PostFeed", "wait 10");
		Assert.Empty(FacebookUser.Posts);
		Assert.Contains("LoginPermisionNotPermitted", Play.Log);
	}

	[Fact]
	public void LoginReportsToTheRegisteredCallback()
	{
		Example("fb refuselogin on");
		TaskState heard = TaskState.None;
		// The callback keeps the last reported state: Error while login is refused, Success once
		// it is allowed.
		BPFacebook.Instance.RegisterLoginEvent((a, s, m) => heard = s);
		Play.Do("button Login", "wait 5");
		Assert.Equal(TaskState.Error, heard);
		Play.Do("fb refuselogin off", "button Login", "wait 5");
		Assert.Equal(TaskState.Success, heard);
	}

	[Theory]
	[InlineData("fb fail Boom;button Invite", "InviteFriendError")]
	[InlineData("fb friends 0;button Invite", "InviteFriendSelectorCancel")]
	[InlineData("button Open Friend Selector", "InviteFriendSelectorSuccess{\"request\":\"1\",\"to\":[\"f1\",\"f2\"]}")]
	[InlineData("fb cancel on;button Open Friend Selector", "InviteFriendSelectorCancel{\"cancelled\":true}")]
	[InlineData("button PostFeed;wait 10;fb fail Boom;button PostFeed", "PostFeedError")]
	public void AnswersAreClassified(string commands, string reported)
	{
		Example("fb login on", "fb grant user_friends", "fb grant publish_actions", "fb friends 2");
		// Each case starts logged in with both permissions and two friends; steps separated by ';'
		// are run one by one.
		Play.Do(commands.Split(';'));
		Play.Do("wait 10");
		Assert.Contains(reported, Play.Log);
	}

	[Fact]
	public void PreviewPostsTheTypedOrDefaultTextOnYesAndNothingOnNo()
	{
		Example("button PostScreenShotWindow", "wait 30", "type Input Mine", "click BPScreenShot.OnClickYes", "wait 30",
			"button PostScreenShotWindow", "wait 30", "click BPScreenShot.OnClickYes", "wait 30",
			"button PostScreenShotWindow", "wait 30", "click BPScreenShot.OnClickNo", "wait 30");
		// The text between ": " and " (" of each post is its message: the typed text first, then
		// the default text, and nothing for No.
		Assert.Equal(new[] { "Mine", "Jonh have complete this level? :D" }, FacebookUser.Posts.Select(p => p.Split(": ")[1].Split(" (")[0]));
	}

	[Fact]
	public void AutoInviteSendsToAllFriendsOncePerCycle()
	{
		Play.Start();
		// Loading the scene twice sends a single request to all 60 friends and counts one auto
		// invite.
		Play.Do("fb login on", "fb friends 60", "load CrossAdsTest", "wait 10", "load CrossAdsTest", "wait 10");
		Assert.Equal(60, FacebookUser.Requests.Single().Length);
		Assert.Equal(1, PrefManager.GetInt(PrefKey.AutoInviteCount, 0));

		// A cancelled request dialog is reported once, as cancelled.
		Play.Start();
		Play.Do("fb login on", "fb friends 3", "fb cancel on");
		List<TaskState> heard = new List<TaskState>();
		BPAutoFacebook.Instance.InviteFriend((a, s, m) => heard.Add(s));
		Play.Do("wait 10");
		Assert.Equal(new[] { TaskState.Cancel }, heard);
	}

	[Fact]
	public void CustomSelectorSendsTheCheckedIdsOrCancels()
	{
		Play.Start();
		Play.Do("network off", "load BPFacebookExample", "wait 1");
		ArrayList ids = new ArrayList { "a", "b" }, sent = null;
		TaskState state = TaskState.None;
		FacebookCustomFriendDelegate done = (s, m, list) => { state = s; sent = list; };
		// detroyOnHide is false so that the same popup is still there to be opened again below.
		BPCustomFriend.Instance.detroyOnHide = false;
		BPCustomFriend.Instance.LoadAllFriends(ids, new ArrayList { "A", "B" }, new ArrayList { "x", "y" }, done);
		Play.Do("wait 30");
		// One FBUserItem is expected for each of the two ids.
		Assert.Equal(2, UnityEngine.Engine.LiveObjects().Count(o => o.GetComponent<FBUserItem>() != null));
		BPCustomFriend.Instance.sellectAllToggle.value = true;
		// Selecting all and then sending passes the same ids back to the delegate.
		Play.Do("click BPCustomFriend.OnClickSelectAll", "click BPCustomFriend.OnClickSend", "wait 30");
		Assert.Equal(ids, sent);
		// Opened again, the kept popup lists each friend once.
		BPCustomFriend.Instance.LoadAllFriends(ids, ids, ids, done);
		Play.Do("wait 30");
		Assert.Equal(2, UnityEngine.Engine.LiveObjects().Count(o => o.GetComponent<FBUserItem>() != null));
		Play.Do("click BPCustomFriend.OnClickClose", "wait 30");
		// Closing without sending reports Cancel.
		Assert.Equal(TaskState.Cancel, state);
	}
}
