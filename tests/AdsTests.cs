/*
 * Tests for the ads. AdsManagerTests serves an ad config, makes an AdsManager for a chosen session
 * and steps frames until that config has been read. It then calls EndOfGame or RestartPressed and
 * counts displayInterstitial calls to check pacing, delay, removal and display mode. AdsTests
 * serves a games list and checks which adverts each platform keeps, whether their images load,
 * which link is stored, and when the popup is marked across sessions.
 */
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Xunit;

public class AdsManagerTests : SceneTest
{
	static string Android(string config)
	{
		// Wraps the given elements in an Android config whose forceCrossPromotion is true. Manager
		// waits for that flag as the sign that the config has been read.
		return "<ads><config platform=\"android\"><forceCrossPromotion>true</forceCrossPromotion>" + config + "</config></ads>";
	}

	/// <summary>The ads object of this session once its config is read (forceCrossPromotion is set from the second session).</summary>
	AdsManager Manager(int session, string config)
	{
		// The stored session count is read when the manager starts. The first test shows a stored
		// 1 becoming 2.
		PlayerPrefs.SetInt("sessionNumber", session);
		// The games list served here is empty, so only the ad config matters.
		Serve(config, "<games/>");
		AdsManager manager = new GameObject().AddComponent<AdsManager>();
		StepUntil(() => manager.forceCrossPromotion);
		return manager;
	}

	static bool EndOfGameShowsAd(AdsManager manager)
	{
		// The count is taken before the end of game, so the difference belongs to this end of game
		// alone.
		int shown = Calls("displayInterstitial()");
		manager.EndOfGame();
		// One frame is stepped because a display may happen after EndOfGame returns. The delay
		// test shows a display that waits for later frames.
		Frames(1);
		return Calls("displayInterstitial()") > shown;
	}

	/// <summary>For each end of game: ShouldLoadAd before it, then whether it showed an ad, as 0 and 1.</summary>
	static string Pacing(AdsManager manager, int games)
	{
		string load = "", shown = "";
		for (int i = 0; i < games; i++)
		{
			// ShouldLoadAd is read before each end of game, so the two strings line up game by
			// game.
			load += manager.ShouldLoadAd() ? 1 : 0;
			shown += EndOfGameShowsAd(manager) ? 1 : 0;
		}
		return load + "/" + shown;
	}

	[Fact]
	public void GameBasedPacingShowsAnAdFromStartEveryFrequencyGames()
	{
		AdsManager manager = Manager(1, Android("<display>onEndScreen</display><start>1</start><frequency>2</frequency>"));
		Assert.Equal(2, PlayerPrefs.GetInt("sessionNumber", 0));
		// With start 1 and frequency 2, games 0 to 4 show ads at game 1 and game 3, which gives
		// "01010". The load answers match the displays.
		Assert.Equal("01010/01010", Pacing(manager, 5));
	}

	[Fact]
	public void StartAndFrequencyComeFromTheLatestSessionStepOfThisPlatform()
	{
		// The expected "01010" is what start 1 and frequency 2 give, which are the session-2
		// values. The session-3 start, the session-4 frequency and every value in the ios block
		// are not taken.
		AdsManager manager = Manager(2, "<ads><config platform=\"android\"><forceCrossPromotion>true</forceCrossPromotion><display>onEndScreen</display>"
			+ "<start>0</start><start session=\"2\">1</start><start session=\"3\">2</start>"
			+ "<frequency>1</frequency><frequency session=\"2\">2</frequency><frequency session=\"4\">3</frequency></config>"
			+ "<config platform=\"ios\"><mode>time</mode><start session=\"2\">0</start><frequency session=\"2\">1</frequency></config></ads>");
		Assert.Equal("01010/01010", Pacing(manager, 5));
	}

	[Fact]
	public void TheAdWaitsForItsDelayAndShouldWaitForAdsMeanwhile()
	{
		// A device whose decimal mark is a comma reads the config's delay the same.
		CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
		// The 0.5-second delay places the display between frame 29 and frame 31, at 60 frames a
		// second. ShouldWaitForAds holds from EndOfGame until after the display, and is false once
		// 31 more frames have passed.
		AdsManager manager = Manager(1, Android("<display delay=\"0.5\">onEndScreen</display><start>0</start><frequency>1</frequency>"));
		manager.EndOfGame();
		Assert.True(manager.ShouldWaitForAds());
		Frames(29);
		Assert.Equal(0, Calls("displayInterstitial()"));
		Frames(2);
		Assert.Equal(1, Calls("displayInterstitial()"));
		Assert.True(manager.ShouldWaitForAds());
		Frames(31);
		Assert.False(manager.ShouldWaitForAds());
	}

	[Fact]
	public void TimeBasedPacingWaitsFrequencySecondsAfterAnAd()
	{
		// In time mode with frequency 100, StepUntil waits until an ad may load. One ad shows, and
		// for the next end of game neither loading nor showing is allowed, since 100 seconds have
		// not yet passed.
		AdsManager manager = Manager(1, Android("<mode>time</mode><display>onEndScreen</display><start>0</start><frequency>100</frequency>"));
		StepUntil(manager.ShouldLoadAd);
		Assert.True(EndOfGameShowsAd(manager));
		Assert.False(manager.ShouldLoadAd());
		Assert.False(EndOfGameShowsAd(manager));
	}

