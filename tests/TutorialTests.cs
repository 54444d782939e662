/*
 * Drives the tutorial end to end through the headless engine loop and checks how it reaches the
 * menus, saves its flags and resumes after a restart. StartGame resets the engine, points
 * persistent data at a temp directory owned by this instance and loads the first scene.
 * StartTutorial builds on it to reach the tutorial match, and Dispose resets the engine and
 * deletes the directory. Input goes through Program.Execute text commands via Do, and screen state
 * is read by finding GameObjects by path. A second StartGame in a test reloads from the same
 * directory, which is how the restart tests see what was saved. Several tests set the ball owner,
 * tutorial phase or match phase directly instead of playing it out.
 */
using System;
using System.IO;
using BallGame.Engine.Game;
using BallGame.Engine.Game.Enum;
using Engine.Game.Soccer.Actions;
using Host;
using UnityEngine;
using Xunit;
using Phase = TutorialGameManager.TutorialPhase;

namespace Tests
{
    // J56 and the flags of J55: the tutorial match in "Stadium Tutorial", from part one's Next to part two.
    public class TutorialTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own empty profile
        /// directory; the "N" format gives 32 hex digits without hyphens.
        /// </summary>
        readonly string _dataPath = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Set only by StartTutorial, so tests that call StartGame alone leave it null.
        /// </summary>
        TutorialGameManager _tutorial;

        void StartGame()
        {
            Scenes.FullAI = false;
            EngineLoop.Reset();
            Debug.Quiet = true;
            // A fixed seed makes the random parts of each run repeat.
            UnityEngine.Random.seed = 1;
            // Set before Register and LoadScene so the profile is read from and saved to the temp
            // directory; a second StartGame reuses it, like a relaunch with saved progress.
            Application.persistentDataPath = _dataPath;
            Scenes.Register();
            EngineLoop.LoadScene(Program.FirstScene);
            // Two seconds of simulated time let the first scene settle before the test acts.
            EngineLoop.Run(2f);
        }

        // A new profile presses part one's Next; the tutorial match kicks off and shows its welcome.
        Match StartTutorial()
        {
            StartGame();
            Do("press UI Root/TutorialPartOne/NextButton");
            // Looked up right after the press; the other tests use the instance found here.
            _tutorial = UnityEngine.Object.FindObjectOfType<TutorialGameManager>();
            var match = UnityEngine.Object.FindObjectOfType<Match>();
            // Waits up to five seconds for the first centre dialog, then checks that the match is
            // already running.
            MatchTests.RunUntil(() => Open("Tutorial/OnBoarding/CenterDialog/Step001"), 5f);
            Assert.Equal(MatchStatus.Running, match.MatchStatus);
            return match;
        }

        public void Dispose()
        {
            Scenes.FullAI = false;
            EngineLoop.Reset();
            // The directory may not exist if a test ends before anything is saved.
            if (Directory.Exists(_dataPath))
            {
                Directory.Delete(_dataPath, true);
            }
        }

        static void Do(string command)
        {
            // Command output is discarded; tests check results through scene state instead.
            Program.Execute(command, TextWriter.Null);
        }

        static bool Open(string path)
        {
            // GameObject.Find returns only active objects, so a hidden dialog counts as closed.
            return GameObject.Find(path) != null;
        }

        // The dialog open on screen, centre or bottom.
        static string OpenDialog()
        {
            // Scans steps 1 to 12, trying the centre dialog before the bottom one for each number,
            // and returns the first one open. For example, with only the centre Step003 active it
            // returns "Tutorial/OnBoarding/CenterDialog/Step003". Null means no step dialog is
            // showing.
            for (int i = 1; i <= 12; i++)
            {
                foreach (string dialog in new[] { "CenterDialog", "BottomDialog" })
                {
                    string path = string.Format("Tutorial/OnBoarding/{0}/Step{1:000}", dialog, i);
                    if (Open(path))
                    {
                        return path;
                    }
                }
            }
            return null;
        }

