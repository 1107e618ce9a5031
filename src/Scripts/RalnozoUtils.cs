using UnityEngine;

/// <summary>
/// Ralnozo utility functions to wrap calls to the plugin instance
/// </summary>
public class RalnozoUtils : MonoBehaviour
{
	/// <summary>
	/// the android community package name 
	/// </summary>
	protected static string packageName = "com.ralnozo.rollerpolar";

	#region Startup

	/// <summary>
	/// Starts Google Analytics tracking in the plugin
	/// </summary>
	/// <param name="trackingId">Tracking identifier</param>
	public static void StartGoogleAnalytics( string trackingId )
	{
		// Every wrapper loads the static class packageName + ".Main" afresh and calls one of its
		// methods by name. The Java method names must match exactly.
		AndroidJavaClass cls = new AndroidJavaClass( packageName + ".Main" );
		cls.CallStatic( "startGoogleAnalytics", trackingId );
	}

	#endregion

	#region Google Analytics
	
	/// <summary>
	/// Tracks an event
	/// </summary>
	/// <param name="category">Category</param>
	/// <param name="action">Action</param>
	/// <param name="label">Label</param>
	public static void TrackEvent( string category, string action, string label )
	{
		AndroidJavaClass cls = new AndroidJavaClass( packageName + ".Main" );
		cls.CallStatic( "trackEvent", category, action, label );
	}
	
	/// <summary>
	/// Tracks an event with value
	/// </summary>
	/// <param name="category">Category</param>
	/// <param name="action">Action</param>
	/// <param name="label">Label</param>
	/// <param name="value">Value</param>
	public static void TrackEventWithValue( string category, string action, string label, double value )
	{
		AndroidJavaClass cls = new AndroidJavaClass( packageName + ".Main" );
		// The cast drops the fractional part, so 2.9 is sent as 2.
		cls.CallStatic( "trackEventWithValue", category, action, label, (long)value );
	}
	
	/// <summary>
	/// Tracks a screen view
	/// </summary>
	/// <param name="screenName">Screen name</param>
	public static void TrackScreenView( string screenName )
	{
		AndroidJavaClass cls = new AndroidJavaClass( packageName + ".Main" );
		cls.CallStatic( "reportScreenView", screenName );
	}

	#endregion

	#region Ads

	/// <summary>
	/// Loads the ad.
	/// </summary>
	/// <param name="adUnitId">Ad unit identifier</param>
	public static void LoadAd( string adUnitId )
	{
		AndroidJavaClass cls = new AndroidJavaClass( packageName + ".Main" );
		cls.CallStatic( "loadAds", adUnitId );
	}

	/// <summary>
	/// Shows the interstitial ad
	/// </summary>
	public static void ShowAd()
	{
		AndroidJavaClass cls = new AndroidJavaClass( packageName + ".Main" );
		cls.CallStatic( "displayInterstitial" );
	}

	/// <summary>
	/// Determines whether the ad is loaded
	/// </summary>
	/// <returns>Always <c>true</c>.</returns>
	public static bool IsAdLoaded()
	{
		return true;
	}

	/// <summary>
	/// Determines whether this instance is banner visible on screen
	/// </summary>
	/// <returns>Always <c>false</c>.</returns>
	public static bool IsAdDisplayed()
	{
		return false;
	}

	#endregion

	#region Exit Confirm

	/// <summary>
	/// Asks the Java side to show its exit confirmation. Nothing is returned.
	/// </summary>
	public static void ShowExitConfirm()
	{
		AndroidJavaClass cls = new AndroidJavaClass( packageName + ".Main" );
		cls.CallStatic( "showExitConfirm" );
	}
	#endregion

	#region Social Sharing

	/// <summary>
	/// Opens the standard share panel with a message
	/// </summary>
	/// <param name="service">Service name (not used)</param>
	/// <param name="message">Message</param>
	public static void SocialShare( string service, string message )
	{
		AndroidJavaClass cls = new AndroidJavaClass( packageName + ".Main" );
		cls.CallStatic( "openSharePanel", message );
	}

	/// <summary>
	/// Opens the standard share panel with a message
	/// </summary>
	/// <param name="service">Service name (not used)</param>
	/// <param name="message">Message</param>
	public static void SocialShareWithScreenshot( string service, string message )
	{
		AndroidJavaClass cls = new AndroidJavaClass( packageName + ".Main" );
		cls.CallStatic( "openSharePanel", message );
	}

	#endregion


	#region Leaderboards

