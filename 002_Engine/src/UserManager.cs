/*
 * Keeps the user's coins, XP, level, skills, flags, team name and icon in the Database user record
 * and saves the record after each change unless told not to. Update polls for Database,
 * ItemManager and DeviceSocialBase, starts Init once the user record exists, marks the manager
 * ready, builds the icon map, then reopens any level-up left pending. Coin and XP changes tween
 * display values through UpdateCoinsValue and UpdateXpValue; the XP tween can raise the level, and
 * when it ends the level-up popup opens, whose CompleteLevelUp hands out the rewards.
 * LevelCompleted unlocks the next campaign, records plays and sub-objectives, and may show the
 * rate prompt.
 */
using System.Linq;
using GameCenter.Client.Commands;
using UnityEngine;
using Hashtable = System.Collections.Hashtable;
using System.Collections.Generic;
using System;
using System.Collections;
using BallGame.Engine.Database;
using Engine.Game.Soccer.Engine.Database;

public class UserManager : MonoBehaviour
{
    /// <summary>
    /// Atlas id whose textures are the team icons; each texture name must end in two digits, which
    /// become its icon number.
    /// </summary>
    private const string TeamIconId = "94ba455f-86e1-4525-ab46-21c14e24457b"; 
    public int Coins { get; private set; }
    /// <summary>
    /// XPBottom and XPTop bound the current level's XP range; during a tween XPCurrent follows the
    /// animated value, not the stored total.
    /// </summary>
    public int XPTop { get; private set; }
    public int XPBottom { get; private set; }
    public int XPCurrent { get; private set; }
    public float XPPercent { get; private set; }
    public int Level { get; private set; }
    public enum Skill
    {
        Passing,
        Movement,
        Defence,
        Attack
    }
    /// <summary>
    /// Defaults shown until Init copies the stored values; the level starts at 1.
    /// </summary>
    public UserManager()
    {
        Coins = 0;
        XPTop = 0;
        XPBottom = 0;
        XPCurrent = 0;
        XPPercent = 0f;
        Level = 1;
    }
    
    public GameObject LevelUpTemplate;
    private Database _database;
    private ItemManager _itemManager;
    /// <summary>
    /// True once the database, user record and ItemManager are all found; the icon map is built at
    /// that moment.
    /// </summary>
    public bool IsReady { get; private set; }
    private DeviceSocialBase _deviceSocial;
    private GameObject _levelUpPopUp;
    private GameObject _WelcomepopUp;
    /// <summary>
    /// Set at the start of Init so the coroutine is started only once.
    /// </summary>
    private bool _initd;
    private bool _checkedForPendingLevelUp;
    /// <summary>
    /// Maps icon number to texture name, filled from the team icon atlas.
    /// </summary>
    private Dictionary<int, string> _icons;
    void Update()
    {
        if (this._database == null)
        {
            this._database = FindObjectOfType<Database>();
        }


        // Init can start before ItemManager is found; it needs only the user record.
        if (!this._initd && this._database != null && this._database.User != null)
        {
            StartCoroutine(Init());
        }

        if (this._itemManager == null)
        {
            _itemManager = FindObjectOfType<ItemManager>();
        }

        if (this._deviceSocial == null)
        {
            this._deviceSocial = FindObjectOfType<DeviceSocialBase>();
        }

        // IsReady is only ever set true here, so this block runs at most once.
        if (!this.IsReady && this._database != null && this._database.User != null && this._itemManager != null)
        {

            this.IsReady = true;

            if (this._icons == null)
            {
                this._icons = new Dictionary<int, string>();
            }

            foreach (var atlasEntry in this._database.AtlasList)
            {
                if (atlasEntry.Id == TeamIconId)
                {
                    foreach (var atlasTexture in atlasEntry.Textures)
                    {
                        var key = atlasTexture.Texture;
                        // The last two characters are parsed as the icon number, e.g. a name
                        // ending in 07 maps to 7; a non-numeric ending throws from Convert.ToInt32
                        // and a repeated number throws from Dictionary.Add.
                        this._icons.Add(Convert.ToInt32(key.Substring(key.Length-2)), key);
                    }
                }
            }
        }

        // Checked once after readiness, so a level-up left pending in an earlier session opens its
        // popup again.
        if (this.IsReady && !this._checkedForPendingLevelUp)
        {
            this._checkedForPendingLevelUp = true;
            if (GetFlagValue(UserFlag.PendingLevelUp))
            {
                StartLevelUp();
            } 
        }
    }

