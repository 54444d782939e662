/*
 * Names the string keys of the boolean flags kept in the user's UserFlags dictionary, which are
 * read and written through UserManager's flag methods.
 */
using UnityEngine;

public class UserFlag : MonoBehaviour
{
    /// <summary>
    /// Set when XP passes a level threshold and cleared by CompleteLevelUp; if it is still set at
    /// startup, UserManager opens the level-up popup again.
    /// </summary>
    public static string PendingLevelUp = "PendingLevelUp";
    public static string TutorialP1Complete = "TutorialP1Complete";
    public static string TutorialP2Complete = "TutorialP2Complete";
    public static string TutorialP3Complete = "TutorialP3Complete";
    public static string TutorialComplete = "TutorialComplete";
    /// <summary>
    /// These league flags are set when a league's last level is completed, so each league's
    /// achievement is reported only once.
    /// </summary>
    public static string AmateurComplete = "AmateurComplete";
    public static string ProComplete = "ProComplete";
    public static string SuperstarComplete = "SuperstarComplete";
    public static string LegendComplete = "LegendComplete";
    /// <summary>
    /// RateComple and RateNever both stop the rate prompt; they are set from the rating dialog's
    /// result.
    /// </summary>
    public static string RateComple = "RateComplete";
    public static string RateNever = "RateNever";
    public static string KitUpComplete = "KitUpComplete";
    public static string FirstLevelUpComplete = "FirstLevelUpComplete";
    public static string HorderComplete = "HorderComplete";
    public static string DeviceSocialAuthorized = "DeviceSocialAuthorized";
    public static string DoublerOwned = "DoublerOwned";
    public static string MadeSpecialOffer = "MadeSpecialOffer";
    public static string OfferDeclined = "OfferDeclined";
    public static string AdsOff = "AdsOff";
}
