/// <summary>
/// Data holder for cross-promotion ads: a change interval plus items, each with texts and image,
/// icon and target URLs.
/// </summary>
public class CrossAdsConfig
{
	public float changeAdsDuration;
	public AdsItem[] adsList;
	public CrossAdsConfig()
	{
	}
}

public class AdsItem 
{
	public string adsTitle = string.Empty;
	public string adsDescription = string.Empty;
	public string floatAdsImageUrl = string.Empty;
	public string exitAdsImageUrl = string.Empty;
	public string adsIconUrl = string.Empty;
	public string adsUrl = string.Empty;
	
	public AdsItem ()
	{
	}
}
