using UnityEngine;

public class SaveData {

	// 1 when the achievement is unlocked, else 0
	public static int isAchievementUnlocked (string name)
	{
		return PlayerPrefs.GetInt (name, 0);
	}

	public static void setAchievementUnlocked (string name, int unlocked)
	{
		PlayerPrefs.SetInt (name, unlocked);
		PlayerPrefs.Save ();
	}

	// Grind counts towards an achievement
	public static int getAchievementScore (string name)
	{
		return PlayerPrefs.GetInt (name, 0);
	}

	public static void setAchievementScore (string name, int score)
	{
		PlayerPrefs.SetInt (name, score);
		PlayerPrefs.Save ();
	}
}
