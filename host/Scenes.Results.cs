// The results screen of a stadium scene: what MatchResultsManager and RewardsManager read, filled into the
// panel GameGUIManager.EndGame switches on, and the Continue button back to the menus.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Fills the results panel GameGUIManager already holds; gui.MatchResults must be set
        /// before this runs, as BuildGameLogic does.
        /// </summary>
        static void BuildResults(GameGUIManager gui)
        {
            // The RewardsManager sits on its own root object, not under the results panel; its
            // five Max values are set here and read nowhere else in this code.
            var rewards = new GameObject("Rewards").AddComponent<RewardsManager>();
            rewards.MaxGoalsDefended = 5f;
            rewards.MaxGoalsScored = 5f;
            rewards.MaxMovesUsed = 4f;
            rewards.MaxTackles = 10f;
            rewards.MaxCoins = 500f;

            // The level-up popup opens under the UI camera.
            Child(gui.gameObject, "Camera").AddComponent<UICamera>();

            // Each field below is looked up by the child object's name in the panel, so those
            // names must match the layout.
            GameObject panel = gui.MatchResults;
            var results = panel.AddComponent<MatchResultsManager>();
            // Continue leads to Program.FirstScene, the scene the program starts with.
            results.NextScene = Program.FirstScene;
            results.TeamALogo = Sprite(panel, "TeamALogo");
            results.TeamAName = Label(panel, "TeamAName");
            results.TeamAScore = Label(panel, "TeamAScore");
            results.TeamBLogo = Sprite(panel, "TeamBLogo");
            results.TeamBName = Label(panel, "TeamBName");
            results.TeamBScore = Label(panel, "TeamBScore");
            results.GameResult = Label(panel, "GameResult");

            // Each of the five stats gets three labels (the count, its coins and its XP) whose
            // names share a stem: "Tackles", "TacklesCoins", "TacklesXP".
            GameObject stats = Child(panel, "StatsSection");
            results.StatsSection = stats;
            results.StatGDCount = Label(stats, "GoalsDefended");
            results.StatGDCoins = Label(stats, "GoalsDefendedCoins");
            results.StatGDXP = Label(stats, "GoalsDefendedXP");
            results.StatGSCount = Label(stats, "GoalsScored");
            results.StatGSCoins = Label(stats, "GoalsScoredCoins");
            results.StatGSXP = Label(stats, "GoalsScoredXP");
            results.StatMUCount = Label(stats, "MovesUsed");
            results.StatMUCoins = Label(stats, "MovesUsedCoins");
            results.STatMUXP = Label(stats, "MovesUsedXP");
            results.StatPCount = Label(stats, "Possession");
            results.StatPCoins = Label(stats, "PossessionCoins");
            results.StatPXP = Label(stats, "PossessionXP");
            results.StatTCount = Label(stats, "Tackles");
            results.StatTCoins = Label(stats, "TacklesCoins");
            results.StatTXP = Label(stats, "TacklesXP");
            results.TotalCoins = Label(stats, "TotalCoins");
            results.TotalXP = Label(stats, "TotalXP");

            // Three objectives, A to C, each with an icon and a description label.
            GameObject objectives = Child(panel, "ResultsSection");
            results.ResultsSection = objectives;
            results.FootyAIcon = Sprite(objectives, "ObjectiveAIcon");
            results.FootyADescription = Label(objectives, "ObjectiveA");
            results.FootyBIcon = Sprite(objectives, "ObjectiveBIcon");
            results.FootyBDescription = Label(objectives, "ObjectiveB");
            results.FootyCIcon = Sprite(objectives, "ObjectiveCIcon");
            results.FootyCDescription = Label(objectives, "ObjectiveC");
            results.ResultsButton = Child(panel, "ResultsButton");

            results.CoinsReward = Label(panel, "CoinsReward");
            results.XPReward = Label(panel, "XPReward");
            results.DoublerA = Panel(panel, "DoublerA");
            results.DoublerB = Panel(panel, "DoublerB");
            // Continue is called by name on the MatchResultsManager on this panel.
            Click(Child(panel, "ContinueButton"), results, "Continue");
        }
    }
}
