/*
 * Wraps Unity PlayerPrefs in static helpers for saving and reading game state. The typed Get and
 * Set pairs store under the name of a PrefKey value. Bools are kept as int 1 or 0, and dates as
 * six int entries with suffixed keys. The game helpers use fixed string keys, some with a level
 * number appended. Reads fall back to defaults when a key is absent, for example six lives and
 * level one.
 */
using System;
using UnityEngine;
public class PrefManager : MonoBehaviour
{
    public static void SavePlayerState(Player player)
    {
        // Stores only whether the body is LARGE and whether the flower bonus is on. GetInt without
        // a default returns 0, so both readers below give false until something is saved.
        PlayerPrefs.SetInt("body", player.bodyState == BodyState.LARGE?1:0);
        PlayerPrefs.SetInt("flower", player.IsFlowerBonus ? 1 : 0);
    }

    public static bool IsFlowerBonus()
    {
        return PlayerPrefs.GetInt("flower") == 1 ? true : false;
    }

    public static bool IsLargeBody()
    {
        return PlayerPrefs.GetInt("body") == 1 ? true : false;
    }
    public static void SetString(PrefKey key, string value)
    {
        // Keys are the enum member's name, so renaming a PrefKey member leaves values saved under
        // the old name unreachable.
        PlayerPrefs.SetString(key.ToString(), value);
    }

    public static string GetString(PrefKey key, string defaulValue)
    {
        return PlayerPrefs.GetString(key.ToString(), defaulValue); 
    }

    public static void SetInt(PrefKey key, int value)
    {
        PlayerPrefs.SetInt(key.ToString(), value);
    }

    public static int GetInt(PrefKey key, int defaulValue)
    {
        return PlayerPrefs.GetInt(key.ToString(), defaulValue);
    }

    public static void SetBool(PrefKey key, bool value)
    {
        PlayerPrefs.SetInt(key.ToString(), value ? 1:0);
    }

    public static bool GetBool(PrefKey key, bool defaulValue)
    {
        // The default is passed as 1 or 0, so an absent key gives defaulValue back, and any stored
        // value other than 1 reads as false.
        return PlayerPrefs.GetInt(key.ToString(), defaulValue? 1 : 0) == 1 ? true : false;
    }
    public static void SetFloat(PrefKey key, float value)
    {
        PlayerPrefs.SetFloat(key.ToString(), value);
    }
    
    public static float GetFloat(PrefKey key, float defaulValue)
    {
        return PlayerPrefs.GetFloat(key.ToString(), defaulValue);
    }

    public static DateTime GetDate(PrefKey key)
    {
        // For a key named K the parts are KsYear, KsMonth, KsDate, KsHour, KsMinute and KsSeconde.
        // Absent parts fall back to the defaults below, which give the Unix epoch.
        String keyStr = key.ToString();
        int year = PlayerPrefs.GetInt(keyStr+"sYear", 1970);
        int month = PlayerPrefs.GetInt(keyStr+"sMonth", 1);
        int day = PlayerPrefs.GetInt(keyStr+"sDate", 1);
        int hour = PlayerPrefs.GetInt(keyStr+"sHour", 0);
        int minute = PlayerPrefs.GetInt(keyStr+"sMinute", 0);
        int second = PlayerPrefs.GetInt(keyStr + "sSeconde", 0);
        return new DateTime(year, month, day, hour, minute, second, DateTimeKind.Utc);
    }

    /// <summary>
    /// Fields are written as given without conversion, so callers should pass UTC to match the Utc
    /// kind GetDate returns. Milliseconds are dropped.
    /// </summary>
    public static void SetDate(PrefKey key, DateTime utcDate)
    {
        String keyStr = key.ToString();
        PlayerPrefs.SetInt(keyStr + "sYear", utcDate.Year);
        PlayerPrefs.SetInt(keyStr + "sMonth", utcDate.Month);
        PlayerPrefs.SetInt(keyStr + "sDate", utcDate.Day);
        PlayerPrefs.SetInt(keyStr + "sHour", utcDate.Hour);
        PlayerPrefs.SetInt(keyStr + "sMinute", utcDate.Minute);
        PlayerPrefs.SetInt(keyStr + "sSeconde", utcDate.Second);
    }