	/// <summary>
	/// Submits a high score to a leaderboard
	/// </summary>
	/// <param name="leaderboardId">Leaderboard identifier</param>
	/// <param name="score">Score</param>
	public static void SubmitScore( string leaderboardId, int score )
	{
		AndroidJavaClass cls = new AndroidJavaClass( packageName + ".Main" );
		// The score is passed as a Java int.
		cls.CallStatic( "submitScore", leaderboardId, score );
	}

	/// <summary>
	/// Shows a leaderboard
	/// </summary>
	public static void ShowLeaderboard( string leaderboardId )
	{
		AndroidJavaClass cls = new AndroidJavaClass( packageName + ".Main" );
		cls.CallStatic( "showLeaderboard", leaderboardId );
	}

	#endregion

	#region Achievements

	/// <summary>
	/// Reports an achievement complete
	/// </summary>
	/// <param name="achievementId">Achievement identifier</param>
	public static void ReportAchievement( string achievementId )
	{
		AndroidJavaClass cls = new AndroidJavaClass( packageName + ".Main" );
        cls.CallStatic("reportAchievement", achievementId);
	}

	/// <summary>
	/// Show the achievements screen
	/// </summary>
	public static void ShowAchievements()
	{
		AndroidJavaClass cls = new AndroidJavaClass( packageName + ".Main" );
		cls.CallStatic( "showAchievements" );
	}
	#endregion

	#region GooglePlayServices


	/// <summary>
	/// Determines whether this instance is player signed in
	/// </summary>
	/// <returns><c>true</c> if this instance is player signed in; otherwise, <c>false</c>.</returns>
	public static bool IsPlayerSignedIn()
	{
		AndroidJavaClass cls = new AndroidJavaClass( packageName + ".Main" );
		// The call blocks until the Java side returns its boolean.
		return cls.CallStatic<bool>( "isPlayerSignedIn" );
	}

	/// <summary>
	/// Requests the sign in
	/// </summary>
	public static void GooglePlayServicesSignIn()
	{
		AndroidJavaClass cls = new AndroidJavaClass( packageName + ".Main" );
		cls.CallStatic( "leaderboardSignIn" );
	}

	/// <summary>
	/// Forces the sign in - this will ask them to authenticate with google if needed
	/// </summary>
	public static void ForceSignIn()
	{
		AndroidJavaClass cls = new AndroidJavaClass( packageName + ".Main" );
		cls.CallStatic( "leaderboardUserSignIn" );
	}

	/// <summary>
	/// Forces the player to sign out of Google Play Services
	/// </summary>
	public static void ForceSignOut()
	{
		AndroidJavaClass cls = new AndroidJavaClass( packageName + ".Main" );
		cls.CallStatic( "googlePlayServicesSignOut" );
	}


	#endregion


	#region In App Purchases

	/// <summary>
	/// Purchases the remove ads in app product
	/// </summary>
	public static void RemoveAdsInApp()
	{
		AndroidJavaClass cls = new AndroidJavaClass( packageName + ".Main" );
		cls.CallStatic( "removeAds" );
	}

	/// <summary>
	/// Fetchs the in-app products from the plugin
	/// </summary>
	public static void FetchInAppProducts()
	{
	}

	/// <summary>
	/// Restores Purchased products from the app store
	/// </summary>
	public static void RestoreInApp()
	{
		AndroidJavaClass cls = new AndroidJavaClass( packageName + ".Main" );
		cls.CallStatic( "removeAds" );
	}

	#endregion


	/// <summary>
	/// Screen corners, measured from the centre of the main camera's view.
	/// </summary>
	public enum Corner
	{
		TopRight,
		TopLeft,
		BottomRight,
		BottomLeft,
	}

	/// <summary>
	/// Returns a corner of the visible area of an orthographic main camera in world units, relative
	/// to the camera's centre. The camera's own position is not added.
	/// </summary>
	public static Vector2 GetCorner(Corner corner)
	{
		switch (corner)
		{
			case Corner.TopRight:
				// The float size is multiplied first, so the aspect ratio is never cut by integer
				// division. For example, size 5 on a 1920x1080 screen gives (8.89, 5).
				return new Vector2(Camera.main.orthographicSize * Screen.width / Screen.height, Camera.main.orthographicSize);
			case Corner.TopLeft:
				return new Vector2(-Camera.main.orthographicSize * Screen.width / Screen.height, Camera.main.orthographicSize);
			case Corner.BottomRight:
				return new Vector2(Camera.main.orthographicSize * Screen.width / Screen.height, -Camera.main.orthographicSize);
			case Corner.BottomLeft:
				return new Vector2(-Camera.main.orthographicSize * Screen.width / Screen.height, -Camera.main.orthographicSize);
		}
		
		// Only reached for a value outside the four named corners, and then gives (0, 0).
		return new Vector2();
	}
}
