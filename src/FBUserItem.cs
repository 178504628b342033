/*
 * Friend-list row that stores id and index, shows the name, unchecks at start, and starts the
 * avatar download; ForceSellect sets the checkmark.
 */
using UnityEngine;

public class FBUserItem : MonoBehaviour {
	public UITexture userAvartar;
	public UILabel userName;
	public UIToggle checkToggle;
	public string userId;
	int index;

	public void SetAdapter(string userId, string userName, string userAvartarUrl, int index)
	{
		this.userId = userId;
		this.index = index;
		checkToggle.startsActive = false;
		this.userName.text =userName;
		StartCoroutine(BPNetworkUtils.DownloadImage(userAvartar,userAvartarUrl));
	}

	public void ForceSellect(bool marked)
	{
		checkToggle.value = marked;
	}
}