	//--------------- Game theme ---------------

	public static void SaveHighScore (int score)
	{
		// Keeps the larger of the stored and new score: with 120 stored, a score of 90 keeps 120
		// while 150 replaces it. The key is written either way.
		int previousScore = PlayerPrefs.GetInt ("highscore", 0);
		if (previousScore < score) { 
			previousScore = score;
		}
		PlayerPrefs.SetInt ("highscore", previousScore);
	}

	public static bool StartingNewLevel() {
		// Defaults to true, so a fresh install counts as starting a new level until
		// StartingState(false) is saved.
		return PlayerPrefs.GetInt ("startnewLevel", 1)==1 ? true:false;
        
	}

	public static void StartingState(bool isStarting)
	{
		PlayerPrefs.SetInt ("startnewLevel", isStarting ? 1 : 0);
	}

	public static int CurrentLife() {
		// Six lives is the default here, in ResetLife and in GetLife.
		return PlayerPrefs.GetInt ("currentLife", 6);
	}

	public static void SaveCurrentLife(int life) {
		PlayerPrefs.SetInt ("currentLife", life);
	}

	public static int CurrentCoin() {
		return PlayerPrefs.GetInt ("currentCoin",0);
	}

	public static void SaveCurrentCoin(int coin) {
		PlayerPrefs.SetInt ("currentCoin", coin);
	}

	public static int CurrentScore() {
		return PlayerPrefs.GetInt ("currentScore", 0);
	}

	public static void SaveCurrentScore(int score) {
		PlayerPrefs.SetInt ("currentScore", score);
	}

	public static void ResetLife() {
		SaveCurrentLife(6);
	}

	public static int GetHighScore() {
		return PlayerPrefs.GetInt ("highscore", 0);
	}

	public static int GetCurrentLevel() {
		return PlayerPrefs.GetInt ("currentlevel", 1);
	}

	public static void SaveCurrentLevel(int level) {
		PlayerPrefs.SetInt ("currentlevel", level);
	}


	public static int GetCurrentCheckPoint() {
		return PlayerPrefs.GetInt ("currentCheckpoint", 1);
	}

	public static void SaveCurrentCheckPoint(int checkPoint) {
		PlayerPrefs.SetInt ("currentCheckpoint", checkPoint);
	}

	public static void SaveLevelHighScore (int score, int level)
	{
		// Level keys append the number directly, so level 3 uses highscore3, apart from the
		// overall highscore; the same keep-the-maximum rule applies.
		int previousScore = PlayerPrefs.GetInt ("highscore"+level, 0);
		if (previousScore < score) { 
			previousScore = score;
		}
		PlayerPrefs.SetInt ("highscore"+level, previousScore);
	}

	public static int GetLevelHighScore(int level) {
		return PlayerPrefs.GetInt ("highscore"+level, 0);
	}

	public static void SaveScore(int score) {
		PlayerPrefs.SetInt ("score", score);
	}

	public static int GetScore() {
		return PlayerPrefs.GetInt ("score", 0);
	}

	public static void SaveLife(int level, int life) {
		// Lives per level are kept under life plus the number, separate from the currentLife
		// entry.
		PlayerPrefs.SetInt ("life"+level, life);
	}

	public static int GetLife(int level) {
		return PlayerPrefs.GetInt ("life"+level, 6);
	}

    public static bool IsMissionShow
    {
        // Reads false until MissionShowed(true) has been saved.
        get { return PlayerPrefs.GetInt("missionShow", 0)==1?true:false;  }
    }

    public static void MissionShowed(bool showed)
    {
        PlayerPrefs.SetInt("missionShow", showed ? 1 : 0);
    }
}
