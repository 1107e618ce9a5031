/*
 * Downloads an XML advert feed on Awake and builds one AdUnit component per matching advert,
 * keeping them in units. The feed entry whose id equals this app's identifier only supplies the
 * store-page URL. Other entries may mark a promotion popup, which is flagged once per popup id
 * through PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System;


public class Ads : MonoBehaviour 
{
	#region -- Nest Types --

	#endregion
	
	#region -- Constants --
	#endregion
	
	#region -- Exported Editor Variables --
	
	#endregion
	
	#region -- Variables --

/*
 * VARIABLES
 * */

	protected string adsDescriptionURL 	= "http://www.games.example/scripts/iosad.xml";
	protected string appIdentifier 		= "rollerpolar";
	protected string adSizeIdentifier	= "small";

	protected string platformFilter = "ios";
	protected string filter	= "rollerpolar";
	protected string moreRalnozoURL = "https://play.google.com/store/apps/developer?id=Ralnozo";

	public List<AdUnit> units = new List<AdUnit>();
	public AdUnit popupAd;
	public bool shouldDisplayPopup;
	
	#endregion
	
	#region -- Properties --

	#endregion
	#region -- Unity Methods --
	void Awake () 
	{
		// Platforms other than Android and iOS keep the field defaults.
		switch(Application.platform)
		{
		case RuntimePlatform.Android:
			platformFilter = "android";
			moreRalnozoURL = "https://play.google.com/store/apps/developer?id=Ralnozo";
			break;
		case RuntimePlatform.IPhonePlayer:
			platformFilter = "ios";
			moreRalnozoURL = "https://itunes.apple.com/artist/ralnozo/id568079484";
			break;
		}
		DateTime epochStart = new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc);
		// Seconds since a fixed start instant, appended as a query value so that each request URL
		// differs.
		int cur_time = (int) (System.DateTime.UtcNow - epochStart).TotalSeconds;

		StartCoroutine(WaitForXMLFileRequest(new WWW(adsDescriptionURL+"?t="+cur_time)));
	}
	#endregion
	
	#region -- Public Methods --

	
	#endregion
	
	#region -- Private/Protected Methods --
	#endregion
	
	IEnumerator WaitForXMLFileRequest(WWW www)
	{
		yield return www;
		
		if ( www.error == null )
		{
			InitAds(www.text);
		}
	}
	
	void InitAds(string data)
	{
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(data);
		XmlNodeList xmlNodeList = doc.GetElementsByTagName("games");
		XmlNode root = null;
		
		if (xmlNodeList.Count> 0)
		{
			root=xmlNodeList.Item(0);
		}
		
		// Only the children of the first games element are read.
		foreach(XmlNode node in root.ChildNodes)
		{
			if (node.Name == ("game"))
			{
				if (node.Attributes.GetNamedItem("id").Value == appIdentifier)
				{
					// This is the More Ralnozo App
					InitMoreRalnozo(node.ChildNodes);
				} else
				{
					AddAd(node.Attributes.GetNamedItem("id").Value, node.ChildNodes);
					var needsPopup = node.Attributes.GetNamedItem("popup");
					// The popup is never flagged in the first session, whose session count is 0;
					// this needs AdsManager.instance to exist when the feed arrives.
					if (needsPopup != null && needsPopup.Value != null && AdsManager.instance.GetCurrentSession() > 0)
					{
						int id = Int32.Parse(needsPopup.Value);
						int lastId = PlayerPrefs.GetInt("PromotionPopupId", -1);
						// The last unit added becomes the popup candidate even when its popup id
						// is not newer than the stored one.
						popupAd = units[units.Count-1];
						// The stored id defaults to -1, so any popup id of 0 or more shows once;
						// for example, stored 3 and feed 4 flags the popup and stores 4, and a
						// later launch with 4 does not.
						if (id > lastId)
						{
							shouldDisplayPopup = true;
							PlayerPrefs.SetInt("PromotionPopupId", id);
							PlayerPrefs.Save();
						}
					}					
				}
			}
		}
		
	}
	
	protected void AddAd(string ad, XmlNodeList nodeList)
	{
		if (ad == null || nodeList == null)
		{
			return;
		}
		
		XmlNode templateNodeList = getFirstNodeWithName(nodeList, "adverts");
		if (templateNodeList == null)
		{
			return;	
		}
		
		foreach(XmlNode xmlNode in templateNodeList.ChildNodes)
		{
			if (xmlNode.Name == ("advert"))
			{
				// An advert lacking the size, platform or filter attribute passes that test; one
				// whose value differs is skipped.
				if (xmlNode.Attributes.GetNamedItem("size") != null && xmlNode.Attributes.GetNamedItem("size").Value != adSizeIdentifier)
				{
					continue;
				}
				if (xmlNode.Attributes.GetNamedItem("platform") != null && xmlNode.Attributes.GetNamedItem("platform").Value != platformFilter)
				{
					continue;	
				}
				if (xmlNode.Attributes.GetNamedItem("filter") != null && xmlNode.Attributes.GetNamedItem("filter").Value != filter)
				{
					continue;	
				}
				
				AdUnit newAdUnit = gameObject.AddComponent<AdUnit>();
				// link and src are read without null checks, so each kept advert must carry both.
				newAdUnit.Init(xmlNode.Attributes.GetNamedItem("link").Value, xmlNode.Attributes.GetNamedItem("src").Value);
				units.Add(newAdUnit);
			}
		}
	}
	
	protected void InitMoreRalnozo(XmlNodeList nodeList)
	{
		if (nodeList == null)
		{
			return;	
		}
		
		foreach(XmlNode node in nodeList)
		{
			// The first child of the matching element name with this platform and a link attribute
			// sets the store-page URL; later matches are ignored.
			if (node.Name == ("moreRalnozo") && 
				node.Attributes.GetNamedItem("platform") != null && node.Attributes.GetNamedItem("platform").Value == platformFilter &&
				node.Attributes.GetNamedItem("link") != null)
			{
				moreRalnozoURL = node.Attributes.GetNamedItem("link").Value;
				break;
			}
		}
	}
	
	XmlNode getFirstNodeWithName(XmlNodeList nodeList, string nodeName)
	{
		foreach(XmlNode node in nodeList)
		{
			if (node.Name == nodeName)
			{
				return node;	
			}
		}
		
		return null;
	}

	/// <summary>
	/// Android and iOS always open fixed store pages, replacing any URL from the feed; other values
	/// open whatever the field holds.
	/// </summary>
	public void OpenMoreRalnozo(GameSettings.PlatformTypes which) {
		if(which == GameSettings.PlatformTypes.android){
			moreRalnozoURL = "https://play.google.com/store/apps/developer?id=Ralnozo";
		}
		else if(which == GameSettings.PlatformTypes.ios){
			moreRalnozoURL = "https://itunes.apple.com/artist/ralnozo/id568079484";
		}
		Application.OpenURL(moreRalnozoURL);
	}
}
