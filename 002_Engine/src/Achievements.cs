/// <summary>
/// Holds the identifier strings that RewardsManager and UserManager pass to the DeviceSocialBase
/// achievement and leaderboard calls, so each call site names an achievement by a constant instead
/// of repeating the raw identifier.
/// </summary>
public static class Achievements
{
        public const string CompletedAmateurCampaign = "CgkI7JSRsbIeEAIQAQ";
        public const string CompletedProCampaign = "CgkI7JSRsbIeEAIQAg";
        public const string CompletedSuperstarCampaign = "CgkI7JSRsbIeEAIQAw";
        public const string CompletedLegendaryCampaign = "CgkI7JSRsbIeEAIQBA";
        public const string BoostersUsed = "CgkI7JSRsbIeEAIQCw";
        public const string SpecialMoveUsed = "CgkI7JSRsbIeEAIQDA";
        public const string LeveledUp = "CgkI7JSRsbIeEAIQBg";
        public const string KitUp = "CgkI7JSRsbIeEAIQBQ";
        public const string ScoredGoal = "CgkI7JSRsbIeEAIQBw";
        public const string Tackle = "CgkI7JSRsbIeEAIQCA";
        public const string Passed = "CgkI7JSRsbIeEAIQCQ";
        public const string BallHog = "CgkI7JSRsbIeEAIQCg";
        /// <summary>
        /// UserManager.UpdateCoins reports this as complete the first time the token balance
        /// reaches 100000; the HorderComplete user flag stops it being reported again.
        /// </summary>
        public const string Horder = "CgkI7JSRsbIeEAIQEA";
        public const string BurningMoney = "CgkI7JSRsbIeEAIQEQ";
        /// <summary>
        /// This is a leaderboard name, not an identifier: RewardsManager submits the high score
        /// through SubmitScoreByName with this value.
        /// </summary>
        public static string HighScoreLeaderBoard =   "leaderboard_high_score";
        public static string HighScoreLeaderBoardId = "CgkI7JSRsbIeEAIQDQ";
}