        [Fact]
        public void EveryStepAdvancesToTheMenusAndARestartResumesAtPartTwo()
        {
            StartTutorial();
            Assert.False(_tutorial.CanShowBanner);
            var seen = new System.Collections.Generic.List<string>();
            var phases = new System.Collections.Generic.List<Phase>();
            // Capped at 20 presses so a dialog that never closes cannot keep the loop running.
            for (string dialog = OpenDialog(); dialog != null && seen.Count < 20; dialog = OpenDialog())
            {
                // Keeps the last seven characters, such as "Step003".
                seen.Add(dialog.Substring(dialog.Length - 7));
                Do("press " + dialog + "/NextButton");
                // Unity's null check reports a destroyed manager as null, so once the tutorial is
                // left the phase is recorded as Exit.
                phases.Add(_tutorial != null ? _tutorial.CurrentPhase : Phase.Exit);
            }
            // The centre dialogs wait for their Next; the instructions at the bottom may end by play.
            Assert.Equal(new[] { "Step001", "Step003", "Step005", "Step008", "Step010", "Step012" }, seen.FindAll(s => Array.IndexOf(Scenes.CenterSteps, int.Parse(s.Substring(4))) >= 0));
            Assert.Equal(Phase.BasicControls, phases[0]);
            // InRange relies on the order of the phase enum: after Step003's Next the phase lies
            // from Shooting to ShootingCharge inclusive.
            Assert.InRange(phases[seen.IndexOf("Step003")], Phase.Shooting, Phase.ShootingCharge);
            Assert.InRange(phases[seen.IndexOf("Step005")], Phase.ShootingCharge, Phase.Passing);
            Assert.InRange(phases[seen.IndexOf("Step010")], Phase.Tackling, Phase.Exit);
            Assert.Equal(Phase.Exit, phases[phases.Count - 1]);

            // After the last step the game is back in the first scene, showing part two instead of
            // part one.
            Assert.Equal(Program.FirstScene, Application.loadedLevelName);
            Assert.True(Open("UI Root/TutorialPartTwo") && !Open("UI Root/TutorialPartOne"));
            // The relaunch must find part one's flag saved and open part two at its first step.
            StartGame();
            Assert.True(UnityEngine.Object.FindObjectOfType<UserManager>().GetFlagValue(UserFlag.TutorialP1Complete));
            Assert.True(Open("UI Root/TutorialPartTwo/Step001") && !Open("UI Root/TutorialPartOne"));
        }

        [Fact]
        public void TheLessonsWaitForThePlayerToRunToTheBallAndToShoot()
        {
            Match match = StartTutorial();
            Do("press Tutorial/OnBoarding/CenterDialog/Step001/NextButton");
            // Three seconds pass without input, so the ball stays unowned while the bottom
            // instruction waits.
            Do("wait 3");
            Assert.True(Open("Tutorial/OnBoarding/BottomDialog/Step002"));
            Assert.Null(match.Engine.Ball.GetPlayer());
            // The player's striker runs to the ball on the spot (-x) and keeps it while the shooting lesson waits.
            var striker = match.TeamOne.GetSpecificUnit(UnitType.Striker);
            Do("stick 1 0 4");
            Assert.True(Open("Tutorial/OnBoarding/CenterDialog/Step003"));
            Do("press Tutorial/OnBoarding/CenterDialog/Step003/NextButton");
            Do("wait 5");
            // Five seconds after Next with no shot taken, the phase is still Shooting and the
            // striker keeps the ball.
            Assert.Equal(Phase.Shooting, _tutorial.CurrentPhase);
            Assert.Same(striker, match.Engine.Ball.GetPlayer());
        }

