/*
 * Shows a popup of friends as selectable FBUserItem rows and returns the chosen ids through a
 * callback. LoadAllFriends stores the callback and, when Show's completion runs, rebuilds
 * userItemList from three parallel lists. OnClickSelectAll and OnClickSend work only on that list.
 * OnClickSend or OnClickClose hides the popup and then reports either Success with the checked ids
 * or Cancel with null.
 */
using UnityEngine;
using System.Collections;



public class BPCustomFriend : BaseUIManager {

	public UIGrid gridView;
	public UIToggle sellectAllToggle;
	public FBUserItem userItemPrefabs;
	public GameObject background;


	private FacebookCustomFriendDelegate onTaskFinish;
	
	/// <summary>
	/// Rows from the most recent load, in index order; the select-all and send handlers read only
	/// this list.
	/// </summary>
	private ArrayList userItemList = new ArrayList();

	private static BPCustomFriend instance = null;

	public static BPCustomFriend Instance {
		get{
			if (instance == null) {
				instance =  BPUtils.FindOrLoadResource<BPCustomFriend>("BPCustomFriend");
			}

			return BPCustomFriend.instance;
		}
	}


	public void LoadAllFriends(ArrayList friendIds, ArrayList friendNames, ArrayList friendPictures, FacebookCustomFriendDelegate onTaskFinish)
	{
		this.onTaskFinish = onTaskFinish;

		Show(()=> {
			// The background is shown only when there is at least one friend to list.
			if(friendIds.Count>0) background.SetActive(true);
			else background.SetActive(false);
			// Items of an earlier load are removed, so a popup kept after hiding starts empty.
			foreach(FBUserItem oldItem in userItemList) Destroy(oldItem.gameObject);
			userItemList.Clear();
			// The three lists are indexed together, so names and pictures need at least as many
			// entries as friendIds, and each entry is cast to string.
			for(int i = 0; i< friendIds.Count; i++)
			{


				FBUserItem userItem = Instantiate(userItemPrefabs, Vector3.zero, Quaternion.identity) as FBUserItem;
				userItemList.Add(userItem);
				// Each row is named by its index, so the third friend is named 2, then parented to
				// the grid and scaled to 0.7.
				userItem.name = i.ToString();
				userItem.transform.parent = gridView.transform;
				userItem.SetAdapter((string)friendIds[i], (string)friendNames[i], (string)friendPictures[i], i);
				userItem.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
			}
			
			// Makes the grid lay out its new children again.
			gridView.repositionNow = true;

		});
	}

	public void OnClickSelectAll()
	{
		for(int i = 0; i< userItemList.Count; i++)
		{
			FBUserItem userItem = (FBUserItem)userItemList[i];
			userItem.ForceSellect(sellectAllToggle.value);
		}
	}

	
	public void OnClickSend()
	{
		// Order follows the rows, and only rows whose toggle is on are included.
		ArrayList friendListToSend = new ArrayList();

		for(int i = 0; i< userItemList.Count; i++)
		{
			FBUserItem userItem = (FBUserItem)userItemList[i];

			if(userItem.checkToggle.value)
			{
				friendListToSend.Add(userItem.userId);
			}
		}

		Hide(()=>{
			// The callback is invoked without a check, so LoadAllFriends must have run before send
			// or close.
			onTaskFinish(TaskState.Success, "User sent", friendListToSend);
		});
	}

	public void OnClickClose()
	{
		Hide(()=>{
			onTaskFinish(TaskState.Cancel, "User cancel", null);
		});
	}
}
