/*
 * Wraps the GoogleMobileAd plugin and Unity Ads behind one persistent object, and also opens the
 * store and social pages from menu buttons. Instance finds the object in the scene or instantiates
 * the AdsSingleton prefab from Resources, and Start keeps it alive across scene loads. Each banner
 * field holds one banner of its kind. The inter-screen banner is made in ShowInterScrenBanner,
 * placed when its load callback fires, and shown later by ShowInterScreenBannerNow, while
 * HideInterScreenBanner only hides it, so it can be shown again.
 */
using UnityEngine;

public class AdsSingleton : MonoBehaviour {
	// Singleton
	private static AdsSingleton m_Instance = null;
	public static AdsSingleton Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = FindObjectOfType(typeof(AdsSingleton)) as AdsSingleton;
				if (m_Instance == null)
				{
					// Only reached when no instance is in the scene; the prefab must sit in a
					// Resources folder under exactly this name.
					AdsSingleton  prefab=Resources.Load("AdsSingleton",typeof(AdsSingleton)) as AdsSingleton;
					m_Instance=Instantiate(prefab);
				}
			}
			return m_Instance;
		}
	}

	GoogleMobileAdBanner SmartBanner;
	GoogleMobileAdBanner BigBanner;
	GoogleMobileAdBanner InterScreenBanner;
	public bool AgressiveAds;
	string PackageName="com.examplestudio.stunt";
	string PlainStoreUrl="https://play.google.com/store/apps/details?id=com.examplestudio.stunt";
	void Start () {
		DontDestroyOnLoad(this);
	}

	public void LoadInterstitial()
	{
		GoogleMobileAd.LoadInterstitialAd();
	}
	public void ShowInterstitial()
	{
		GoogleMobileAd.ShowInterstitialAd();
	}

	public void BannerInterScreen()
	{
		InterScreenBanner=GoogleMobileAd.CreateAdBanner(300,100,GADBannerSize.BANNER);
		
	}
	public void LoadSmartBanner()
	{
		if(SmartBanner!=null)
		{
			// The banner of an earlier Home visit is destroyed, so at most one smart banner exists.
			GoogleMobileAd.DestroyBanner(SmartBanner.id);
		}
		// ShowOnLoad is turned off below, so the banner stays hidden until ShowSmartBanner is
		// called.
		SmartBanner=GoogleMobileAd.CreateAdBanner(TextAnchor.UpperCenter,GADBannerSize.SMART_BANNER);
		Debug.Log("Preparing Smart Banner *************************");
		if(SmartBanner!=null)
		{
			SmartBanner.ShowOnLoad=false;
		}
	}
	void OnBannerLoadedAction(GoogleMobileAdBanner banner)
	{
		banner.OnLoadedAction-=OnBannerLoadedAction;
		banner.Show();
	}
	public void HideSmartBanner()
	{
		if(SmartBanner!=null)
		{
			SmartBanner.Hide();
		}
	}
	public void ShowSmartBanner()
	{
		Debug.Log("Show Smart Banner *************************");
		if(SmartBanner!=null)
		{
			SmartBanner.Show();
		}
	}

	public void ShowInterScrenBanner()
	{
		Debug.Log("ShowInterScreenBanner *****************");
		if(InterScreenBanner!=null)
		{
			// The previous rectangle is destroyed first, so repeated calls leave one inter-screen
			// banner rather than piling them up.
			GoogleMobileAd.DestroyBanner(InterScreenBanner.id);
			InterScreenBanner=null;
		}

		InterScreenBanner=GoogleMobileAd.CreateAdBanner(TextAnchor.MiddleCenter,GADBannerSize.MEDIUM_RECTANGLE);
		if(InterScreenBanner!=null)
		{
			InterScreenBanner.ShowOnLoad=false;
			InterScreenBanner.OnLoadedAction+=PlaceInterScreenAdsOnScreen;
		}
	}
	public void PlaceInterScreenAdsOnScreen(GoogleMobileAdBanner banner)
	{
		Debug.Log("PlaceInterScreenAdsOnScreen *****************");
		InterScreenBanner=banner;
		int BannerWidth=GoogleMobileAd.GetBanner(banner.id).width;
		int BannerHeight=GoogleMobileAd.GetBanner(banner.id).height;
		// Integer division puts the left edge at a quarter of the screen width minus half the
		// banner width, and centres the banner vertically; a 1920x1080 screen with a 300x250
		// banner gives (330, 415).
		Vector2 BannerPosition =new Vector2((Screen.width/4)-(BannerWidth/2),(Screen.height/2)-(BannerHeight/2));
		InterScreenBanner.SetBannerPosition((int)BannerPosition.x,(int)BannerPosition.y);
	}

	public void HideInterScreenBanner()
	{
		Debug.Log("HideInterScreenBanner *****************");
		if(InterScreenBanner!=null)
		{
			InterScreenBanner.Hide();
		}
	}
	public void ShowInterScreenBannerNow()
	{
		Debug.Log("ShowBannerNow *****************");
		if(InterScreenBanner!=null)
		{
			InterScreenBanner.Show();
		}
	}

	#region UNITY ADS
	public void ShowAd()
	{
		// If no Unity ad is ready, the call does nothing and nothing retries it.
		if (UnityEngine.Advertisements.Advertisement.IsReady()) {
			UnityEngine.Advertisements.Advertisement.Show();
		}
	}
	#endregion

	#region MENUS

	public void MoreGame()
	{
		Application.OpenURL("https://moregames.examplestudio.example/");
	}
	public void RateGame()
	{
		// The market: scheme opens the store app directly, whereas GoToStoreFromWeb opens the web
		// page.
		Application.OpenURL("market://details?id="+PackageName);
	}
	public void GoToFb()
	{
		Application.OpenURL("https://www.facebook.com/examplestudio/");
	}
	public void GoToTwitter()
	{
		Application.OpenURL("https://twitter.com/examplestudio");
	}
	public void GoToGplus()
	{
		Application.OpenURL("https://plus.google.com/communities/EXAMPLE_COMMUNITY_ID");
	}
	public void GoToYoutube()
	{
		Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID");
	}
	public void GoToStoreFromWeb()
	{
		Application.OpenURL(PlainStoreUrl);
	}
	#endregion
}
