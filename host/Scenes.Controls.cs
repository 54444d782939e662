// The player's side of a match, in "Game Logic": "- Logic" with the GameManager (the two action
// buttons and their labels, the special-move tray, the last note), the touch joystick, the HUD
// (InGameManager: names, crests, score, clock, loadout icons), the pause button and the pause menu.
using BallGame.Engine.Game;
using BallGame.Engine.Game.Enum;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine;
using Engine.Game.Soccer.Targets;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the whole in-match control layer under InGame and its parent in one pass; each
        /// GameManager, HUD, pause and menu field it sets is looked up by child object name, so a
        /// renamed object in the layout breaks the wiring here.
        /// </summary>
        static void BuildControls(GameObject inGame)
        {
            // The LastNote and PauseMenu panels are made under InGame's parent rather than InGame
            // itself; inGame must therefore have a parent, or reading .gameObject throws.
            GameObject root = inGame.transform.parent.gameObject;
            var logic = new GameObject("- Logic");
            var gm = logic.AddComponent<GameManager>();
            // The engine belongs to the stadium scene, so it must already be loaded; with no
            // SoccerEngine active, FindObjectOfType gives null and the GameManager starts with no
            // engine.
            gm.Engine = Object.FindObjectOfType<SoccerEngine>();
            gm.JoyStick = Child(inGame, "Joystick").AddComponent<Joystick>();
            // The joystick points at the logic object, the same object that receives the
            // JoyStickController added next and the action buttons' forwarded presses.
            gm.JoyStick.target = logic;
            gm.JoyStickController = logic.AddComponent<JoyStickController>();
            // The press methods are passed as strings and reach the logic object by name, so
            // renaming them on its components is not caught when compiling.
            gm.Button1Label = ActionButton(inGame, "ButtonOne", logic, "OnButtonOnePress");
            gm.Button2Label = ActionButton(inGame, "ButtonTwo", logic, "OnButtonTwoPress");

            var hud = Child(inGame, "Scoreboard").AddComponent<InGameManager>();
            GameObject h = hud.gameObject;
            hud.Team0Name = Label(h, "Team0Name");
            hud.Team0Icon = Sprite(h, "Team0Icon");
            hud.Team0Score = Label(h, "Team0Score");
            // The scores and the clock get starting text, so the HUD shows "0", "0" and "00:00"
            // until the first update writes over them.
            hud.Team0Score.text = "0";
            hud.Team1Name = Label(h, "Team1Name");
            hud.Team1Icon = Sprite(h, "Team1Icon");
            hud.Team1Score = Label(h, "Team1Score");
            hud.Team1Score.text = "0";
            hud.MatchTime = Label(h, "MatchTime");
            hud.MatchTime.text = "00:00";
            hud.FirstHalphBar = Sprite(h, "FirstHalfBar");
            hud.SecondHalfBar = Sprite(h, "SecondHalfBar");
            hud.BoosterA = Sprite(h, "BoosterA");
            hud.BoosterB = Sprite(h, "BoosterB");

            // The tray of the four special moves, each with the loadout move's icon and a frame while it is off.
            gm.SpecialMovesHolder = Child(inGame, "SpecialMoves");
            // The icons are gathered by slot index and handed to the HUD after the loop, so slot
            // i's icon becomes MoveA to MoveD in that order.
            var icons = new UISprite[4];
            for (int i = 0; i < 4; i++)
            {
                // Slot names count from one: i = 0 gives "SpecialMoveButton1".
                GameObject slot = Child(gm.SpecialMovesHolder, "SpecialMoveButton" + (i + 1));
                var button = slot.AddComponent<UIButton>();
                // NGUI delivers touches by raycasting colliders on the UI layer, so each slot
                // needs both its BoxCollider and the UI layer to be pressable.
                slot.AddComponent<BoxCollider>();
                slot.layer = LayerMask.NameToLayer("UI");
                var move = slot.AddComponent<SpecialMoveButton>();
                move.GameManager = gm;
                // Enum arithmetic expects the four slot values of ButtonActionType to follow one
                // another: i = 2 gives the value two past SpecialMoveButton1.
                move.SMButtonSlot = ButtonActionType.SpecialMoveButton1 + i;
                icons[i] = Sprite(slot, "Icon");
                var frame = slot.AddComponent<SpecialMoveFrameActivate>();
                frame.Button = button;
                frame.Frame = Sprite(slot, "Frame");
                frame.Frame.spriteName = "frame";
            }
            hud.MoveA = icons[0];
            hud.MoveB = icons[1];
            hud.MoveC = icons[2];
            hud.MoveD = icons[3];

            gm.LastNoteScreen = Panel(root, "LastNote");
            // The OK button calls OnOK on the LastNoteManager that sits on the LastNote panel
            // itself.
            Click(Child(gm.LastNoteScreen, "OKButton"), gm.LastNoteScreen.AddComponent<LastNoteManager>(), "OnOK");

            var pause = Child(inGame, "PauseButton").AddComponent<PauseButton>();
            pause.GM = gm;
            pause.Icon = Sprite(pause.gameObject, "Icon");
            // The atlas is a new, empty UIAtlas on the button; PauseIcon and PlayIcon are only
            // sprite names for the Icon.
            pause.IconAtlas = pause.gameObject.AddComponent<UIAtlas>();
            pause.PauseIcon = "icon_pause";
            pause.PlayIcon = "icon_play";
            pause.PauseMenu = Panel(root, "PauseMenu");
            var menu = pause.PauseMenu.AddComponent<PauseMenu>();
            // The button and the menu refer to each other: the button holds the menu panel, and
            // the menu holds the button.
            menu.PauseButton = pause;
            Click(Child(pause.PauseMenu, "RestartButton"), menu, "Restart");
            Click(Child(pause.PauseMenu, "QuitButton"), menu, "BackToMain");
        }

        // An action button: NGUI forwards its presses to the GameManager; its label names the action.
        static UILabel ActionButton(GameObject parent, string name, GameObject logic, string method)
        {
            // Only presses are forwarded, to the named method on the logic object; the returned
            // label is the button's "Label" child, so GameManager can set its text.
            GameObject button = Child(parent, name);
            var forward = button.AddComponent<UiForwardCustomEvents>();
            forward.target = logic;
            forward.onPress = true;
            forward.onPressMethod = method;
            return Label(button, "Label");
        }

        // The controls line: who is controlled, who holds the ball, the shot's charge, the time scale
        // (slow motion with the special-move tray, 0 when paused), the markers on the field and the
        // player's passes, shots, tackles and special moves.
        public static string Controls(Match match)
        {
            // The GameManager is found again on every call; until the Game Logic scene and the
            // match's engine and TeamOne exist, the line is empty.
            var gm = Object.FindObjectOfType<GameManager>();
            if (gm == null || match.Engine == null || match.TeamOne == null)
            {
                return "";
            }
            // No controlled team means no controlled actor, which shows as "none", with no
            // position and a charge of 0.
            SoccerActor controlled = match.ControlledTeam != null ? match.ControlledTeam.CurrentlyControlledUnit : null;
            // Passes, shots, tackles and moves are always the player's (PlayerOneStats), whichever
            // unit is controlled.
            var stats = match.MatchResult.PlayerOneStats;
            // A held ball shows its holder; a loose ball shows its speed rounded to whole metres:
            // a velocity of (3, 0, 4) reads "free 5 m/s".
            string ball = match.Engine.Ball.GetPlayer() != null ? Name(match.Engine.Ball.GetPlayer()) : string.Format("free {0:0} m/s", match.Engine.Ball.rigidbody.velocity.magnitude);
            // Only x and z are shown, to one decimal place, e.g. " at (1.2, -3.4)".
            string at = controlled != null ? string.Format(" at ({0:0.0}, {1:0.0})", controlled.transform.position.x, controlled.transform.position.z) : "";
            // The arguments are not in placeholder order: {12}, the position, follows the
            // controlled name, and {13}, the missed tackles, follows "missed". The scale prints up
            // to two decimals, so 0.5 reads "x0.5" and 1 reads "x1".
            return string.Format("controls: controlled {0}{12} ball {1} charge {2:0} time x{3:0.##}{4} | markers: pass target {5}, controlled {6}, landing {7} | passes {8} shots {9} tackles won {10} missed {13} moves {11}\n",
                Name(controlled), ball, controlled != null ? controlled.Info.LastChargePower : 0f,
                Time.timeScale, gm.Paused ? " paused" : "", Marker(match.PassTargetIndicator), Marker(match.ControlledPlayerIndicator),
                Marker(match.BallLandingIndicator), stats.Passes, stats.Shots, stats.TacklesSuccess, stats.SpecialMovesUsed != null ? stats.SpecialMovesUsed.Count : 0, at, stats.TacklesFail);
        }

        static string Name(SoccerActor actor)
        {
            if (actor == null)
            {
                return "none";
            }
            // The Match is found again for every name; an actor in TeamOne's Units or its
            // GoalKeeper is labelled TeamOne, and any other actor is labelled TeamTwo.
            Match match = Object.FindObjectOfType<Match>();
            bool one = match.TeamOne.Units.Contains(actor) || match.TeamOne.GoalKeeper == actor;
            return (one ? "TeamOne/" : "TeamTwo/") + actor.Data.UnitType;
        }

        static string Marker(Indicator indicator)
        {
            // activeSelf reads only the marker's own flag, not its parents'; an active marker with
            // no target reads "none".
            return indicator == null || !indicator.gameObject.activeSelf ? "off" : Name(indicator.Target);
        }
    }
}