    private IEnumerator Init()
    {
        this._initd = true;
        // The level at once: a pending level-up opens its popup in this same frame.
        this.Level = this._database.User.Level;
       
        // Until this wait ends, XPBottom, XPTop and XPCurrent keep their constructor defaults of
        // 0.
        yield return new WaitForEndOfFrame();
        // Counts the coin display up from 0; the duration grows with the balance, from 0.5 s at
        // 25000 tokens or fewer to 1.5 s at 75000 or more.
        LeanTween.value(gameObject, "UpdateCoinsValue", 0f, _database.User.Tokens, Mathf.Clamp(_database.User.Tokens / 50000f, 0.5f, 1.5f));
        if (this._database.User.Level == 1)
        {
            this.XPBottom = 0;
        }
        else
        {
            // Level n spans LevelXP entries n - 2 to n - 1, e.g. level 3 uses entries 1 and 2;
            // level 1 starts from 0.
            this.XPBottom = (int)_database.LevelXP.Get(_database.User.Level - 2) ;
        }
        this.XPTop = (int) _database.LevelXP.Get(_database.User.Level - 1);
        this.XPCurrent = (int) _database.User.Xp;
        // Progress through the current level, clamped to 0..1, e.g. bottom 100, top 300 and 250 XP
        // give 0.75.
        this.XPPercent = Mathf.Clamp((float) (XPCurrent - XPBottom)/(float) (XPTop - XPBottom), 0f, 1f);
    }

    public GetUserResponse GetRawUserObject()
    { 
        return this._database.User;
    }

    /// <summary>
    /// amount may be negative: the uint cast wraps and unsigned addition then subtracts it, e.g.
    /// 500 plus (uint)-200 gives 300.
    /// </summary>
    public void UpdateCoins(int amount, bool save = true)
    {
        var old = this._database.User.Tokens;
        this._database.User.Tokens += (uint) amount;

        if (this._deviceSocial != null)
        {
            if (amount < 0)
            {
                // Spending counts toward BurningMoney by the amount spent.
                _deviceSocial.IncrementAchievement(Achievements.BurningMoney, amount*-1);
            }

            // Only checked while DeviceSocialBase is present; the flag keeps the achievement from
            // being reported twice.
            if (!this.GetFlagValue(UserFlag.HorderComplete) && _database.User.Tokens >= 100000)
            {
                this._deviceSocial.ReportAchievementAsComplete(Achievements.Horder);
                this.AddUserFlag(UserFlag.HorderComplete, true);
            }
        }
       

        if (save)
        {
            this.SaveUser();
        }
        // Tweens the displayed Coins from the old balance to the new one over half a second by
        // calling UpdateCoinsValue on each step.
        LeanTween.value(gameObject, "UpdateCoinsValue", old, _database.User.Tokens, 0.5f);
    }

    public void UpdateCoinsValue(float val)
    {
        this.Coins = (int)val;
    }

    /// <summary>
    /// The stored XP changes at once; level changes happen later in UpdateXpValue as the tween
    /// passes thresholds, and UpdateXpComplete runs when the tween ends.
    /// </summary>
    public void UpdateXp(int amount, bool save = true)
    {
        var old = this._database.User.Xp;
        this._database.User.Xp += (uint)amount;

        if (save)
        {
            this.SaveUser();
        }

        Hashtable hash;
        hash = new Hashtable();
        hash.Add("onComplete", "UpdateXpComplete");

        LeanTween.value(gameObject, "UpdateXpValue", old, _database.User.Xp, 0.5f, hash);
    }

    public void UpdateXpValue(float val)
    {
        this.XPCurrent = (int) val;
        // Raises at most one level per call and none once the user level reaches the length of the
        // LevelXP curve; after a large gain, later tween steps raise more levels while the value
        // still exceeds the new top.
        if (this.XPCurrent > this.XPTop && this._database.User.Level < this._database.LevelXP.Curve.Length)
        {
            this.Level++;
            this._database.User.Level++;
            // The pending flag is saved together with the new level, so an interrupted level-up is
            // found again at next start.
            this.AddUserFlag(UserFlag.PendingLevelUp, true);
            this.XPBottom = (int)_database.LevelXP.Get(_database.User.Level - 2);
            this.XPTop = (int) _database.LevelXP.Get(_database.User.Level - 1);
            this.SaveUser();
        }
        // Recomputed on every step so the progress follows the tween, using the new bounds right
        // after a level rise.
        this.XPPercent = Mathf.Clamp((float)(this.XPCurrent - this.XPBottom) / (float)(this.XPTop - this.XPBottom), 0f, 1f);
    }

