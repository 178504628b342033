/*
 * Tracks the level's score and coins, showing each change on the HUD and saving it through
 * PrefManager at once, so a reloaded scene's Start reads the same values back. Start also restores
 * the life count, starts the main music and shows the mission popup only while PrefManager reports
 * it not yet shown. GameRestart reloads the scene two seconds later. GameOver stores the high
 * score and clears lives, score and coins. GameWin turns coins and score into stars and extra
 * lives and opens the level-complete screen. Other objects reach it through Instance, which finds
 * the scene's GameManager on first use.
 */
using UnityEngine;

/// <summary>
/// One per level scene: keeps the score and coins, shows them on the HUD, and runs the level's
/// start, death, game over and win.
/// </summary>
public class GameManager : MonoBehaviour {

	/// <summary>
	/// The mission's number: all of them give 3 stars, half give 2, and each full count is a life.
	/// </summary>
	public int coinMustCollect = 30;

	private static GameManager instance;
	private Player player;
	private HudManager hud;
	private int score;
	private int coin;
	private bool isGameOver;
	private bool isWin;

	public static GameManager Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<GameManager>();
			}
			return instance;
		}
	}

	void Start () {
		hud = FindObjectOfType<HudManager>();
		score = PrefManager.CurrentScore();
		coin = PrefManager.CurrentCoin();
		hud.UpdateLife(PrefManager.CurrentLife());
		hud.UpdateCoin(coin);
		hud.UpdateScore(score);
		SoundManager.Instance.playMusic("music_main");
		if (!PrefManager.IsMissionShow) {
			PrefManager.MissionShowed(true);
			BPUtils.FindOrLoadResource<MissionManager>("MissionManager").ShowMission(coinMustCollect);
		}
	}

	public Player Player {
		get {
			if (player == null) {
				player = FindObjectOfType<Player>();
			}
			return player;
		}
	}

	public Transform PlayerTrans {
		get {
			return Player.transform;
		}
	}

	public PipeMovement PlayerTween {
		get {
			return Player.GetComponent<PipeMovement>();
		}
	}

	public bool IsGameOver {
		get {
			return isGameOver;
		}
	}

	public bool IsWin {
		get {
			return isWin;
		}
	}

	public void AddScore(int value) {
		score += value;
		hud.UpdateScore(score);
		PrefManager.SaveCurrentScore(score);
	}

	public void AddCoin(int value) {
		coin += value;
		hud.UpdateCoin(coin);
		PrefManager.SaveCurrentCoin(coin);
	}

	public void CheckPointArchive(int checkPoint) {
		PrefManager.SaveCurrentCheckPoint(checkPoint);
	}

	public void GameRestart() {
		hud.UpdateLife(PrefManager.CurrentLife());
		Invoke("ReloadScene", 2f);
	}

	void ReloadScene() {
		Utils.ReloadCurrentScence();
	}

	public void GameOver() {
		// The HUD shows the lives left before ResetLife runs. Score and coins are zeroed both in
		// memory and in the saved prefs.
		hud.UpdateLife(PrefManager.CurrentLife());
		isGameOver = true;
		PrefManager.SaveHighScore(score);
		PrefManager.ResetLife();
		score = 0;
		coin = 0;
		PrefManager.SaveCurrentScore(score);
		PrefManager.SaveCurrentCoin(coin);
		BPUtils.FindOrLoadResource<GameOver>("GameOver").Show(null);
	}

	public void GameWin() {
		isWin = true;
		Player.IsWin = true;
		// With coinMustCollect 30: 30 coins give 3 stars, 15 to 29 give 2 (15 * 2 = 30), and fewer
		// give 1. Likewise, 45 coins add 1 life and a score of 25000 adds 2.
		int numberStar = coin >= coinMustCollect ? 3 : (coin * 2 >= coinMustCollect ? 2 : 1);
		// A target of zero gives no lives for coins, where the integer division would otherwise
		// throw.
		int moreLifeByCoin = coinMustCollect > 0 ? coin / coinMustCollect : 0;
		int moreLifeByScore = score / 10000;
		int life = PrefManager.CurrentLife() + moreLifeByCoin + moreLifeByScore;
		PrefManager.SaveCurrentLife(life);
		PrefManager.SaveLevelHighScore(score, PrefManager.GetCurrentLevel());
		hud.UpdateLife(life);
		BPUtils.FindOrLoadResource<LevelComplete>("LevelComplete").ShowStars(numberStar, coin, score, moreLifeByCoin, moreLifeByScore);
	}
}
