// The stadium scenes (every stadium the game loads by name builds the same pitch) and the "Game Logic"
// scene they load additively: the field with its goals, boards and spawn points, the ball, the two
// teams, the referee, the engine with its factories, the match with its kick-off graphs, the pools
// and the camera; the teams' players come from the Database when the match starts.
using Assets.Definitions.Code;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Game;
using BallGame.Engine.Game.Enum;
using Engine.Database;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine;
using Engine.Game.Soccer.Engine.Enum;
using Engine.Game.Soccer.Field;
using Engine.Game.Soccer.Targets;
using Engine.Managers;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        // Whether the player's team (TeamOne) is left to its AI too, for a match with no one at the controls.
        public static bool FullAI;

        // The two sides of a match started without a campaign (TeamOne is the player's team).
        const string HomeTeamId = "0b5d3c52-6a57-4c8e-9d0f-2f2a7c0e1a01";
        const string AwayTeamId = "572c1dc8-c01f-41c6-9a21-a96f78f065f1";

        static void RegisterStadiums()
        {
            LayerMask.SetLayerName(8, "Player");
            LayerMask.SetLayerName(21, "Shot Intersects");
            foreach (string name in Stadiums)
            {
                EngineLoop.RegisterScene(name, BuildStadium);
            }
            EngineLoop.RegisterScene("Game Logic", BuildGameLogic);
        }

        static void BuildStadium()
        {
            new GameObject("Loader").AddComponent<LogicLoader>();

            var fieldObject = new GameObject("Field");
            Field field = fieldObject.AddComponent<Field>();
            field.Size = new FieldSize { FieldLength = 42f, FieldDepth = 22f, FieldLengthHalf = 21f, FieldDepthHalf = 11f };
            Solid(fieldObject, "Lawn", "Field", new Vector3(0f, -0.5f, 0f), new Vector3(60f, 1f, 40f));
            // Players keep within |x| <= 19.5, |z| <= 10.9 and pick up a ball within 0.6 m: the boards (and
            // the corners beside each goal) stop a ball where they can still reach it, and stand high enough
            // (10 m, as the stands would) that a shot over the bar comes back onto the pitch.
            Solid(fieldObject, "Board North", "Board", new Vector3(0f, 5f, 11.8f), new Vector3(52f, 10f, 1f));
            Solid(fieldObject, "Board South", "Board", new Vector3(0f, 5f, -11.8f), new Vector3(52f, 10f, 1f));
            Solid(fieldObject, "Board West", "Board", new Vector3(-24.5f, 5f, 0f), new Vector3(1f, 10f, 26f));
            Solid(fieldObject, "Board East", "Board", new Vector3(24.5f, 5f, 0f), new Vector3(1f, 10f, 26f));
            Solid(fieldObject, "Board North West", "Board", new Vector3(-20.85f, 5f, 7.75f), new Vector3(1.7f, 10f, 9.1f));
            Solid(fieldObject, "Board South West", "Board", new Vector3(-20.85f, 5f, -7.75f), new Vector3(1.7f, 10f, 9.1f));
            Solid(fieldObject, "Board North East", "Board", new Vector3(20.85f, 5f, 7.75f), new Vector3(1.7f, 10f, 9.1f));
            Solid(fieldObject, "Board South East", "Board", new Vector3(20.85f, 5f, -7.75f), new Vector3(1.7f, 10f, 9.1f));
            field.LeftGoal = Goal(fieldObject, "Left Goal", 1);
            field.RightGoal = Goal(fieldObject, "Right Goal", -1);

            var setup = fieldObject.AddComponent<FieldSetup>();
            setup.LeftGoal = field.LeftGoal;
            setup.RightGoal = field.RightGoal;
            setup.TheWallLeft = Panel(field.LeftGoal, "The Wall");
            setup.TheWallRight = Panel(field.RightGoal, "The Wall");
            // The team playing on side -1 starts at -x from the left list, side +1 at +x.
            setup.LeftSpawnPoints = SpawnPoints(fieldObject, -1);
            setup.RightSpawnPoints = SpawnPoints(fieldObject, 1);

            var ballObject = new GameObject("Ball");
            ballObject.tag = "SoccerBall";
            ballObject.transform.position = new Vector3(0f, 0.1536942f, 0f);
            ballObject.AddComponent<Rigidbody>().mass = 0.45f;
            ballObject.AddComponent<SphereCollider>().radius = 0.15f;
            ballObject.collider.material = new PhysicMaterial { bounciness = 0.5f, dynamicFriction = 0.4f, staticFriction = 0.4f };
            var ball = ballObject.AddComponent<Ball>();

            var cameraObject = new GameObject("Main Camera");
            cameraObject.tag = "MainCamera";
            cameraObject.AddComponent<Camera>();
            var rail = cameraObject.AddComponent<RailCam>();

            var engineObject = new GameObject("Soccer Engine");
            var engine = engineObject.AddComponent<SoccerEngine>();
            engine.Ball = ball;
            engine.Field = field;
            engine.Camera = rail;
            engine.AbilityFactory = engineObject.AddComponent<AbilityFactory>();
            engine.FSMFactory = engineObject.AddComponent<FSMFactory>();
            engine.FormulaFactory = engineObject.AddComponent<FormulaFactory>();
            engine.AudioManager = Object.FindObjectOfType<AudioManager>();
            PoolManager.Pools.Create("ParticlePool", Child(engineObject, "ParticlePool"));
            PoolManager.Pools.Create("PrefabPool", Child(engineObject, "PrefabPool"));

            var matchObject = new GameObject("Match");
            var match = matchObject.AddComponent<Match>();
            engine.MatchSystem = match;
            match.TeamOne = Team(matchObject, "TeamOne", TeamId.TeamOne, HomeTeamId, FullAI, field);
            match.TeamTwo = Team(matchObject, "TeamTwo", TeamId.TeamTwo, AwayTeamId, true, field);
            match.Referee = Child(matchObject, "Referee").AddComponent<RefereeActor>();
            match.AudioSet = Resources.Load<BallGame.Engine.Database.AudioSet>("Audio/AudioSet");
            match.PassTargetIndicator = Indicator(matchObject, "PassTarget");
            match.ControlledPlayerIndicator = Indicator(matchObject, "ControlledPlayer");
            match.BallLandingIndicator = Indicator(matchObject, "BallLanding");
            match.PowerIndicator = Indicator(matchObject, "Power");
            match.ThreatIndicator = Indicator(matchObject, "Threat");
            AddIndicatorScripts(match);
            match.KickoffBehaviour = Graph("Match/Graphs/Kickoff");
            match.HalfTimeBehaviour = Graph("Match/Graphs/HalfTime");
            match.KickoffGoalBehaviour = Graph("Match/Graphs/KickoffGoal");
            match.CelebrateBehaviour = Graph("Match/Graphs/Celebrate");
            match.DepressedBehaviour = Graph("Match/Graphs/Depressed");
        }

        // "Game Logic": the in-match screens; the results screen opens at full time.
        static void BuildGameLogic()
        {
            var root = new GameObject("UI Root");
            root.AddComponent<UIRoot>();
            var gui = root.AddComponent<GameGUIManager>();
            gui.InGame = Child(root, "InGame");
            gui.MatchResults = Panel(root, "MatchResults");
            BuildResults(gui);
            var banner = Child(gui.InGame, "Banner").AddComponent<Banner>();
            banner.Content = Child(banner.gameObject, "Content");
            Label(banner.Content, "Text").text = "GOAL";
            BuildControls(gui.InGame);
        }

        static void Solid(GameObject parent, string name, string tag, Vector3 position, Vector3 size)
        {
            GameObject solid = Child(parent, name);
            solid.tag = tag;
            solid.transform.position = position;
            solid.AddComponent<BoxCollider>().size = size;
        }

        // A goal at the end of the field on the side of x (the left goal, as the camera sees it, is
        // at +x): its mouth (what shots aim through), the trigger past the line and the net around it.
        static GameObject Goal(GameObject parent, string name, int side)
        {
            GameObject goal = Trigger(parent, "Shot Intersects", new Vector3(side * 21.5f, 1.2f, 0f), new Vector3(0.2f, 2.4f, 6f));
            goal.name = name;
            goal.layer = 21;
            Trigger(goal, "Goal Trigger", new Vector3(side * 22.3f, 1.2f, 0f), new Vector3(1.2f, 2.4f, 6f));
            Trigger(goal, "NetTrigger", new Vector3(side * 22.3f, 1.2f, 0f), new Vector3(1.2f, 2.4f, 6f));
            Solid(goal, "Post", "Goal Post", new Vector3(side * 21.6f, 1.2f, 3.1f), new Vector3(0.2f, 2.4f, 0.2f));
            Solid(goal, "Post", "Goal Post", new Vector3(side * 21.6f, 1.2f, -3.1f), new Vector3(0.2f, 2.4f, 0.2f));
            return goal;
        }

        static GameObject Trigger(GameObject parent, string tag, Vector3 position, Vector3 size)
        {
            GameObject trigger = Child(parent, tag);
            trigger.tag = tag;
            trigger.transform.position = position;
            var box = trigger.AddComponent<BoxCollider>();
            box.size = size;
            box.isTrigger = true;
            return trigger;
        }

        // Where each player of the team on that side starts.
        static System.Collections.Generic.List<SpawnPoint> SpawnPoints(GameObject parent, int side)
        {
            var points = new System.Collections.Generic.List<SpawnPoint>();
            var places = new[]
            {
                SpawnPointIdentifier.Keeper, SpawnPointIdentifier.Striker, SpawnPointIdentifier.ForwardLeft,
                SpawnPointIdentifier.ForwardRight, SpawnPointIdentifier.DefenderCenter
            };
            var xs = new[] { 19f, 4f, 8f, 8f, 14f };
            var zs = new[] { 0f, 0f, 5f, -5f, 0f };
            for (int i = 0; i < places.Length; i++)
            {
                GameObject point = Child(parent, (side < 0 ? "Left " : "Right ") + places[i]);
                point.transform.position = new Vector3(side * xs[i], 0f, zs[i]);
                point.transform.rotation = Quaternion.LookRotation(new Vector3(-side, 0f, 0f));
                var spawn = point.AddComponent<SpawnPoint>();
                spawn.SpawnId = places[i];
                points.Add(spawn);
            }
            return points;
        }

        static Team Team(GameObject parent, string name, TeamId id, string teamId, bool ai, Field field)
        {
            var team = Child(parent, name).AddComponent<Team>();
            team.TeamId = id;
            team.LoadTeamId = teamId;
            team.AI = ai;
            team.Field = field;
            return team;
        }

        // A marker's template; Match makes the copy it uses.
        static Indicator Indicator(GameObject parent, string name)
        {
            return Panel(parent, name + "Indicator").AddComponent<Indicator>();
        }

        static AIBehaviour Graph(string path)
        {
            GameObject graph = Prefab(path);
            return graph != null ? graph.GetComponent<AIBehaviour>() : null;
        }

        // The scoreboard line: phase, state of play, the minute (the clock scaled to 90), the score
        // and the minutes each side scored in.
        public static string Scoreboard(Match match)
        {
            var result = match.MatchResult;
            float total = match.Database.TotalGameTime;
            return string.Format("match: {0} {1} {2}' {3}-{4} goals {5} | {6}", match.MatchPhase, match.MatchStatus,
                Minute(total - match.GameTimeCountDown, total), match.Score[1], match.Score[0],
                string.Join(",", result.PlayerOneStats.Goals.ConvertAll(t => Minute(t, total) + "'")),
                string.Join(",", result.PlayerTwoStats.Goals.ConvertAll(t => Minute(t, total) + "'")));
        }

        static int Minute(float seconds, float total)
        {
            return (int)(seconds * 90f / total);
        }
    }
}
