// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAd, GoogleMobileAdBanner, GADBannerSize),
// an ad service: no ads are fetched or drawn; banners keep their state and log what they do.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GADBannerSize { BANNER, MEDIUM_RECTANGLE, SMART_BANNER }

public class GoogleMobileAdBanner
{
    public int id, width, height, x, y;
    public bool ShowOnLoad = true;
    public event Action<GoogleMobileAdBanner> OnLoadedAction;

    internal void Loaded()
    {
        Debug.Log("Banner " + id + " loaded (" + width + "x" + height + ")");
        if (ShowOnLoad) Show();
        OnLoadedAction?.Invoke(this);
    }

    public void Show() { Debug.Log("Banner " + id + " shown at " + x + "," + y); }
    public void Hide() { Debug.Log("Banner " + id + " hidden"); }
    public void SetBannerPosition(int x, int y) { this.x = x; this.y = y; Debug.Log("Banner " + id + " placed at " + x + "," + y); }
}

public static class GoogleMobileAd
{
    static readonly Dictionary<int, GoogleMobileAdBanner> banners = new Dictionary<int, GoogleMobileAdBanner>();
    static int nextId = 1;

    public static void Init() { Debug.Log("GoogleMobileAd initialised (no ads here)"); }
    public static void LoadInterstitialAd() { Debug.Log("Interstitial requested"); }
    public static void ShowInterstitialAd() { Debug.Log("Interstitial shown"); }

    /// <summary>
    /// The anchor argument is ignored here and the banner stays at 0,0, while the plug-in places
    /// the banner at that screen anchor.
    /// </summary>
    public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size) { return Create(size); }
    public static GoogleMobileAdBanner CreateAdBanner(int x, int y, GADBannerSize size)
    {
        GoogleMobileAdBanner b = Create(size);
        b.x = x;
        b.y = y;
        return b;
    }

    /// <summary>Standard sizes; the banner reports it has loaded one frame later.</summary>
    static GoogleMobileAdBanner Create(GADBannerSize size)
    {
        var b = new GoogleMobileAdBanner { id = nextId++ };
        if (size == GADBannerSize.BANNER) { b.width = 320; b.height = 50; }
        else if (size == GADBannerSize.MEDIUM_RECTANGLE) { b.width = 300; b.height = 250; }
        else { b.width = Screen.width; b.height = 50; }
        banners[b.id] = b;
        Debug.Log("Banner " + b.id + " created: " + size);
        Engine.nextFrame.Add(() => { if (banners.ContainsKey(b.id)) b.Loaded(); });
        return b;
    }

    public static GoogleMobileAdBanner GetBanner(int id) { return banners.TryGetValue(id, out GoogleMobileAdBanner b) ? b : null; }
    public static void DestroyBanner(int id) { banners.Remove(id); Debug.Log("Banner " + id + " destroyed"); }
}