    public void UpdateXpComplete()
    {
        if (GetFlagValue(UserFlag.PendingLevelUp))
        {
            this.StartLevelUp();
        }
    }

    public void StartLevelUp()
    {
        // Parents the popup under the UICamera object and resets its scale and position so it
        // appears at template size at that object's origin.
        this._levelUpPopUp = (GameObject) Instantiate(LevelUpTemplate);
        this._levelUpPopUp.transform.parent = FindObjectOfType<UICamera>().gameObject.transform;
        this._levelUpPopUp.transform.localScale = new Vector3(1f, 1f, 1f);
        this._levelUpPopUp.transform.localPosition = new Vector3(0f, 0f, 0f); 
    }

    /// <summary>
    /// The grants pass save as false so that one final save covers them, and coins and items are
    /// given only when exactly three rewards are passed: coins from the first, one of each item
    /// named by the second and third.
    /// </summary>
    public void CompleteLevelUp(List<RewardEntry> rewards, Skill skill, bool save = true)
    {
        this.AddSkillPoint(skill, false);

        if (rewards != null && rewards.Count == 3)
        {
            this.UpdateCoins(rewards[0].RewardValue, false);
            this._itemManager.Additem( this._itemManager.GetItem(rewards[1].RewardId).Id, 1, false);
            this._itemManager.Additem( this._itemManager.GetItem(rewards[2].RewardId).Id, 1, false);
        }

        this.AddUserFlag(UserFlag.PendingLevelUp, false, false);

        if (_deviceSocial != null)
        {
            // The first reported level-up sends the whole current level as the increment, e.g. 4
            // for a level 4 user; later ones add 1.
            if (!GetFlagValue(UserFlag.FirstLevelUpComplete))
            {
                _deviceSocial.IncrementAchievement(Achievements.LeveledUp, Level);
                this.AddUserFlag(UserFlag.FirstLevelUpComplete, true);
            }
            else
            {
                _deviceSocial.IncrementAchievement(Achievements.LeveledUp, 1);
            }

            
        }

        if (save)
        {
            this.SaveUser();
        }

        // The popup is destroyed only after the rewards are applied; without a popup the rewards
        // are still applied.
        if (this._levelUpPopUp != null)
        {
            Destroy(this._levelUpPopUp);
            this._levelUpPopUp = null;
        }
    }

    /// <summary>
    /// Level 0 means the current level; other values are capped at the number of defined levels,
    /// e.g. 12 with 10 levels returns level 10's rewards.
    /// </summary>
    public List<RewardEntry> GetRewardsForLevel(int level = 0)
    {
        if (level == 0)
        {
            return this._database.LevelUpsPrefab.Levels[this.Level-1].Rewards;
        }

        return this._database.LevelUpsPrefab.Levels[Mathf.Min(level, this._database.LevelUpsPrefab.Levels.Count) - 1].Rewards;
    }

    public void SaveUser()
    {
        this._database.SaveUser(_database.PlayerId);
    }

    /// <summary>
    /// Returns null for a Skill value outside the four named cases.
    /// </summary>
    public string GetSkillLabel(Skill val)
    {
        switch (val)
        {
            case Skill.Attack:
                return Localization.instance.Get("ATTACK");
            case Skill.Defence:
                return Localization.instance.Get("DEFENSE");
            case Skill.Movement:
                return Localization.instance.Get("MOVEMENT");
            case Skill.Passing:
                return Localization.instance.Get("PASSING");
        }

        return null;
    }

    /// <summary>
    /// Returns 0 for a Skill value outside the four named cases.
    /// </summary>
    public float GetSkillValueBase(Skill val)
    {
        switch (val)
        {
            case Skill.Attack:
                return this._database.User.UserStatsProto.Attack;
            case Skill.Defence:
                return this._database.User.UserStatsProto.Defence;
            case Skill.Movement:
                return this._database.User.UserStatsProto.Movement;
            case Skill.Passing:
                return this._database.User.UserStatsProto.Passing;
        }

        return 0;
    }

