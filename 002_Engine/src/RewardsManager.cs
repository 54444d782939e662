/*
 * Turns a finished match's statistics into coin and XP rewards, platform achievement increments
 * and a leaderboard score. Update finds Database, Match, AnalyticsManager, DeviceSocialBase and
 * UserManager lazily, and CompleteSub collects sub-objective ids during play. CalculateRewards
 * needs those lookups done and the match result filled. It sets WinStatus and the public
 * StatDetail fields, one per stat plus RawTotals and Totals, for other code to read; it does not
 * add the rewards to the user itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameCenter.Client.Commands;
using BallGame.Engine.Database;
using Engine.Database.Items;
using static Engine.Game.Soccer.Engine.Database.Campaign;

public class RewardsManager : MonoBehaviour
{
    /// <summary>
    /// Item ids of the two boosters that double the final coin or XP totals; they are compared
    /// against the match's BoosterA and BoosterB.
    /// </summary>
    private const string Coins2X = "227e212b-4d32-4d7e-9612-bbb4d623a04e";
    private const string Xp2X = "sdfgsertewtew6244242rasfayt566";
    /// <summary>
    /// These weights feed only the leaderboard score through StatDetail.GetScore; they do not
    /// change coins or XP.
    /// </summary>
    private const int MultGoal = 137;
    private const int MultPass = 26;
    private const int MultDefend = 38;
    private const int MultMoves = 51;
    private const int MultTackle = 13;
    /// <summary>
    /// Each stat earns its base budget times count / max, so a count equal to the max earns that
    /// stat's full share.
    /// </summary>
    public float MaxGoalsDefended;
    public float MaxGoalsScored;
    public float MaxMovesUsed;
    public float MaxTackles;
    /// <summary>
    /// MaxCoins / 5 is the base coin budget of each of the five stats.
    /// </summary>
    public float MaxCoins;
    [HideInInspector] public GameStatus WinStatus;
    [HideInInspector] public StatDetail GoalsDefended;
    [HideInInspector] public StatDetail GoalsScored;
    [HideInInspector] public StatDetail MovesUsed;
    [HideInInspector] public StatDetail Possesion;
    [HideInInspector] public StatDetail Tackles;
    [HideInInspector] public StatDetail RawTotals;
    [HideInInspector] public StatDetail Totals;
    [HideInInspector] public List<string> SubsCompleted;
    private AnalyticsManager _analyticsManager;
    private DeviceSocialBase _deviceSocial;
    private UserManager _userManager;
    private Database _database;
    private CampaignProto _userCampaign;
    private BallGame.Engine.Game.Match _match;
    private int _maxXp;
    /// <summary>
    /// The values double as reward multipliers: CalculateRewards divides by 100, so a win pays 1.0,
    /// a draw 0.2 and a defeat 0.1 of each stat's reward.
    /// </summary>
    public enum GameStatus
    {
        Victory = 100,
        Defeated = 10,
        Draw = 20
    }
    /// <summary>
    /// One reward line: a stat's raw count plus the coins and XP it earned; the multiplier is used
    /// only by GetScore.
    /// </summary>
    public class StatDetail
    {
        private int _mult;
        public float Count;
        public int Coins;
        public int Xp;
        public StatDetail(int mult = 0)
        {
            this._mult = mult;
        }

        public int GetScore()
        {
            // Truncates the product, e.g. a count of 3 with multiplier 137 scores 411.
            return (int) (this.Count*_mult);
        }

        public override string ToString()
        {
            return  "Count: " + Count + " Coins: " + Coins + " Xp: " + Xp; 
        }
    }

    /// <summary>
    /// Polls every frame, but FindObjectOfType is called only while a reference is still null, so
    /// components created later are still picked up.
    /// </summary>
    void Update()
    {
        if (this._database == null)
        {
            this._database = FindObjectOfType<Database>();
        }

        if (this.SubsCompleted == null)
        {
            this.SubsCompleted = new List<string>();
        }
        if (this._match == null)
        {
            this._match = FindObjectOfType<BallGame.Engine.Game.Match>();
        }
        if (this._analyticsManager == null)
        {
            this._analyticsManager = FindObjectOfType<AnalyticsManager>();
        }
        if (this._deviceSocial == null)
        {
            this._deviceSocial = FindObjectOfType<DeviceSocialBase>();
        }
        if (this._userManager == null)
        {
            this._userManager = FindObjectOfType<UserManager>();
        }
            

    }

    /// <summary>
    /// Duplicates are ignored, so a sub-objective completed twice in one match is rewarded once.
    /// </summary>
    public void CompleteSub(string subId)
    {
        if (!this.SubsCompleted.Contains(subId))
        {
            this.SubsCompleted.Add(subId);
        }
    }

    public void CalculateRewards()
    {

        // Player one is the user; the goal comparison sets the status that scales every stat
        // reward below.
        if (_match.MatchResult.PlayerOneStats.Goals.Count > _match.MatchResult.PlayerTwoStats.Goals.Count)
        {
            WinStatus = GameStatus.Victory;
        }
        else if (_match.MatchResult.PlayerOneStats.Goals.Count < _match.MatchResult.PlayerTwoStats.Goals.Count)
        {
            WinStatus = GameStatus.Defeated;
        }
        else
        {
            WinStatus = GameStatus.Draw;
        }
            
        // Assigned only when the user has a record for the selected campaign; the play count, the
        // win bonus and the sub-objective XP below all read it.
        if (this._database.User.Campaigns.ContainsKey(this._database.SelectedCampaign.Id))
        {
            this._userCampaign = this._database.User.Campaigns[this._database.SelectedCampaign.Id];
        }

        // The XP budget is half the campaign's first reward, e.g. a first reward of 500 gives
        // _maxXp 250 and a per-stat base xp of 50.
        _maxXp = _database.SelectedCampaign.FirstRewards[0].RewardValue/2;
        var mod = ((int) WinStatus)/100f;
        // pc divides every stat reward: 1 on a first play, otherwise PlayCount + 1, so a campaign
        // already played twice pays a third.
        var pc = _userCampaign != null && _userCampaign.PlayCount > 0 ? _userCampaign.PlayCount + 1 : 1;
        // Integer division into five equal shares, e.g. MaxCoins 1000 gives coins 200.
        var coins = (int)(MaxCoins/5);
        var xp = (_maxXp/5);

        // Quick matches scale both bases by the match's modifier, and xp is worked out from the
        // full first reward instead of half of it.
        if (_database.SelectedCampaign is QuickMatch)
        {
            var qm = (_database.SelectedCampaign as QuickMatch);
            coins = Mathf.CeilToInt(coins*qm.GetMod());
            xp = Mathf.CeilToInt(_database.SelectedCampaign.FirstRewards[0].RewardValue*qm.GetMod()/5);
        }

        var ps = _match.MatchResult.PlayerOneStats;
        var ai = _match.MatchResult.PlayerTwoStats;

        //defense
        GoalsDefended = new StatDetail(MultDefend);
        // Saves are the opponent's shots that did not score.
        GoalsDefended.Count = ai.Shots - ai.Goals.Count;
        // E.g. coins 200, MaxGoalsDefended 5, count 3, a win (mod 1) and pc 1 give ceil(200 / 5 *
        // 3) = 120 coins; nothing clamps a count above the max.
        GoalsDefended.Coins = Mathf.CeilToInt(coins/MaxGoalsDefended*GoalsDefended.Count*mod/pc);
        GoalsDefended.Xp = Mathf.CeilToInt(xp/MaxGoalsDefended*GoalsDefended.Count*mod/pc);

        //scoring
        GoalsScored = new StatDetail(MultGoal);
        GoalsScored.Count = ps.Goals.Count;
        GoalsScored.Coins = Mathf.CeilToInt(coins/MaxGoalsScored*GoalsScored.Count*mod/pc);
        GoalsScored.Xp = Mathf.CeilToInt(xp/MaxGoalsScored*GoalsScored.Count*mod/pc);

        //moves used
        MovesUsed = new StatDetail(MultMoves);
        // Special moves, special shots and boosters count as one pool.
        MovesUsed.Count = ps.SpecialMovesUsed.Count + ps.SpecialShotsUsed.Count + ps.BoostersUsed.Count;
        MovesUsed.Coins = Mathf.CeilToInt(coins/MaxMovesUsed*MovesUsed.Count*mod/pc);
        MovesUsed.Xp = Mathf.CeilToInt(xp/MaxMovesUsed*MovesUsed.Count*mod/pc);

        //possesion
        Possesion = new StatDetail(0);
        // Possession is a fraction of total game time, so it scales the base directly instead of
        // dividing by a maximum, e.g. holding the ball 45 of 90 time units gives 0.5 and half the
        // base.
        Possesion.Count = (float)ps.BallOwnedTime/_match.Database.TotalGameTime;
        Possesion.Coins = Mathf.CeilToInt(coins*Possesion.Count*mod/pc);
        Possesion.Xp = Mathf.CeilToInt(xp*Possesion.Count*mod/pc);

        //tackles
        Tackles = new StatDetail(MultTackle);
        Tackles.Count = ps.TacklesSuccess;
        Tackles.Coins = Mathf.CeilToInt(coins/MaxTackles*Tackles.Count*mod/pc);
        Tackles.Xp = Mathf.CeilToInt(xp/MaxTackles*Tackles.Count*mod/pc);

        // Totals keeps the default multiplier and a Count of 0; only its coins and XP are summed.
        Totals = new StatDetail();
        Totals.Coins = GoalsDefended.Coins + GoalsScored.Coins + MovesUsed.Coins + Possesion.Coins + Tackles.Coins;
        Totals.Xp = GoalsDefended.Xp + GoalsScored.Xp + MovesUsed.Xp + Possesion.Xp + Tackles.Xp;

        //achievements
        _database.User.Achievements.TotalGamesPlayed++;

        // RawTotals keeps the stat sums from before the win bonus, sub-objective XP and booster
        // doubling are added to Totals.
        RawTotals = new StatDetail();
        RawTotals.Coins = Totals.Coins;
        RawTotals.Xp = Totals.Xp;

        if (WinStatus == GameStatus.Victory && _userCampaign != null)
        {
            // Win bonus: the first reward divided by pc, rounded up, e.g. 500 on a third play adds
            // ceil(500 / 3) = 167 XP.
            Totals.Xp += Mathf.CeilToInt(_database.SelectedCampaign.FirstRewards[0].RewardValue/(float) pc);
        }

        if (_userCampaign != null)
        {
            if (_userCampaign.SubObjectives == null)
            {
                _userCampaign.SubObjectives = new List<string>();
            }

            // Only sub-objectives not yet stored on the campaign record pay XP, so repeats earn
            // nothing; this method does not update that record.
            foreach (var subsCompleted in this.SubsCompleted)
            {
                if (!_userCampaign.SubObjectives.Contains(subsCompleted))
                {
                    Totals.Xp += GetRewardValue(subsCompleted);
                }
            }
        }


        ItemBase boosterA = this._match.Database.BoosterA;
        ItemBase boosterB = this._match.Database.BoosterB;

        // Either booster slot can hold the doubler; && binds tighter than ||, so each slot is
        // null-checked before its Id is read.
        if (boosterA != null && boosterA.Id == Coins2X || (boosterB != null && boosterB.Id == Coins2X))
        {
            Totals.Coins *= 2;
        }

        if (boosterA != null && boosterA.Id == Xp2X || (boosterB != null && boosterB.Id == Xp2X))
        {
            Totals.Xp *= 2;
        }

        // Unity's object truth test is false for null and for a destroyed AnalyticsManager.
        if (_analyticsManager)
        {
            // Quick matches report under a fixed label instead of a level number.
            if (this._database.uiQuickMatch)
            {
                _analyticsManager.GameResults(this.GetWinLabel(), "qm");
            }
            else
            {
                _analyticsManager.GameResults(this.GetWinLabel(), this._database.SelectedCampaign.LevelNumber);
            }
            
        }

        if (_deviceSocial != null)
        {
            _deviceSocial.IncrementAchievement(Achievements.ScoredGoal, (int)GoalsScored.Count);
            _deviceSocial.IncrementAchievement(Achievements.Tackle, (int)Tackles.Count);
            _deviceSocial.IncrementAchievement(Achievements.Passed, ps.Passes);
            // BallHog counts matches where the player held the ball for at least 60% of the game
            // time.
            if (Possesion.Count >= 0.6)
            _deviceSocial.IncrementAchievement(Achievements.BallHog, 1);
        }

        // Quick matches submit no leaderboard score.
        if (_deviceSocial != null && !_database.uiQuickMatch)
        {
            var passesScore = MultPass*ps.Passes;
            // The weighted stat sum is multiplied by possession as a whole percent, e.g. 2 goals
            // (274) plus 10 passes (260) at 50% possession give 534 * 50 = 26700; zero possession
            // gives 0.
            var highScore = (GoalsScored.GetScore() + passesScore + GoalsDefended.GetScore() + MovesUsed.GetScore() + Tackles.GetScore()) * (int) (Possesion.Count*100f);
            _deviceSocial.SubmitScoreByName(Achievements.HighScoreLeaderBoard, highScore);
        }
    }

    /// <summary>
    /// Linear search of the selected campaign's objectives; an unknown id earns 0 XP.
    /// </summary>
    private int GetRewardValue(string subId)
    {
        foreach (ObjectiveEntry objectiveEntry in this._database.SelectedCampaign.Objectives)
        {
            if (objectiveEntry.ObjectiveId == subId)
            {
                return objectiveEntry.RewardValue;
            }
        }

        return 0;
    }

    /// <summary>
    /// Localized label for the status set by the last CalculateRewards call; it is also sent to
    /// analytics.
    /// </summary>
    public string GetWinLabel()
    {
        if (WinStatus == GameStatus.Victory)
        {
            return Localization.instance.Get("VICTORY");
        }

        if (WinStatus == GameStatus.Defeated)
        {
            return Localization.instance.Get("DEFEATED");
        }

        return Localization.instance.Get("DRAW");
    }
}
