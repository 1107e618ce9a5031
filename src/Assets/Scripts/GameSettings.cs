/*
 * Static settings: day and night scheme numbers, the current scheme (day at start), and the
 * platform, where anything but iPhone counts as Android.
 */
using UnityEngine;

public class GameSettings {

	public enum PlatformTypes {
		android,
		ios,
	}

	public static int SCHEME_DAY = 0;
	public static int SCHEME_NIGHT = 1;

	// Colour scheme of the current game
	public static int colourScheme = SCHEME_DAY;

	public static PlatformTypes getPlatform ()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return PlatformTypes.ios;
		}
		return PlatformTypes.android;
	}
}
