// The start: does Unity's part for the game's scripts. It starts the games server stand-in and points HttpClient
// at it as its proxy, builds the scene in code, with blank placeholder sprites for the art, then steps three
// seconds of frames at 60 per second, and prints what the ads read.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		using (GamesServer server = new GamesServer(Path.Combine(AppContext.BaseDirectory, "www")))
		{
			HttpClient.DefaultProxy = new WebProxy(server.Address);

			GameObject mainCamera = new GameObject { tag = "MainCamera" };
			mainCamera.transform.position = new Vector3(0f, 0f, -10f);
			mainCamera.AddComponent<Camera>();
			mainCamera.AddComponent<CameraControl>();

			GameObject gameController = new GameObject { tag = "GameController" };
			gameController.AddComponent<GameController>();
			gameController.AddComponent<Achievements>();
			gameController.AddComponent<AnalyticsManager>();

			GameObject adsObject = new GameObject();
			AdsManager adsManager = adsObject.AddComponent<AdsManager>();
			Ads ads = adsObject.AddComponent<Ads>();

			Sprite blank = new Sprite();
			GameObject penguin = new GameObject();
			penguin.AddComponent<SpriteRenderer>();
			ObsticalBasic obstacle = penguin.AddComponent<ObsticalBasic>();
			obstacle.spriteNorm = obstacle.spriteAroundBall = obstacle.spriteExit = blank;
			ObsticalNightSprites nightSprites = penguin.AddComponent<ObsticalNightSprites>();
			nightSprites.spriteNorm = nightSprites.spriteAroundBall = nightSprites.spriteExit = blank;
			PenguinAnimControl animation = penguin.AddComponent<PenguinAnimControl>();
			animation.sf_00 = animation.sf_01 = animation.sf_02 = animation.sf_03 = animation.sf_04 = animation.sf_05 = blank;

			GameObject text = new GameObject();
			text.AddComponent<MeshRenderer>();
			text.AddComponent<SortingLayerExposer>();

			for (int frame = 0; frame < 180; frame++)
			{
				Scene.Step(1f / 60f);
				Thread.Sleep(1000 / 60);
			}

			Console.WriteLine("Session " + adsManager.GetCurrentSession() + ": ads shown " + adsManager.GetAdsDisplayMode()
				+ ", an ad to load now: " + adsManager.ShouldLoadAd() + ", cross-promotion forced: " + adsManager.forceCrossPromotion);
			Console.WriteLine("Cross-promotion: " + ads.units.Count + " adverts, " + ads.units.FindAll(unit => unit.image != null).Count
				+ " images loaded, popup to show: " + ads.shouldDisplayPopup);
		}
	}
}
