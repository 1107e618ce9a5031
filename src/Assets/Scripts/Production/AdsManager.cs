/*
 * Decides when ads are shown. A single persistent instance counts launches in PlayerPrefs and
 * downloads an XML config that sets the mode, display point, delay, start threshold and frequency
 * per session. EndOfGame or RestartPressed then run DisplayAdsIfNeeded, which schedules ShowAd
 * after the delay and raises a short wait flag that other code can poll. ShouldLoadAd applies the
 * same test without side effects.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Xml;
using System.Collections.Generic;

public class AdsManager : MonoBehaviour
{
	#region -- Nest Types --
	public enum AdsMode
	{
		TimeBased = 0,
		GameBased,
	};

	public enum AdsDisplayMode
	{
		OnRestart = 0,
		OnEndScreen,
	};
	#endregion
	
	#region -- Constants --

	#endregion
	
	#region -- Exported Editor Variables --
	#endregion
	
	#region -- Variables --
	/// <summary>
	/// Defaults used until the config arrives, or if it never does: game-based mode, ads on, every
	/// third game.
	/// </summary>
	protected AdsMode mode = AdsMode.GameBased;
	protected bool adsEnabled = true;
	protected int frequency = 3;
	/// <summary>
	/// Number of earlier launches, which is 0 on the first run because the stored value is read
	/// before it is incremented.
	/// </summary>
	protected int currentSession;
	
	// XML Path to ads config
	protected string adsConfigURL 	= "http://games.example/dev/rollerpolar/admob_config.xml";
	
	protected string platformFilter = "android";
	
	protected AdsDisplayMode displayMode;
	protected int startThreshold;
	protected int endOfGameCount;
	protected double startTime;
	protected double lastAdDisplayedTime;
	protected float delayBeforeDisplayingAd;
	protected bool adsDelayedFlag;
	public bool forceCrossPromotion;
	public bool popUpDisplayed;
	#endregion

	#region -- Properties --
	public static AdsManager instance;
	#endregion
	
	#region -- Unity Methods --

	void Awake ()
	{
		// The first instance survives scene loads and any later copy destroys its own GameObject,
		// so Init runs once per launch.
		if (!instance)
		{
			Init();
			instance = this;
			DontDestroyOnLoad(gameObject);
		} else
		{
			Destroy(gameObject);
		}
	}
	
	void Init()
	{
		if(GameSettings.getPlatform() == GameSettings.PlatformTypes.ios)
		{
			platformFilter = "ios";
		}
		
		currentSession = PlayerPrefs.GetInt("sessionNumber", 0);
		PlayerPrefs.SetInt("sessionNumber", currentSession+1);
		PlayerPrefs.Save();

		DateTime epochStart = new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc);
		int cur_time = (int) (System.DateTime.UtcNow - epochStart).TotalSeconds;
		StartCoroutine(WaitForXMLFileRequest(new WWW(adsConfigURL+"?t="+cur_time)));
		// Launch time on the same seconds scale as cur_time, used as the origin for the time-based
		// start threshold.
		startTime = (System.DateTime.UtcNow - epochStart).TotalSeconds;
		endOfGameCount = 0;
	}
	#endregion

	IEnumerator WaitForXMLFileRequest(WWW www)
	{
		yield return www;
		
		if ( www.error == null )
		{
			SetAdsParameters(www.text);
		}
	}
	
	void SetAdsParameters(string data)
	{
		SortedDictionary<int, int> freqParams = new SortedDictionary<int, int>();
		SortedDictionary<int, int> startParams = new SortedDictionary<int, int>();
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(data);
		XmlNodeList xmlNodeList = doc.GetElementsByTagName("ads");
		XmlNode root = null;
		
		if (xmlNodeList.Count> 0)
		{
			root=xmlNodeList.Item(0);
		}
		
		foreach(XmlNode node in root.ChildNodes)
		{
			if (node.Name == ("config"))
			{
				// Config elements without a platform attribute apply to every platform.
				if (node.Attributes.GetNamedItem("platform") != null && node.Attributes.GetNamedItem("platform").Value != platformFilter)
				{
					continue;	
				}
				
				foreach(XmlNode paramsNode in node.ChildNodes)
				{
					if (paramsNode.Name == ("mode"))
					{
						mode = (paramsNode.InnerText == "time") ? AdsMode.TimeBased : AdsMode.GameBased;
					} else
					if (paramsNode.Name == ("display"))
					{
						displayMode = (paramsNode.InnerText == "onRestart") ? AdsDisplayMode.OnRestart : AdsDisplayMode.OnEndScreen;
						if (paramsNode.Attributes.GetNamedItem("delay") != null)
						{
							delayBeforeDisplayingAd = float.Parse(paramsNode.Attributes.GetNamedItem("delay").Value, System.Globalization.CultureInfo.InvariantCulture);
						}
					} else
					if (paramsNode.Name == ("enabled"))
					{
						adsEnabled = (paramsNode.InnerText == "true");
					} else
					if (paramsNode.Name == ("forceCrossPromotion"))
					{
						forceCrossPromotion = (paramsNode.InnerText == "true") && currentSession > 0;
					} else
					if (paramsNode.Name == ("start"))
					{
						int session = 0;
						if (paramsNode.Attributes.GetNamedItem("session") != null)
						{
							session = int.Parse(paramsNode.Attributes.GetNamedItem("session").Value);
						}
						// Add throws ArgumentException if two start entries share a session value,
						// and the same holds for frequency entries.
						startParams.Add(session, int.Parse(paramsNode.InnerText));
					} else
					if (paramsNode.Name == ("frequency"))
					{
						int session = 0;
						if (paramsNode.Attributes.GetNamedItem("session") != null)
						{
							session = int.Parse(paramsNode.Attributes.GetNamedItem("session").Value);
						}
						freqParams.Add(session, int.Parse(paramsNode.InnerText));
					}
				}
				
				
			}
		}
		
		// SortedDictionary iterates keys in ascending order, so the entry with the largest session
		// not above currentSession wins; for example, entries 0→5 and 3→2 give 2 at session 4 and
		// 5 at session 1.
		foreach(KeyValuePair<int, int> freqPair in freqParams)
		{
			if (freqPair.Key <= currentSession)
			{
				frequency = freqPair.Value;
			}
		}
		
		foreach(KeyValuePair<int, int> startPair in startParams)
		{
			if (startPair.Key <= currentSession)
			{
				startThreshold = startPair.Value;
			}
		}
	}
	
	protected void DisplayAdsIfNeeded()
	{
		if (AreAdsRemoved())
		{
			return;		
		}
		
		if (mode == AdsMode.TimeBased)
		{
			DateTime epochStart = new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc);
			int cur_time = (int) (System.DateTime.UtcNow - epochStart).TotalSeconds;
			
			// In time mode, an ad needs at least startThreshold seconds since launch and more than
			// frequency seconds since the last scheduled ad; lastAdDisplayedTime starts at 0, so
			// the first ad depends only on the start threshold.
			if (cur_time >= startTime + startThreshold && 
				cur_time > lastAdDisplayedTime + frequency &&
				RalnozoUtils.IsAdLoaded())
			{
				adsDelayedFlag = true;
				// Invoke finds the method by name, so renaming ShowAd or DisableDelayFlag silently
				// stops the call.
				Invoke("ShowAd", delayBeforeDisplayingAd);
				lastAdDisplayedTime = cur_time;
			}
			
		} else
		if (mode == AdsMode.GameBased)
		{
			// In game mode, with start 2 and frequency 3, calls at counts 2, 5 and 8 qualify; a
			// frequency of 0 throws DivideByZeroException.
			if (endOfGameCount >= startThreshold && 
				(endOfGameCount - startThreshold) % frequency == 0 &&
				RalnozoUtils.IsAdLoaded())
			{
				adsDelayedFlag = true;
				Invoke("ShowAd", delayBeforeDisplayingAd);
			}
			// Incremented after the test, so the first call is tested with 0, and incremented on
			// every call even when no ad is loaded.
			endOfGameCount++;
		} else {
			adsDelayedFlag = false;
		}
	}
	
	protected void ShowAd()
	{
		RalnozoUtils.ShowAd();
		// Keeps ShouldWaitForAds true for half a second after the ad is requested.
		Invoke("DisableDelayFlag", 0.5f);
	}
	
	protected void DisableDelayFlag()
	{
		adsDelayedFlag = false;
	}
	
	public void EndOfGame()
	{
		if (displayMode == AdsDisplayMode.OnEndScreen)
		{
			DisplayAdsIfNeeded();
		}
	}
	
	public void RestartPressed()
	{
		if (displayMode == AdsDisplayMode.OnRestart)
		{
			DisplayAdsIfNeeded();
		}
	}
	
	#region -- Public Methods --
	public bool AreAdsRemoved()
	{
		string removeString = PlayerPrefs.GetString("AdsRemoved");
		// Ads are off when the stored AdsRemoved string is "true" or when the config's enabled
		// element holds anything other than true.
		return removeString == "true" || !adsEnabled;
	}
	
	public bool ShouldWaitForAds()
	{
		return adsDelayedFlag;
	}
	
	public int GetCurrentSession()
	{
		return currentSession;
	}

	/// <summary>
	/// Uses the same thresholds as DisplayAdsIfNeeded but skips the loaded-ad check, the counter
	/// increment and the time update, so it predicts whether the next call would qualify.
	/// </summary>
	public bool ShouldLoadAd()
	{
		if (AreAdsRemoved())
		{
			return false;		
		}
		
		if (mode == AdsMode.TimeBased)
		{
			DateTime epochStart = new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc);
			int cur_time = (int) (System.DateTime.UtcNow - epochStart).TotalSeconds;
			
			if (cur_time >= startTime + startThreshold && 
				cur_time > lastAdDisplayedTime + frequency)
			{
				return true;
			}
			
		} else
		if (mode == AdsMode.GameBased)
		{
			if (endOfGameCount >= startThreshold && 
				(endOfGameCount - startThreshold) % frequency == 0)
			{
				return true;
			}
		} 
		return false;
	}

	public AdsDisplayMode GetAdsDisplayMode()
	{
		return displayMode;
	}
	
	#endregion
	

}
