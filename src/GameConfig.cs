/// <summary>
/// The game's downloaded settings: the cross-promotion ads and the auto-invite cycle in days.
/// </summary>
public class GameConfig {
	public CrossAdsConfig crossAdConfig;
	public float InCyDaCo;
}
