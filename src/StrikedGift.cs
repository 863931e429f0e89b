/*
 * Shows this object only when GiftList holds true at index wichone, checked on Start and whenever
 * CheckStrike is called again.
 */
using UnityEngine;
using UnityEngine.UI;

public class StrikedGift : MonoBehaviour
{
    public int wichone=0;

    public bool AllreadyGifted;
	
	void Start ()
    {
        CheckStrike();
	}

    public void CheckStrike()
    {
        AllreadyGifted = GlobalsSingleton.Instance.GiftList[wichone];
        if (AllreadyGifted)
        {
            this.gameObject.SetActive(true);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }
}
