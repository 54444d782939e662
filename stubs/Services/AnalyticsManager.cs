// Stand-in for the game's analytics facade: each call is recorded, as "Name(arg, ...)", in Events
// and logged ("analytics: ...") instead of being sent anywhere.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each public method hands its own name and its arguments to Record, with bools and ints first
/// turned into text by ToString, and Record joins them into one entry; the string constants are not
/// used by any method here, and no argument is checked against them.
/// </summary>
public class AnalyticsManager : MonoBehaviour
{
    public const string PAGE_CAMPAIGN = "Campaign";
    public const string PAGE_SHOP = "Shop";

    public const string SECTION_CAMPAIGN_AMATEUR = "Amateur";
    public const string SECTION_CAMPAIGN_PRO = "Pro";
    public const string SECTION_CAMPAIGN_SUPERSTAR = "Superstar";
    public const string SECTION_CAMPAIGN_LEGENDARY = "Legendary";
    public const string SECTION_COINS = "Coins";

    public const string TUTORIAL_SKIP_START = "SkipAtStart";
    public const string TUTORIAL_SKIP_IN_UI = "SkipInUI";
    public const string TUTORIAL_SKIP_IN_GAME = "SkipInGame";

    public const string SPECIAL_OFFER_START = "Start";
    public const string SPECIAL_OFFER_START_BUY = "StartBuy";
    public const string SPECIAL_OFFER_CANCEL_BUY = "CancelBuy";
    public const string SPECIAL_OFFER_COMPLETE_BUY = "CompleteBuy";
    public const string SPECIAL_OFFER_DECLINE = "Decline";

    /// <summary>
    /// Every event recorded, oldest first; a null argument shows as "null".
    /// </summary>
    public readonly List<string> Events = new List<string>();

    public void NavigatePage(string page, string section)
    {
        Record("NavigatePage", page, section);
    }

    public void TutorialAction(string action)
    {
        Record("TutorialAction", action);
    }

    public void SpecialOfferAction(string action)
    {
        Record("SpecialOfferAction", action);
    }

    public void BuyItem(string itemName)
    {
        Record("BuyItem", itemName);
    }

    public void BuyCoinsStart(string coinPack)
    {
        Record("BuyCoinsStart", coinPack);
    }

    public void BuyCoinsEnd(string coinPack, bool success)
    {
        Record("BuyCoinsEnd", coinPack, success.ToString());
    }

    public void RegisterSale(int amount)
    {
        Record("RegisterSale", amount.ToString());
    }

    public void ConsumeItem(string itemName)
    {
        Record("ConsumeItem", itemName);
    }

    public void LevelUp(string level, string levelNumber)
    {
        Record("LevelUp", level, levelNumber);
    }

    public void ResetLevel(string levelNumber, bool quickMatch)
    {
        Record("ResetLevel", levelNumber, quickMatch.ToString());
    }

    public void EndLevel(string levelNumber, bool quickMatch)
    {
        Record("EndLevel", levelNumber, quickMatch.ToString());
    }

    public void GameResults(string result, string levelNumber)
    {
        Record("GameResults", result, levelNumber);
    }

    public void PlayQuickMatch(string scene, string gameTime, string difficulty)
    {
        Record("PlayQuickMatch", scene, gameTime, difficulty);
    }

    public void PlayLevel(string levelNumber)
    {
        Record("PlayLevel", levelNumber);
    }

    private void Record(string name, params string[] args)
    {
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == null) args[i] = "null";
        }

        Events.Add(name + "(" + string.Join(", ", args) + ")");
        Debug.Log("analytics: " + Events[Events.Count - 1]);
    }
}