        [Fact]
        public void TheKeeperThrowsTheShotHeHoldsBackToTheStriker()
        {
            Match match = StartTutorial();
            Do("press Tutorial/OnBoarding/CenterDialog/Step001/NextButton");
            Do("stick 1 0 4");
            Do("press Tutorial/OnBoarding/CenterDialog/Step003/NextButton");
            // The striker runs into the circle at (-6, 0); the other side's keeper, given the ball in his hands as by a save, throws it back to him.
            var striker = match.TeamOne.GetSpecificUnit(UnitType.Striker);
            Do("stick 1 0 7");
            // One tick at 30 frames a second lets the tutorial see the keeper's possession before
            // the throw is awaited.
            match.Engine.Ball.SetPlayer(match.TeamTwo.GoalKeeper, true);
            EngineLoop.Tick(1f / 30f);
            Assert.Equal(Phase.Shooting, _tutorial.CurrentPhase);
            MatchTests.RunUntil(() => match.Engine.Ball.GetPlayer() == striker, 5f);
            // A further tick after the striker receives the ball is needed for the phase to move
            // on to ShootingChargeDialog and show Step005.
            EngineLoop.Tick(1f / 30f);
            Assert.Equal(Phase.ShootingChargeDialog, _tutorial.CurrentPhase);
            Assert.True(Open("Tutorial/OnBoarding/CenterDialog/Step005"));
        }

        [Fact]
        public void AShotAimedAtALeftDivesSavePointIsHeldByTheKeeper()
        {
            Match match = StartTutorial();
            Do("press Tutorial/OnBoarding/CenterDialog/Step001/NextButton");
            Do("stick 1 0 4");
            Do("press Tutorial/OnBoarding/CenterDialog/Step003/NextButton");
            Do("stick 1 0 7");
            // Of the other side's keeper's save points only Dive Left Low's (1.8 m to his left) is left to aim the shot at.
            var keeper = match.TeamTwo.GoalKeeper;
            // Every animation entry except the one with this id is switched off, so only that save
            // remains.
            foreach (var entry in keeper.Data.PossibleAnimations)
            {
                entry.Active = entry.AnimationId == "dd83a199-09dc-5077-832c-3d8d7e277ae2";
            }
            // Up to three seconds are then allowed for the shot to end in the keeper's hands, with
            // no goal on either side.
            Do("hold T 0.2");
            MatchTests.RunUntil(() => match.Engine.Ball.IsInHands(), 3f);
            Assert.Same(keeper, match.Engine.Ball.GetPlayer());
            Assert.Equal(0, match.Score[0] + match.Score[1]);
        }

        [Fact]
        public void TheTacklingLessonsCarrierRunsTheWaypointsUntilTheStrikerWinsTheBall()
        {
            Match match = StartTutorial();
            var striker = match.TeamOne.GetSpecificUnit(UnitType.Striker);
            // The striker holds the ball before the phase is forced, and the tackling phase hands
            // it to the other side's winger.
            match.Engine.Ball.SetPlayer(striker, false);
            _tutorial.ChangeOnBoardingPhase(Phase.Tackling);
            EngineLoop.Run(1f);
            // The ball goes to the other side's winger, who carries it round the waypoints in turn.
            var carrier = match.TeamTwo.GetSpecificUnit(UnitType.ForwardLeft);
            Assert.Same(carrier, match.Engine.Ball.GetPlayer());
            // Waypoints are checked in list order, each reached within half a metre and within 15
            // seconds, while the carrier keeps the ball throughout.
            foreach (Transform waypoint in _tutorial.Waypoints)
            {
                MatchTests.RunUntil(() => Vector3.Distance(carrier.Pos(), waypoint.position) < 0.5f, 15f);
            }
            Assert.Same(carrier, match.Engine.Ball.GetPlayer());

            // The striker waiting on his way tackles him as he passes: the lesson is complete.
            striker.transform.position = _tutorial.Waypoints[0].position;
            MatchTests.RunUntil(() => Vector3.Distance(carrier.Pos(), striker.Pos()) < 1.9f, 20f);
            Do("hold T 0.5");
            // The tackle ends the lesson within two seconds, leaving the striker with the ball.
            MatchTests.RunUntil(() => _tutorial.CurrentPhase != Phase.Tackling, 2f);
            Assert.Same(striker, match.Engine.Ball.GetPlayer());
        }