    public void AddSkillPoint(Skill val, bool save = true)
    {
        switch (val)
        {
            case Skill.Passing:
                this._database.User.UserStatsProto.Passing++;
                break;
            case Skill.Defence:
                this._database.User.UserStatsProto.Defence++;
                break;
            case Skill.Movement:
                this._database.User.UserStatsProto.Movement++;
                break;
            case Skill.Attack:
                this._database.User.UserStatsProto.Attack++;
                break;
        }

        if (save)
        {
            this.SaveUser();
        }
    }

    /// <summary>
    /// Adds or overwrites the flag; a false value is still stored, and HasUserFlag then reports it
    /// as present.
    /// </summary>
    public void AddUserFlag(string flag, bool state, bool save = true)
    {
        if (this.HasUserFlag(flag))
        {
            this._database.User.UserFlags[flag] = state;
        }
        else
        {
            this._database.User.UserFlags.Add(flag, state);
        }

        if (save)
        {
            this.SaveUser();
        }
    }

    public void RemoveUserFlag(string flag, bool save = true)
    {
        if (this._database.User.UserFlags.ContainsKey(flag))
        {
            this._database.User.UserFlags.Remove(flag);
        }

        if (save)
        {
            this.SaveUser();
        }
    }

    public bool HasUserFlag(string flag)
    {
        return this._database.User.UserFlags.ContainsKey(flag);
    }
    
    /// <summary>
    /// Missing flags read as false, so a flag that was never set can be tested safely by callers.
    /// </summary>
    public bool GetFlagValue(string flag)
    {
        if(this.HasUserFlag(flag))
        {
            return this._database.User.UserFlags[flag];
        }
        return false;
    }
     
    /// <summary>
    /// Needs the icon map built in Update; an IconId with no matching texture throws
    /// KeyNotFoundException.
    /// </summary>
    public string GetUserIcon()
    {
        return this._icons[this._database.User.IconId];
    }

    public Dictionary<int, string> Icons
    {
        get { return this._icons; }
    }

    public string GetTeamName()
    {
        return this._database.User.TeamName;
    }

    public void UpdateTeamName(string val, bool save = true)
    {
        this._database.User.TeamName = val;
        if (save)
        {
            this.SaveUser();
        }
    }

    public void UpdateTeamIcon(int iconId, bool save = true)
    {
        // The user record keeps the icon id as a short.
        this._database.User.IconId = (short) iconId;

        if (save)
        {
            this.SaveUser();
        }
    }

    /// <summary>
    /// Searches the four leagues in order for the selected campaign; i is the league index and j
    /// the position within that league.
    /// </summary>
    public void LevelCompleted(List<string> completedSubObjectives, bool save = true)
    {

        List<List<Campaign>> leagues = new List<List<Campaign>>() { this._database.AmateurLevels, this._database.ProLevels, this._database.SuperstarLevels, this._database.LegendLevels };
        int i = 0;
        int j = 0;
        bool found = false;
        string nextCampaignId = null;
        foreach (List<Campaign> levels in leagues)
        {
            foreach (Campaign levelEntry in levels)
            {
                if (levelEntry.Id == this._database.SelectedCampaign.Id)
                {
                    found = true;
                    // Not the league's last level: the next level of the same league is unlocked.
                    if (j < levels.Count - 1)
                    {
                        nextCampaignId = levels[j + 1].Id;
                    }
                    // Last level of a league: the league is marked complete and, unless it is the
                    // final league, the next league's first level is unlocked, e.g. finishing the
                    // last amateur level unlocks the first pro level.
                    if (j == levels.Count - 1)
                    {
                        switch (i)
                        {
                            case 0:
                                this.ProcessEndOfLeague(UserFlag.AmateurComplete, Achievements.CompletedAmateurCampaign);
                                break;
                            case 1:
                                this.ProcessEndOfLeague(UserFlag.ProComplete, Achievements.CompletedProCampaign);
                                break;
                            case 2:
                                this.ProcessEndOfLeague(UserFlag.SuperstarComplete, Achievements.CompletedSuperstarCampaign);
                                break;
                            case 3:
                                this.ProcessEndOfLeague(UserFlag.LegendComplete, Achievements.CompletedLegendaryCampaign);
                                break;
                        }
                        if (i + 1 < leagues.Count)
                        {
                            nextCampaignId = leagues[i + 1][0].Id;
                        }
                    }
                    break;
                }
                j++;
            }
            if (found)
            {
                break;
            }
            j = 0;
            i++;
        }
        // The next campaign is added only if absent, so replaying an earlier level keeps the later
        // record's progress.
        if (nextCampaignId != null && !this._database.User.Campaigns.ContainsKey(nextCampaignId))
        {
            this._database.User.Campaigns.Add(nextCampaignId, new CampaignProto()
            {
                PlayCount = 0,
                SubObjectives = new List<string>()
            });
        }
        // Requires a user record for the selected campaign, or the indexer throws; the play count
        // raised here is what RewardsManager divides later rewards by.
        CampaignProto campaign = this._database.User.Campaigns[this._database.SelectedCampaign.Id];
        campaign.PlayCount = (short)(campaign.PlayCount + 1);
        if (campaign.SubObjectives == null)
        {
            campaign.SubObjectives = new List<string>();
        }
        // Merged without duplicates; these stored ids are what RewardsManager checks so their XP
        // is not paid again.
        foreach (string subObjective in completedSubObjectives)
        {
            if (campaign.SubObjectives.Contains(subObjective))
            {
                continue;
            }
            campaign.SubObjectives.Add(subObjective);
        }
        if (save)
        {
            this.SaveUser();
        }
        this.RateGame();
    }

