/*
 * List row for one ad: shows its texts, starts the icon download, and passes its stored index to
 * the click delegate.
 */
using UnityEngine;

public class CrossAdsItem : MonoBehaviour {

	public UITexture icon;
	public UILabel title;
	public UILabel description;

	OnItemClick onClickDel;
	int index;

	public void SetAdapter(AdsItem adsItem,OnItemClick onClickDel,int index)
	{
		this.onClickDel = onClickDel;
		title.text = adsItem.adsTitle;
		description.text = adsItem.adsDescription;
		this.index = index;
		StartCoroutine(BPNetworkUtils.DownloadImage(icon,adsItem.adsIconUrl));
	}
	public void OnButtonClick()
	{
		if(onClickDel != null)
			onClickDel(index);
	}
}
