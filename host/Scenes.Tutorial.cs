// "Stadium Tutorial": the stadium's pitch and match (without the "Game Logic" scene), with the player's team on TeamOne as in
// every match (TeamSide.Away: it attacks -x, where the lessons' circles and waypoints lie), the match in tutorial mode, the
// tutorial's game manager on "- Logic" (joystick, action buttons, header, indicator, the waypoints the AI runs while the
// player tackles) and the onboarding popup: the centre and bottom dialogs Step001-Step012 and the keeper warnings, each with
// a NextButton (OnBoardingManager.NextStep) and a SkipButton (SkipSection).
using BallGame.Engine.Game;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        // The dialogs in the centre of the screen; the others are the instructions at the bottom.
        public static readonly int[] CenterSteps = { 1, 3, 5, 7, 8, 10, 12 };

        static readonly string[] StepTexts =
        {
            "Welcome to your first match!", "Move with the joystick and run to the ball", "Time to shoot",
            "Run into the circle and press Shoot", "Now a charged shot", "Hold Shoot in the circle to charge your shot",
            "Not enough power: hold Shoot longer", "Time to pass", "Press Pass to pass to your winger",
            "Time to tackle", "Run to the ball carrier and press Tackle", "Tutorial complete!"
        };

        const string TutorialTeamId = "a62028f2-3028-464f-8585-63d6bb4db4b8";

        static void RegisterTutorial()
        {
            EngineLoop.RegisterScene("Stadium Tutorial", BuildTutorial);
        }

        static void BuildTutorial()
        {
            BuildStadium();
            // The tutorial's own "- Logic" and dialogs stand for the "Game Logic" screens: no second game manager.
            Object.DestroyImmediate(GameObject.Find("Loader"));
            var match = Object.FindObjectOfType<Match>();
            match.TutorialMode = true;
            // The lessons' kick-off: no pass (the ball waits on the spot for the player). Both sides field the tutorial's
            // team, whose players stand by unless the player controls them and whose keeper throws to the other side.
            match.KickoffBehaviour = Graph("Match/Graphs/TutorialKickoff");
            match.TeamOne.LoadTeamId = TutorialTeamId;
            match.TeamTwo.LoadTeamId = TutorialTeamId;

            // The stick and what it steers wake before the manager, which hides the stick.
            var root = new GameObject("Tutorial");
            var joystick = Child(root, "Joystick").AddComponent<Joystick>();
            joystick.target = root;
            var controller = root.AddComponent<JoyStickController>();
            var logic = new GameObject("- Logic");
            var manager = logic.AddComponent<TutorialGameManager>();
            manager.Engine = Object.FindObjectOfType<Engine.Game.Soccer.Engine.SoccerEngine>();
            manager.SpecialMovesEnabled = false;
            manager.JoyStickController = controller;
            manager.JoyStick = joystick;
            manager.Buttons = Child(root, "Buttons");
            manager.Button1Label = Label(Child(manager.Buttons, "Button1"), "Label");
            manager.Button2Label = Label(Child(manager.Buttons, "Button2"), "Label");
            manager.Header = Child(root, "Header");
            manager.SpecialMovesHolder = Child(root, "SpecialMoves");
            manager.Indicator = Child(root, "Indicator");
            manager.Waypoints = new Transform[3];
            var points = new[] { new Vector3(-4f, 0f, 4f), new Vector3(-10f, 0f, -4f), new Vector3(-2f, 0f, -6f) };
            for (int i = 0; i < points.Length; i++)
            {
                manager.Waypoints[i] = Child(logic, "Waypoint " + i).transform;
                manager.Waypoints[i].position = points[i];
            }

            manager.OnBoardingPopUp = Panel(root, "OnBoarding");
            var onBoarding = manager.OnBoardingPopUp.AddComponent<OnBoardingManager>();
            onBoarding.CenterDialog = Child(manager.OnBoardingPopUp, "CenterDialog");
            onBoarding.BottomDialog = Panel(manager.OnBoardingPopUp, "BottomDialog");
            for (int i = 1; i <= 12; i++)
            {
                bool center = System.Array.IndexOf(CenterSteps, i) >= 0;
                GameObject step = Dialog(onBoarding, center ? onBoarding.CenterDialog : onBoarding.BottomDialog, string.Format("Step{0:000}", i), StepTexts[i - 1]);
                step.SetActive(i == 1);
                typeof(OnBoardingManager).GetField(step.name).SetValue(onBoarding, step);
            }
            onBoarding.TackledWarning = Dialog(onBoarding, onBoarding.CenterDialog, "TackledWarning", "The keeper took the ball!");
            onBoarding.TackledWarning.SetActive(false);
            onBoarding.TackledInstructions = Dialog(onBoarding, onBoarding.BottomDialog, "TackledInstructions", "Win the ball back from the keeper");
            onBoarding.TackledInstructions.SetActive(false);
        }

        static GameObject Dialog(OnBoardingManager manager, GameObject parent, string name, string text)
        {
            GameObject dialog = Child(parent, name);
            Label(dialog, "Text").text = text;
            Click(Child(dialog, "NextButton"), manager, "NextStep");
            Click(Child(dialog, "SkipButton"), manager, "SkipSection");
            return dialog;
        }
    }
}
