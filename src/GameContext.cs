/// <summary>
/// Holds what the game loaded at start, for the whole run.
/// </summary>
public class GameContext {

	public GameConfig gameConfig;

	private static GameContext instance;

	public static GameContext Instance {
		get {
			if (instance == null) {
				instance = new GameContext();
			}
			return instance;
		}
	}
}