        [Fact]
        public void SkipSavesPartOneAndPartTwoStartsOverWithoutAKitBoughtMeanwhile()
        {
            StartTutorial();
            // Skip on the first dialog saves part one and returns to the first scene at part two.
            Do("press Tutorial/OnBoarding/CenterDialog/Step001/SkipButton");
            Assert.Equal(Program.FirstScene, Application.loadedLevelName);
            Assert.True(Open("UI Root/TutorialPartTwo"));
            Do("press UI Root/main_menu/ShopButton");
            Do("press UI Root/Shop/Tabs/TeamKits");
            Do("press UI Root/Shop/Buy");
            // One kit bought and equipped during part two.
            var db = UnityEngine.Object.FindObjectOfType<BallGame.Engine.Database.Database>();
            Assert.Single(db.User.EquippedItems);

            StartGame();
            // The relaunch creates a new Database object, so it is looked up again. Part two
            // starts over with 1000 tokens and nothing equipped, so the purchase is not kept.
            db = UnityEngine.Object.FindObjectOfType<BallGame.Engine.Database.Database>();
            Assert.True(Open("UI Root/TutorialPartTwo/Step001"));
            Assert.Equal(1000u, db.User.Tokens);
            Assert.Empty(db.User.EquippedItems);
        }

        [Fact]
        public void TheBackKeyWaitsForTheTutorialsEnd()
        {
            StartGame();
            Do("press UI Root/TutorialPartOne/SkipButton");
            Do("press UI Root/main_menu/CampaignButton");
            // Escape is ignored during part two: the campaign screen stays and the main menu does
            // not come back.
            Do("key Escape");
            Assert.True(Open("UI Root/Campaign") && !Open("UI Root/main_menu"));
            Do("press UI Root/Campaign/Amateur/CampaignLevel(Clone)");
            Do("key Escape");
            Assert.True(Open("UI Root/Loadout") && !Open("UI Root/Campaign"));

            // Skipping from the loadout ends the tutorial, and after that Escape goes back to the
            // campaign screen.
            Do("press UI Root/Loadout/SkipTutorial");
            Assert.False(Open("UI Root/TutorialPartTwo") || Open("UI Root/TutorialLayer"));
            Do("key Escape");
            Assert.True(Open("UI Root/Campaign") && !Open("UI Root/Loadout"));
            StartGame();
            // The relaunch finds the whole tutorial marked complete and opens no part.
            Assert.True(UnityEngine.Object.FindObjectOfType<UserManager>().GetFlagValue(UserFlag.TutorialComplete));
            Assert.False(Open("UI Root/TutorialPartTwo") || Open("UI Root/TutorialPartThree"));
        }

        [Fact]
        public void PartTwosMatchSavesItsFlagAndARestartOpensPartThree()
        {
            StartGame();
            Do("press UI Root/TutorialPartOne/SkipButton");
            // The loadout's Continue is pressed twice to start the part-two match.
            foreach (string button in new[] { "main_menu/CampaignButton", "Campaign/Amateur/CampaignLevel(Clone)", "Loadout/ContinueButton", "Loadout/ContinueButton" })
            {
                Do("press UI Root/" + button);
            }
            MatchTests.RunUntil(() => Application.loadedLevelName == "Stadium Jungle", 10f);
            // No one at the controls holds the ball in slow motion: the referee blows the final whistle.
            MatchTests.RunUntil(() => UnityEngine.Object.FindObjectOfType<Match>() != null && UnityEngine.Object.FindObjectOfType<Match>().MatchStatus == MatchStatus.Running, 10f);
            // The match is forced to full time instead of being played out.
            UnityEngine.Object.FindObjectOfType<Match>().SetMatchPhase(MatchPhase.TimeUpRegularTime);
            MatchTests.RunUntil(() => Open("UI Root/MatchResults"), 20f);
            StartGame();
            // The results screen saved part two's flag, so the relaunch opens part three.
            Assert.True(UnityEngine.Object.FindObjectOfType<UserManager>().GetFlagValue(UserFlag.TutorialP2Complete));
            Assert.True(Open("UI Root/TutorialPartThree") && !Open("UI Root/TutorialPartTwo"));
        }

