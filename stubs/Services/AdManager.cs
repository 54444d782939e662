// Stand-in for the game's ad service facade (banner, interstitial, full-screen ad, offer wall).
// No ad network is here: nothing is ever shown; each call is logged ("ads: ...").
using UnityEngine;

public class AdManager : MonoBehaviour
{
    /// <summary>
    /// Whether the player bought ads off; the service cannot read the save file, so whoever
    /// builds the scene sets it.
    /// </summary>
    public bool AdsOff { get; set; }

    /// <summary>
    /// While true, no ad is to be shown (set during the match countdown).
    /// </summary>
    public bool Sleep { get; set; }

    /// <summary>
    /// Asks for an interstitial at the next chance.
    /// </summary>
    public bool ShowInterstitial { get; set; }

    public void ShowAd(bool subMenu)
    {
        Debug.Log("ads: ShowAd(" + subMenu + ")");
    }

    public void ShowBannerTop()
    {
        Debug.Log("ads: ShowBannerTop()");
    }

    public void HideBanner()
    {
        Debug.Log("ads: HideBanner()");
    }

    public void ShowOfferWall()
    {
        Debug.Log("ads: ShowOfferWall()");
    }
}