	[Theory]
	[InlineData("false", "")]
	[InlineData("true", "true")]
	public void NoAdsWhenRemovedOrDisabled(string enabled, string adsRemoved)
	{
		// There are two cases. In one the config disables ads and no purchase is saved; in the
		// other ads are enabled but AdsRemoved is "true". Both must report ads as removed and
		// neither loads nor shows an ad.
		PlayerPrefs.SetString("AdsRemoved", adsRemoved);
		AdsManager manager = Manager(1, Android("<display>onEndScreen</display><enabled>" + enabled + "</enabled><start>0</start><frequency>1</frequency>"));
		Assert.True(manager.AreAdsRemoved());
		Assert.False(manager.ShouldLoadAd());
		Assert.False(EndOfGameShowsAd(manager));
	}

	[Fact]
	public void OnRestartShowsTheAdWhenRestartIsPressedNotAtTheEndScreen()
	{
		// With onRestart, the end screen shows nothing. A restart followed by one frame gives
		// exactly one display.
		AdsManager manager = Manager(1, Android("<display>onRestart</display><start>0</start><frequency>1</frequency>"));
		Assert.False(EndOfGameShowsAd(manager));
		manager.RestartPressed();
		Frames(1);
		Assert.Equal(1, Calls("displayInterstitial()"));
	}
}

public class AdsTests : SceneTest
{
	/// <summary>
	/// The first game holds one link per platform. The second carries popup id 3 and five adverts
	/// that vary by size, platform and filter. The expected results keep "fits" and "bare" on
	/// Android and "ios" and "bare" on iOS, and drop "large" and "other" on both.
	/// </summary>
	const string Games = "<games><game id=\"rollerpolar\"><moreRalnozo platform=\"ios\" link=\"ios-more\"/><moreRalnozo platform=\"android\" link=\"android-more\"/></game>"
		+ "<game id=\"floe\" popup=\"3\"><adverts>"
		+ "<advert size=\"small\" platform=\"android\" filter=\"rollerpolar\" link=\"fits\" src=\"http://www.games.example/image.png\"/>"
		+ "<advert size=\"large\" link=\"large\" src=\"http://www.games.example/image.png\"/>"
		+ "<advert platform=\"ios\" link=\"ios\" src=\"http://www.games.example/image.png\"/>"
		+ "<advert filter=\"other\" link=\"other\" src=\"http://www.games.example/image.png\"/>"
		+ "<advert link=\"bare\" src=\"http://www.games.example/image.png\"/></adverts></game></games>";

	/// <summary>A new session's ads object once its adverts' images are loaded.</summary>
	static Ads Load()
	{
		// AdsManager is added before Ads on the same object, as in Program.cs. Stepping goes on
		// until adverts exist and every image has loaded, which happens through WWW's non-null
		// blank texture.
		GameObject adsObject = new GameObject();
		adsObject.AddComponent<AdsManager>();
		Ads ads = adsObject.AddComponent<Ads>();
		StepUntil(() => ads.units.Count > 0 && ads.units.TrueForAll(unit => unit.image != null));
		return ads;
	}

	static string MoreRalnozoURL(Ads ads)
	{
		// Reads the non-public link field by reflection.
		return (string)typeof(Ads).GetField("moreRalnozoURL", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ads);
	}

	[Fact]
	public void AddsTheFittingAdvertsWithTheirImagesAndOpensMoreRalnozo()
	{
		Serve("<ads/>", Games);
		Ads ads = Load();
		Assert.Equal(new[] { "fits", "bare" }, ads.units.ConvertAll(unit => unit.url));
		Assert.Equal("android-more", MoreRalnozoURL(ads));
		// Exactly one line is expected, printed by Application.OpenURL. With the android argument
		// the printed address is a fixed store page, not the link from the games list.
		Assert.Equal("OpenURL https://play.google.com/store/apps/developer?id=Ralnozo\n",
			Printed(() => ads.OpenMoreRalnozo(GameSettings.PlatformTypes.android)));
	}

	[Fact]
	public void IosTakesTheIosAdvertsAndLinks()
	{
		Application.platform = RuntimePlatform.IPhonePlayer;
		Serve("<ads/>", Games);
		Ads ads = Load();
		Assert.Equal(new[] { "ios", "bare" }, ads.units.ConvertAll(unit => unit.url));
		Assert.Equal("ios-more", MoreRalnozoURL(ads));
		Assert.Contains("itunes.apple.com", Printed(() => ads.OpenMoreRalnozo(GameSettings.PlatformTypes.ios)));
	}

	[Fact]
	public void PopupIsMarkedFromTheSecondSessionOncePerNewId()
	{
		// The first session marks no popup. Scene.Clear leaves PlayerPrefs untouched, so the
		// second session counts as later: it marks the popup, takes the second kept advert as
		// popupAd and saves id 3. A third session with the same id marks nothing.
		Serve("<ads/>", Games);
		Assert.False(Load().shouldDisplayPopup);
		Scene.Clear();
		Ads second = Load();
		Assert.True(second.shouldDisplayPopup);
		Assert.Same(second.units[1], second.popupAd);
		Assert.Equal(3, PlayerPrefs.GetInt("PromotionPopupId", -1));
		Scene.Clear();
		Assert.False(Load().shouldDisplayPopup);
	}
}