    /// <summary>
    /// Acts only the first time a league is finished; the flag is set without saving, leaving the
    /// save to LevelCompleted.
    /// </summary>
    private void ProcessEndOfLeague(string leagueFlag, string achievement)
    {
        if (!GetFlagValue(leagueFlag))
        {

            this.AddUserFlag(leagueFlag, true, false);

            if (this._deviceSocial != null)
            {
                _deviceSocial.ReportAchievementAsComplete(achievement);
            }
        }
    }

    private void RateGame()
    {
        // Never prompts in quick matches or once the user has rated or declined.
        if (!this._database.uiQuickMatch && !GetFlagValue(UserFlag.RateComple) && !GetFlagValue(UserFlag.RateNever))
        {
            
            // LevelNumber must parse as an integer here, or int.Parse throws.
            int lvl = int.Parse(this._database.SelectedCampaign.LevelNumber);
            // Compares two boxed ints, so this is true when lvl % 2 is 1, that is on odd levels.
            bool showPopup = String.Equals(lvl % 2,1);


            // Prompts on level 3 and on odd levels above 4, e.g. 5, 7 and 9.
            if (lvl == 3 || (showPopup && lvl > 4))
            {
                AndroidRateUsPopUp.Create(Localization.instance.Get("RATE_TITLE"), string.Empty, "market://details?id=com.mellavio.crfooty", Localization.instance.Get("RATE_OK"), Localization.instance.Get("RATE_LATER"),  Localization.instance.Get("RATE_THANKS")).addEventListener("complete", new DataEventHandlerFunction(this.OnRateCompleteAndroid));
            }
        }
    }

   
    /// <summary>
    /// Removes its listener and stores RATED or DECLINED as a flag; any other result sets nothing,
    /// so the prompt can appear again on a later level.
    /// </summary>
    public void OnRateCompleteAndroid(CEvent e)
    {
        (e.dispatcher as AndroidRateUsPopUp).removeEventListener("complete", new DataEventHandlerFunction(this.OnRateCompleteAndroid));
        // e.data is unboxed as an int before the cast to the dialog result.
        AndroidDialogResult data = (AndroidDialogResult)((int)e.data);
        switch (data)
        {
            case AndroidDialogResult.RATED:
                this.AddUserFlag(UserFlag.RateComple, true);
                break;
            case AndroidDialogResult.DECLINED:
                this.AddUserFlag(UserFlag.RateNever, true);
                break;
        }
    }

    public UserStatsProto GetUserStats()
    {
        return this._database.User.UserStatsProto;
    }

    /// <summary>
    /// Resets coins to 1000 and empties the inventory and equipped items; the display tween uses
    /// Init's duration rule, so 1000 tokens count up over the 0.5 s minimum.
    /// </summary>
    public void ResetTutorialPhase2settings()
    {
        this._database.User.Tokens = 1000;
        this._database.User.InventoryItems = new Dictionary<string, short>();
        this._database.User.EquippedItems = new Dictionary<string, short>();
        this.SaveUser();

        LeanTween.value(base.gameObject, "UpdateCoinsValue", 0f, _database.User.Tokens, Mathf.Clamp(_database.User.Tokens / 50000f, 0.5f, 1.5f));
   
    }

    public uint GetPlayTime()
    {
        return this._database.User.TotalPlayTime;
    }
}
