/*
 * Gift buttons open a social page through GlobalsSingleton, then one second later each listed
 * StrikedGift rechecks its strike.
 */
using UnityEngine;
using System.Collections.Generic;

public class GiftPanelRefresher : MonoBehaviour {

	public List<StrikedGift> Strikes = new List<StrikedGift>();
	
	/// <summary>
	/// Invoke calls Refresh by name, so renaming it breaks all four delayed calls.
	/// </summary>
	public void Refresh()
	{
		foreach(StrikedGift SG in Strikes)
		{
			SG.CheckStrike();
		}
	}

	public void TwitterGift()
	{
		GlobalsSingleton.Instance.GoToTwitter();
		Invoke("Refresh", 1.0f);

	}
	
	public void FacebookGift()
	{
		GlobalsSingleton.Instance.GoToFB();
		Invoke("Refresh", 1.0f);
	}

	public void GplusGift()
	{
		GlobalsSingleton.Instance.GotoGgPlus();
		Invoke("Refresh", 1.0f);
	}

	public void YoutubeGift()
	{
		GlobalsSingleton.Instance.GoToYoutube();
		Invoke("Refresh", 1.0f);
	}
}
