/*
 * Walks through campaign select, quick match, loadout, the VS screen, stage select and the
 * tutorial panels by host commands, checking UI paths under "UI Root", the Database's selections
 * and the saved coins. StartWith prepares a profile by setting tutorial flags in an empty scene,
 * saving, and starting again so the menus open on that saved state; a later StartGame inside a
 * test reads the same temporary folder. Stadium scenes are only checked as far as their load being
 * asked for, through AssertLoadAsked.
 */
using System;
using System.IO;
using System.Linq;
using BallGame.Engine.Database;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    // J15-J22 and J55: campaign select, quick match, loadout, VS screen, stage select and the menu tutorial.
    public class PreGameTests : IDisposable
    {
        readonly string _dataPath = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));

        void StartGame()
        {
            EngineLoop.Reset();
            Debug.Quiet = true;
            Application.persistentDataPath = _dataPath;
            Scenes.Register();
            EngineLoop.LoadScene(Program.FirstScene);
            EngineLoop.Run(2f);
        }

        // A started game past the tutorial (as after a skip), or with only the given tutorial flags, set
        // away from the menus (as a match sets them: leaving the main menu once part two is done closes
        // part three).
        UserManager StartWith(params string[] flags)
        {
            StartGame();
            EngineLoop.RegisterScene("Elsewhere", () => { });
            EngineLoop.LoadScene("Elsewhere");
            var user = UnityEngine.Object.FindObjectOfType<UserManager>();
            // With no flags given, all four tutorial flags are set, making a finished tutorial.
            foreach (string flag in flags.Length > 0 ? flags : new[] { UserFlag.TutorialP1Complete, UserFlag.TutorialP2Complete, UserFlag.TutorialP3Complete, UserFlag.TutorialComplete })
            {
                user.AddUserFlag(flag, true, false);
            }
            // Saving and starting again makes the menus open from the saved flags; the UserManager
            // returned is the new start's, not the one the flags were set on.
            user.SaveUser();
            StartGame();
            return UnityEngine.Object.FindObjectOfType<UserManager>();
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            if (Directory.Exists(_dataPath))
            {
                Directory.Delete(_dataPath, true);
            }
        }

        /// <summary>
        /// Unlike the menu tests, output is discarded and no command is checked for a target that
        /// is not on screen.
        /// </summary>
        static void Do(string command)
        {
            Program.Execute(command, TextWriter.Null);
        }

        static bool Open(string path)
        {
            return GameObject.Find("UI Root/" + path) != null;
        }

        static Database Db
        {
            get { return UnityEngine.Object.FindObjectOfType<Database>(); }
        }

        static GameObject[] Tiles(string grid)
        {
            // Returns a grid's direct children in order, so index 1 of the moves grid is the power
            // shot tile.
            return GameObject.Find("UI Root/" + grid).transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
        }

        // The stadium scenes are built elsewhere: here the load asked for is enough (loaded, or refused as
        // not in the build).
        static void AssertLoadAsked(string scene)
        {
            // Passes when the scene is loaded or when the last logged error names it in quotes;
            // the ?? guards a null LastError, which is also the failure message.
            Assert.True(Application.loadedLevelName == scene || (Debug.LastError ?? "").Contains("'" + scene + "'"), Debug.LastError);
        }

        [Fact]
        public void CampaignLevelLeadsThroughLoadoutAndVsToItsStadium()
        {
            var user = StartWith();
            Do("press UI Root/main_menu/CampaignButton");
            Assert.True(Open("Campaign/Amateur") && !Open("Campaign/Pro") && !Open("main_menu"));
            Do("press UI Root/Campaign/Amateur/CampaignLevel(Clone)");
            Assert.True(Open("Loadout") && !Open("Campaign"));
            Assert.Same(Db.AmateurLevels[0], Db.SelectedCampaign);

            // A second touch takes a chosen item out of its slot again.
            Do("press UI Root/Loadout/BoostersGrid/LoadoutIcon(Clone)");
            // A second press on the first booster tile empties slot A again; the third press fills
            // it once more.
            Do("press UI Root/Loadout/BoostersGrid/LoadoutIcon(Clone)");
            Assert.Null(Db.BoosterA);
            Do("press UI Root/Loadout/BoostersGrid/LoadoutIcon(Clone)");
            Do("press UI Root/Loadout/ContinueButton");
            // Continue moves the loadout from the booster slots to the move slots.
            Assert.True(Open("Loadout/MovesSlotA") && !Open("Loadout/BoosterSlotA"));
            GameObject powerShot = Tiles("Loadout/MovesGrid")[1];
            Program.Press(powerShot);
            Do("press UI Root/Loadout/ContinueButton");
            Assert.True(Open("VS") && !Open("Loadout") && !Open("HUD"));
            Assert.Equal("BOOSTER_COINS_2X", Db.BoosterA.Name);
            Assert.Equal("MOVE_POWER_SHOT", Db.SpecialA.Name);
            Assert.Null(Db.BoosterB);
            // The booster and the power shot are paid for from the starting 1000 coins, leaving
            // 650, and one power shot goes into the inventory.
            Assert.Equal(650u, Db.User.Tokens);
            Assert.Equal(1, Db.User.InventoryItems[Db.SpecialA.Id]);

            string screen = Program.Show();
            Assert.Contains("VS/AiCrest: [crest_02]", screen);
            Assert.Contains("VS/PlayerCrest: [crest_00]", screen);
            Assert.Contains("VS/Objectives/ObjectiveA: Win the match", screen);
            // After six seconds on the VS screen the stadium load is asked for.
            Do("wait 6");
            AssertLoadAsked("Stadium Jungle");

            // The restart shows that the 650 coins were saved.
            StartGame();
            Assert.Equal(650u, Db.User.Tokens);
        }

        [Fact]
        public void CampaignOpensOnHighestUnlockedLeagueWhoseLockedLevelsCannotBeChosen()
        {
            // With AmateurComplete added the campaign opens on the professional league, whose
            // first level is locked.
            StartWith(UserFlag.TutorialP1Complete, UserFlag.TutorialP2Complete, UserFlag.TutorialP3Complete, UserFlag.TutorialComplete, UserFlag.AmateurComplete);
            Do("press UI Root/main_menu/CampaignButton");
            Assert.True(GameObject.Find("UI Root/Campaign/ProffesionalButton").GetComponent<UIToggle>().value);
            Assert.True(Open("Campaign/Proffesional") && !Open("Campaign/Amateur"));

            Do("press UI Root/Campaign/Proffesional/CampaignLevel(Clone)");
            // Pressing a locked level only shows its lock: the loadout stays closed and no
            // campaign is selected.
            Assert.True(Open("Campaign/Proffesional/CampaignLevel(Clone)/Locked") && !Open("Loadout"));
            Assert.Null(Db.SelectedCampaign);

            Do("press UI Root/Campaign/AmateurButton");
            Assert.True(Open("Campaign/Amateur") && !Open("Campaign/Proffesional"));
            Do("key Escape");
            Assert.True(Open("main_menu") && !Open("Campaign"));
        }

        [Fact]
        public void QuickMatchPickersSetTheMatchAndBackReturnsToThem()
        {
            StartWith();
            Do("press UI Root/main_menu/QuickMatchButton");
            // These drags choose the Jungle stadium, a 360-second game, Hard difficulty and an
            // added level of 1.
            Do("drag StadiumPicker 10");
            Do("drag TimePicker 20");
            Do("drag DifficultyPicker 10");
            var match = Assert.IsType<QuickMatch>(Db.SelectedCampaign);
            Assert.True(Db.uiQuickMatch);
            Assert.Equal("Stadium Jungle", match.SceneName);
            Assert.Equal(360, Db.TotalGameTime);
            Assert.Equal(QuickMatch.Difficulty.Hard, match.MatchDifficulty);
            Assert.Equal(1, match.AddLevel);

            Do("press UI Root/QuickMatch/NextButton");
            Assert.True(Open("Loadout") && !Open("QuickMatch") && Open("Backgrounds/Jungle"));
            Do("press UI Root/Loadout/ContinueButton");
            // Back from the move slots returns to the booster slots, and a second Back returns to
            // the quick match pickers.
            Do("press UI Root/Loadout/BackButton");
            Assert.True(Open("Loadout/BoosterSlotA"));
            Do("press UI Root/Loadout/BackButton");
            Assert.True(Open("QuickMatch") && !Open("Loadout"));

            Do("press UI Root/QuickMatch/NextButton");
            Do("press UI Root/Loadout/ContinueButton");
            Do("press UI Root/Loadout/ContinueButton");
            Assert.Contains("VS/AiCrest: [crest_03]", Program.Show());
            Do("wait 6");
            AssertLoadAsked("Stadium Jungle");
        }

        [Fact]
        public void TheQuickMatchIsPlayedAgainstItsTeamAtItsDifficulty()
        {
            StartWith();
            Do("press UI Root/main_menu/QuickMatchButton");
            // A drag of 20 picks a difficulty whose match gives team two a base level of 2.
            Do("drag DifficultyPicker 20");
            var quick = Assert.IsType<QuickMatch>(Db.SelectedCampaign);
            Do("press UI Root/QuickMatch/NextButton");
            Do("press UI Root/Loadout/ContinueButton");
            Do("press UI Root/Loadout/ContinueButton");
            // Nine seconds carry the game past the VS screen into the stadium, where team two must
            // load the quick match's team and the result carry its id.
            Do("wait 9");
            var match = UnityEngine.Object.FindObjectOfType<BallGame.Engine.Game.Match>();
            Assert.Same(quick, Db.SelectedCampaign);
            Assert.Equal(quick.TeamId, match.TeamTwo.LoadTeamId);
            Assert.Equal(2, match.TeamTwo.Data.BaseLevel);
            Assert.Equal(quick.Id, match.MatchResult.CampaignId.ToString());
        }

        [Fact]
        public void TooFewCoinsOpensBuyCoinsAndItsCloseEmptiesTheSlots()
        {
            var user = StartWith();
            // Taking 950 of the 1000 coins leaves 50, too few to pay for the booster.
            user.UpdateCoins(-950);
            Do("press UI Root/main_menu/CampaignButton");
            Do("press UI Root/Campaign/Amateur/CampaignLevel(Clone)");
            Do("press UI Root/Loadout/BoostersGrid/LoadoutIcon(Clone)");
            // The popup is open until the frame's end, when billing answers that it cannot connect.
            GameObject.Find("UI Root/Loadout/ContinueButton").SendMessage("OnPress", false);
            Assert.True(Open("BuyCoins") && Open("Loadout/BoosterSlotA"));
            Assert.NotNull(Db.BoosterA);

            // Closing the popup empties slot A, which shows its empty sprite again, spends no
            // coins and logs no exception.
            GameObject.Find("UI Root/BuyCoins").GetComponent<BuyCoinsPopUpManager>().Close();
            Assert.Null(Db.BoosterA);
            Assert.Contains("Loadout/BoosterSlotA: [alpha]", Program.Show());
            Assert.Equal(50u, Db.User.Tokens);
            Assert.Null(Debug.LastException);
        }

        [Fact]
        public void StageSelectLoadsStadiumsStraightOrThroughPreloading()
        {
            StartWith();
            // The Jungle button and the Play button each ask for their own stadium.
            Do("press UI Root/StageSelect/JungleButton");
            AssertLoadAsked("Stadium Jungle");

            StartWith();
            Do("press UI Root/StageSelect/PlayButton");
            AssertLoadAsked("Stadium Of Champions");
        }

        [Fact]
        public void NewProfileOpensPartOneWhoseNextLoadsTheTutorialStadium()
        {
            StartGame();
            // A new profile shows part one without its loading panel, and Next asks for the
            // tutorial stadium.
            Assert.True(Open("TutorialPartOne") && !Open("TutorialPartOne/Loading"));
            Do("press UI Root/TutorialPartOne/NextButton");
            AssertLoadAsked("Stadium Tutorial");
        }

        [Fact]
        public void PartTwoGuidesThroughCampaignLoadoutAndVsAfterARestart()
        {
            var user = StartWith(UserFlag.TutorialP1Complete);
            // Each screen of part two opens its next step: campaign, loadout boosters, moves, then
            // VS.
            Assert.True(Open("TutorialPartTwo/Step001") && Open("TutorialLayer") && !Open("TutorialPartOne"));
            Do("press UI Root/main_menu/CampaignButton");
            Assert.True(Open("TutorialPartTwo/Step002") && !Open("TutorialPartTwo/Step001") && Open("TutorialLayer"));
            Do("press UI Root/Campaign/Amateur/CampaignLevel(Clone)");
            Assert.True(Open("TutorialPartTwo/Step003"));
            // The tutorial fills both booster slots, then special slot D, for the player.
            Assert.NotNull(Db.BoosterA);
            Assert.NotNull(Db.BoosterB);
            Do("press UI Root/Loadout/ContinueButton");
            Assert.True(Open("TutorialPartTwo/Step004"));
            Assert.NotNull(Db.SpecialD);
            Do("press UI Root/Loadout/ContinueButton");
            Assert.True(Open("VS") && Open("TutorialPartTwo/Step005"));
            // At VS the coins are all spent and part two is still not marked complete.
            Assert.Equal(0u, Db.User.Tokens);
            Assert.False(user.GetFlagValue(UserFlag.TutorialP2Complete));

            // Part two starts over on the next start, with its coins and an empty inventory.
            StartGame();
            Assert.True(Open("TutorialPartTwo/Step001"));
            Assert.Equal(1000u, Db.User.Tokens);
            Assert.Empty(Db.User.InventoryItems);
        }

        [Fact]
        public void SkippingPartTwoInTheCampaignEndsTheTutorial()
        {
            StartWith(UserFlag.TutorialP1Complete);
            Do("press UI Root/main_menu/CampaignButton");
            // Skipping in the campaign closes part two and its layer, and after a restart both the
            // part-three and tutorial-complete flags are set.
            Do("press UI Root/Campaign/SkipTutorial");
            Assert.True(!Open("TutorialPartTwo") && !Open("TutorialLayer"));
            StartGame();
            var user = UnityEngine.Object.FindObjectOfType<UserManager>();
            Assert.True(user.GetFlagValue(UserFlag.TutorialP3Complete) && user.GetFlagValue(UserFlag.TutorialComplete));
            Assert.True(!Open("TutorialPartTwo") && !Open("TutorialPartThree"));
        }

        [Fact]
        public void PartThreeShowsAfterARestartAndItsOkCompletesTheTutorial()
        {
            StartWith(UserFlag.TutorialP1Complete, UserFlag.TutorialP2Complete);
            // With parts one and two done, part three shows on the start.
            Assert.True(Open("TutorialPartThree") && !Open("TutorialPartTwo"));
            // OK closes part three and completes the tutorial, so it stays closed after a restart,
            // and the campaign's Escape still returns to the main menu.
            Do("press UI Root/TutorialPartThree/OKButton");
            Assert.False(Open("TutorialPartThree"));
            StartGame();
            Assert.False(Open("TutorialPartThree"));
            Assert.True(UnityEngine.Object.FindObjectOfType<UserManager>().GetFlagValue(UserFlag.TutorialComplete));
            Do("press UI Root/main_menu/CampaignButton");
            Do("key Escape");
            Assert.True(Open("main_menu") && !Open("Campaign"));
        }
    }
}
