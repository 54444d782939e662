/*
 * Plays matches from the real start and drives them like a player would, through console commands
 * for the stick, key holds and button presses. The facts check the controlled player, ball
 * ownership, statistics, HUD labels and Time.timeScale. StartMatch may change the Database before
 * loading, as the menus would, and it dismisses the tutorial note a human match opens with,
 * because until then the match does not take input in the way the facts need. Several facts use
 * MatchTests.RunUntil to advance time and then check the result.
 */
using System;
using System.IO;
using System.Linq;
using BallGame.Engine.Game;
using BallGame.Engine.Game.Enum;
using Engine.Game.Soccer.Actors;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    // J30-J36: the player's controls, the special moves, the HUD and pause in a match from the start.
    public class ControlsTests : IDisposable
    {
        /// <summary>
        /// Each fact has its own temp folder, because xUnit builds a new instance for every fact;
        /// Dispose deletes it.
        /// </summary>
        readonly string _dataPath = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));

        // The start, then "load [ai] Stadium Jungle"; before it, what the menus would have chosen.
        Match StartMatch(int seed, bool fullAI = false, Action<BallGame.Engine.Database.Database> choose = null)
        {
            EngineLoop.Reset();
            Debug.Quiet = true;
            UnityEngine.Random.seed = seed;
            Application.persistentDataPath = _dataPath;
            Scenes.Register();
            EngineLoop.LoadScene(Program.FirstScene);
            EngineLoop.Run(2f);
            if (choose != null)
            {
                // This runs on the Database left by the start scene, after the menu time and
                // before the match loads, so the match reads the changed values.
                choose(UnityEngine.Object.FindObjectOfType<BallGame.Engine.Database.Database>());
            }
            Do(fullAI ? "load ai Stadium Jungle" : "load Stadium Jungle");
            EngineLoop.Run(3f);
            if (!fullAI)
            {
                // A new profile's first match shows tutorial part two's last note: the player closes it.
                MatchTests.RunUntil(() => UnityEngine.Object.FindObjectOfType<GameManager>().ShowingLastNote, 10f);
                Do("press UI Root/LastNote/OKButton");
            }
            return UnityEngine.Object.FindObjectOfType<Match>();
        }

        /// <summary>
        /// Returns the command's printed text, so facts can check refusals such as "not enabled".
        /// </summary>
        static string Do(string command)
        {
            var output = new StringWriter();
            Program.Execute(command, output);
            return output.ToString();
        }

        static string Text(string path)
        {
            // If the path is missing, Find returns null and this throws.
            return GameObject.Find(path).GetComponent<UILabel>().text;
        }

        static SoccerActor Controlled(Match match)
        {
            return match.ControlledTeam.CurrentlyControlledUnit;
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            if (Directory.Exists(_dataPath))
            {
                Directory.Delete(_dataPath, true);
            }
        }

        [Fact]
        public void TheStickRunsTheControlledPlayerWhereItPoints()
        {
            Match match = StartMatch(1);
            SoccerActor player = Controlled(match);
            Vector3 start = player.transform.position;
            // Down on the stick runs towards the camera (+z), right runs right (-x as the camera sees it).
            Do("stick 0 -1 2");
            Assert.Same(player, Controlled(match));
            Assert.True(player.transform.position.z - start.z > 1f);
            start = player.transform.position;
            Do("stick 1 0 2");
            Assert.True(start.x - player.transform.position.x > 1f);
            // With the stick let go, play runs at a quarter of normal speed.
            Assert.Equal(0.25f, Time.timeScale);
        }

        [Fact]
        public void PassGoesToTheMarkedTeamMateWhoIsThenControlled()
        {
            Match match = StartMatch(1);
            SoccerActor passer = Controlled(match);
            // The controlled player starts with the ball, so the buttons offer Pass and Shoot.
            Assert.Same(passer, match.Engine.Ball.GetPlayer());
            Assert.Equal("Pass", Text("UI Root/InGame/ButtonOne/Label"));
            Assert.Equal("Shoot", Text("UI Root/InGame/ButtonTwo/Label"));
            SoccerActor target = match.PassTargetIndicator.Target;
            Assert.NotNull(target);

            Do("press UI Root/InGame/ButtonOne");
            // The pass is counted when the button is pressed, before the ball arrives.
            Assert.Equal(1, match.MatchResult.PlayerOneStats.Passes);
            MatchTests.RunUntil(() => match.Engine.Ball.GetPlayer() != passer, 5f);
            MatchTests.RunUntil(() => match.Engine.Ball.GetPlayer() == target && Controlled(match) == target, 10f);
        }

        [Fact]
        public void HoldingShootChargesTheShotAndReleasingShoots()
        {
            Match match = StartMatch(1);
            SoccerActor shooter = Controlled(match);
            Do("hold T 1.5");
            EngineLoop.Run(0.1f);
            // The charge is kept for the shot's chance after the charge state has let go of it.
            Assert.Equal(0f, shooter.Info.ChargePower);
            // The charge is read once, then set to zero for a moment to show that it raises the
            // score chance; it is restored before the shot goes, so the shot still uses it.
            float charge = shooter.Info.LastChargePower, chance = match.TeamOne.ScoreChance();
            Assert.True(charge > 50f);
            shooter.Info.LastChargePower = 0f;
            Assert.True(chance > match.TeamOne.ScoreChance());
            shooter.Info.LastChargePower = charge;
            MatchTests.RunUntil(() => match.Engine.Ball.GetPlayer() != shooter, 5f);
            float x = match.Engine.Ball.Pos().x;
            EngineLoop.Run(1f);
            // More than one unit towards -x in a second, or already caught by the second team's
            // keeper.
            Assert.True(match.Engine.Ball.Pos().x < x - 1f || match.Engine.Ball.GetPlayer() == match.TeamTwo.GoalKeeper);
        }

        [Fact]
        public void TackleWinsTheBallFromTheOpponentAlongside()
        {
            Match match = StartMatch(2);
            // A shot gives the ball away; a thumb resting on the stick keeps play at full speed.
            Do("hold T 1");
            // A zero-vector press counts as a thumb on the stick, so time does not slow while
            // waiting for the second team to win the ball.
            UnityEngine.Object.FindObjectOfType<Joystick>().Press(Vector2.zero);
            // Besides the second team holding the ball during running play after the kick-off
            // pass, neither the holder nor the controlled player may be using an ability, so the
            // tackle is not blocked by one already running.
            MatchTests.RunUntil(() => match.Engine.Ball.GetPlayer() != null && match.TeamTwo.Units.Contains(match.Engine.Ball.GetPlayer()) && Controlled(match) != null
                && match.MatchStatus == MatchStatus.Running && match.FirstPassCompleted && !match.Engine.AbilityFactory.IsActorUsingAbility(match.Engine.Ball.GetPlayer().Id)
                && !match.Engine.AbilityFactory.IsActorUsingAbility(Controlled(match).Id), 40f);
            UnityEngine.Object.FindObjectOfType<Joystick>().Release();
            SoccerActor holder = match.Engine.Ball.GetPlayer();
            SoccerActor tackler = Controlled(match);
            // One tick lets the HUD relabel the second button as Tackle.
            EngineLoop.Tick(1f / 30f);
            Assert.Equal("Tackle", Text("UI Root/InGame/ButtonTwo/Label"));
            // transform.right has unit length, so the tackler stands one unit to the holder's
            // right.
            tackler.transform.position = holder.transform.position + holder.transform.right;
            Do("press UI Root/InGame/ButtonTwo");
            Assert.Same(tackler, match.Engine.Ball.GetPlayer());
            Assert.Equal(1, match.MatchResult.PlayerOneStats.TacklesSuccess);
        }

        [Fact]
        public void TheLoadoutsSpecialMoveIsUsedOnceFromItsButton()
        {
            const string powerShot = "3bb0e4e4-5418-41cd-9a45-d5ee83477910";
            // The item is put into SpecialA before loading, so the first special move button shows
            // it.
            Match match = StartMatch(1, false, db => db.SpecialA = UnityEngine.Object.FindObjectOfType<ItemManager>().GetItem(powerShot));
            Assert.Equal(0.25f, Time.timeScale);
            Assert.Equal("icon_power_shot", GameObject.Find("UI Root/InGame/SpecialMoves/SpecialMoveButton1/Icon").GetComponent<UISprite>().spriteName);
            Assert.False(GameObject.Find("UI Root/InGame/SpecialMoves/SpecialMoveButton1/Frame").GetComponent<UISprite>().enabled);
            // The second slot is empty, so its button refuses the press and prints that.
            Assert.Equal("not enabled: press UI Root/InGame/SpecialMoves/SpecialMoveButton2", Do("press UI Root/InGame/SpecialMoves/SpecialMoveButton2").Trim());

            SoccerActor shooter = Controlled(match);
            Do("press UI Root/InGame/SpecialMoves/SpecialMoveButton1");
            Assert.Single(match.MatchResult.PlayerOneStats.SpecialMovesUsed);
            // Using the move empties SpecialA, so it can be used once per loadout.
            Assert.Null(match.Database.SpecialA);
            MatchTests.RunUntil(() => match.Engine.Ball.GetPlayer() != shooter, 5f);
            // Spent: hidden with the tray or shown disabled, it cannot be used again.
            Assert.NotEqual("", Do("press UI Root/InGame/SpecialMoves/SpecialMoveButton1"));
            Assert.Single(match.MatchResult.PlayerOneStats.SpecialMovesUsed);
        }

        [Fact]
        public void TheClockOfAFourMinuteMatchShowsFortyFiveAtHalfTimeAndTheScoreFollowsTheGoals()
        {
            // 240 s shown as a 90-minute clock means each game second shows 22.5 s on the clock; a
            // quarter-second reading step is about 5.6 s on the clock, hence the 44:54 to 45:00
            // window.
            Match match = StartMatch(1, true, db => db.TotalGameTime = 240);
            Assert.Equal("Guest United", Text("UI Root/InGame/Scoreboard/Team0Name"));
            Assert.Equal("Jungle Rovers", Text("UI Root/InGame/Scoreboard/Team1Name"));
            MatchTests.RunUntil(() => match.MatchPhase == MatchPhase.HalfTime, 200f);
            // The clock is read every quarter second: 44:54 to 45:00 (88:00 at full time was 44:00 here).
            Assert.InRange(string.CompareOrdinal(Text("UI Root/InGame/Scoreboard/MatchTime"), "44:50"), 1, 100);
            Assert.True(string.CompareOrdinal(Text("UI Root/InGame/Scoreboard/MatchTime"), "45:01") < 0);
            Assert.Equal(match.MatchResult.PlayerOneStats.Goals.Count.ToString(), Text("UI Root/InGame/Scoreboard/Team0Score"));
            Assert.Equal(match.MatchResult.PlayerTwoStats.Goals.Count.ToString(), Text("UI Root/InGame/Scoreboard/Team1Score"));
        }

        [Fact]
        public void PauseFreezesTheMatchResumeGoesOnRestartAndQuitLeave()
        {
            Match match = StartMatch(3, false, db => db.uiQuickMatch = true);
            Do("press UI Root/InGame/PauseButton");
            Assert.Equal(0f, Time.timeScale);
            Assert.True(UnityEngine.Object.FindObjectOfType<PauseButton>().PauseMenu.activeSelf);
            // The countdown is read while paused and compared after two seconds of waiting.
            float clock = match.GameTimeCountDown;
            Do("wait 2");
            Assert.Equal(clock, match.GameTimeCountDown);

            // The same button resumes play.
            Do("press UI Root/InGame/PauseButton");
            Assert.False(UnityEngine.Object.FindObjectOfType<PauseButton>().PauseMenu.activeSelf);
            Do("wait 2");
            Assert.True(match.GameTimeCountDown < clock);

            Do("press UI Root/InGame/PauseButton");
            Do("press UI Root/PauseMenu/RestartButton");
            Assert.True(Time.timeScale > 0f);
            MatchTests.RunUntil(() => match.MatchPhase == MatchPhase.FirstHalf && match.MatchStatus == MatchStatus.Running, 10f);
            // The restarted countdown is within 5 s of the full length, so the clock was reset,
            // not continued.
            Assert.True(match.GameTimeCountDown > match.Database.TotalGameTime - 5f);

            Do("press UI Root/InGame/PauseButton");
            Do("press UI Root/PauseMenu/QuitButton");
            EngineLoop.Run(1f);
            Assert.Equal(Program.FirstScene, Application.loadedLevelName);
            // Quitting from the pause menu, where timeScale was 0, must bring normal speed back.
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void RestartShowsTheScoreBackAtNil()
        {
            Match match = StartMatch(1, true, db => db.uiQuickMatch = true);
            MatchTests.RunUntil(() => match.Score[0] + match.Score[1] > 0 && match.MatchStatus == MatchStatus.Running, 140f);
            // The two score labels are joined, so "00" means both show 0.
            Assert.NotEqual("00", Text("UI Root/InGame/Scoreboard/Team0Score") + Text("UI Root/InGame/Scoreboard/Team1Score"));
            Do("press UI Root/InGame/PauseButton");
            Do("press UI Root/PauseMenu/RestartButton");
            MatchTests.RunUntil(() => match.Score[0] + match.Score[1] == 0, 5f);
            Assert.Equal("00", Text("UI Root/InGame/Scoreboard/Team0Score") + Text("UI Root/InGame/Scoreboard/Team1Score"));
        }

        [Fact]
        public void PauseAtHalfTimeHoldsTheMatch()
        {
            // A 20-second match reaches half time quickly.
            Match match = StartMatch(3, false, db => { db.uiQuickMatch = true; db.TotalGameTime = 20; });
            MatchTests.RunUntil(() => match.MatchPhase == MatchPhase.HalfTime, 60f);
            Do("press UI Root/InGame/PauseButton");
            MatchStatus status = match.MatchStatus;
            Do("wait 3");
            // After the pause at half time, neither the status nor the phase may move during three
            // seconds of waiting.
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(status, match.MatchStatus);
            Assert.Equal(MatchPhase.HalfTime, match.MatchPhase);
        }
    }
}