        [Fact]
        public void TackledByTheKeeperWarnsThenGoesBackToTheStep()
        {
            Match match = StartTutorial();
            Do("press Tutorial/OnBoarding/CenterDialog/Step001/NextButton");
            Do("stick 1 0 4");
            MatchTests.RunUntil(() => _tutorial.CurrentPhase == Phase.ShootingDialog, 10f);
            Do("press Tutorial/OnBoarding/CenterDialog/Step003/NextButton");
            Assert.Equal(Phase.Shooting, _tutorial.CurrentPhase);

            var striker = match.TeamOne.GetSpecificUnit(UnitType.Striker);
            // The keeper holds the ball with the second argument false, and the tackle notice is
            // raised by running the action directly.
            match.Engine.Ball.SetPlayer(match.TeamTwo.GoalKeeper, false);
            new NotifyKeeperTackledAction().Execute(striker, match.TeamTwo.GoalKeeper, null);
            EngineLoop.Tick(1f / 30f);
            Assert.Equal(Phase.TackledByKeeper, _tutorial.CurrentPhase);
            Assert.True(Open("Tutorial/OnBoarding/CenterDialog/TackledWarning"));
            // During the warning, control stays with the striker.
            Assert.Same(striker, match.ControlledTeam.CurrentlyControlledUnit);
            Do("press Tutorial/OnBoarding/CenterDialog/TackledWarning/NextButton");
            Assert.True(Open("Tutorial/OnBoarding/BottomDialog/TackledInstructions"));

            // Once the striker has the ball again the shooting step carries on.
            match.Engine.Ball.SetPlayer(striker, false);
            // Giving the striker the ball returns the phase to Shooting within a second; one more
            // tick swaps the instructions back to Step004 and clears the tackled flag.
            MatchTests.RunUntil(() => _tutorial.CurrentPhase == Phase.Shooting, 1f);
            EngineLoop.Tick(1f / 30f);
            Assert.True(Open("Tutorial/OnBoarding/BottomDialog/Step004") && !Open("Tutorial/OnBoarding/BottomDialog/TackledInstructions"));
            Assert.False(_tutorial.WasTackledByKeeper);
        }

        [Fact]
        public void ChargedShotAndCompleteStepsBearAKeeperBallOrNoOwner()
        {
            Match match = StartTutorial();
            // Cleared so the final check sees only errors raised by the steps below.
            Debug.LastError = null;
            match.Engine.Ball.SetPlayer(match.TeamTwo.GoalKeeper, true);
            // ShootingCharge is entered while the keeper holds the ball; once the striker gets it,
            // the indicator must show.
            _tutorial.ChangeOnBoardingPhase(Phase.ShootingCharge);
            EngineLoop.Tick(1f / 30f);
            match.Engine.Ball.SetPlayer(match.TeamOne.GetSpecificUnit(UnitType.Striker), false);
            EngineLoop.Tick(1f / 30f);
            Assert.True(_tutorial.Indicator.activeSelf);

            match.Engine.Ball.SetPlayer(null, false);
            // With no ball owner, Complete must still reach Exit in one tick without logging an
            // error.
            _tutorial.ChangeOnBoardingPhase(Phase.Complete);
            EngineLoop.Tick(1f / 30f);
            Assert.Equal(Phase.Exit, _tutorial.CurrentPhase);
            // The error text, if any, becomes the failure message.
            Assert.True(Debug.LastError == null, Debug.LastError);
        }
    }
}
