/*
 * Starts analytics tracking in Start and records game events as screen views, bucketing game-over
 * scores into ranges; sendEvent forwards category, action and value as a tracked event.
 */
using UnityEngine;

public class AnalyticsManager : MonoBehaviour 
{
	#region -- Nest Types --
	#endregion
	
	#region -- Constants --
	#endregion
	
	#region -- Exported Editor Variables --
	#endregion
	
	#region -- Variables --
	/// <summary>
	/// These strings are sent as screen-view titles or event categories, so changing one changes
	/// what is recorded.
	/// </summary>
	public static string CAT_GAMEPLAY = "gameplay";
	public static string CAT_MARKETING = "marketing";

	public static string GAME_OPEN = "app started";

	public static string LEVEL_STARTED = "gameplay started";

	public static string GAMEOVER_5 = "game over 0 - 5";
	public static string GAMEOVER_20 = "game over 6 - 20";
	public static string GAMEOVER_40 = "game over 21 - 40";
	public static string GAMEOVER_60 = "game over 41 - 60";
	public static string GAMEOVER_80 = "game over 61 - 80";
	public static string GAMEOVER_100 = "game over 81 - 100";
	public static string GAMEOVER_100_PLUS = "game over 100 plus";

	public static string CROSSPROMO_SHOWN = "cross-promo shown";
	public static string CROSSPROMO_CLICKED = "cross-promo clicked";

	public static string MORE_RALNOZO_CLICKED = "more ralnozo clicked";
	public static string REMOVE_ADS_CLICKED = "remove ads clicked";
	public static string WHAT_KILLED_THEM = "what killed them";

	#endregion
	
	#region -- Properties --
	#endregion
	
	#region -- Unity Methods --

	void Start () {
		RalnozoUtils.StartGoogleAnalytics("UA-XXXXXXX-X");
		RalnozoUtils.TrackScreenView(GAME_OPEN);
	}
	#endregion
	

	#region -- Public Methods --
	/// <summary>
	/// Recorded once per call, as a screen view rather than an event.
	/// </summary>
	public static void gameStarted()
	{
		RalnozoUtils.TrackScreenView(LEVEL_STARTED);
	}

	public static void gameOver(int score)
	{
		// Buckets use inclusive upper bounds checked in order: 37 fails 5 and 20 and reports the
		// 21–40 bucket, 100 reports the 81–100 bucket, 101 reports the plus bucket, and negative
		// scores fall into the first bucket.
		if (score <= 5) 
		{
			RalnozoUtils.TrackScreenView(GAMEOVER_5);
		} else if (score <= 20) 
		{
			RalnozoUtils.TrackScreenView(GAMEOVER_20);
		} else if (score <= 40) 
		{
			RalnozoUtils.TrackScreenView(GAMEOVER_40);
		} else if (score <= 60) 
		{
			RalnozoUtils.TrackScreenView(GAMEOVER_60);
		} else if (score <= 80) 
		{
			RalnozoUtils.TrackScreenView(GAMEOVER_80);
		} else if (score <= 100) 
		{
			RalnozoUtils.TrackScreenView(GAMEOVER_100);
		} else 
		{
			RalnozoUtils.TrackScreenView(GAMEOVER_100_PLUS);
		}
	}
	
	public static void sendEvent(string cat, string event_type, string val)
	{
		RalnozoUtils.TrackEvent(cat, event_type, val);
	}
	#endregion
	

}
