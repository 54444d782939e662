// The start: plays the engine's part. It registers the scene builders, loads the first scene, runs the
// loop and reads a player's commands (standard input, or the file named on the command line):
//   wait <seconds>            run the game for that long
//   press <object>            touch an NGUI button (sends OnClick to the object named or at that path;
//                             <object>#n: the n-th of several of that name)
//   type <object> <text>      type into an input and submit it
//   key <KeyCode>             press and release a key (Escape is Android's Back)
//   drag <object> <pixels>    drag a picker's wheel or a slider by that many pixels
//   stick <x> <y> <seconds>   hold the touch joystick pushed by (x, y) while the game runs for that long
//   show                      print what the screen shows
//   capture                   capture the scene's cameras to PNG files (CaptureCameraHelper)
//   load [ai] <scene>         load a scene by name (a stadium plays a match without the menus; with
//                             "ai" the player's team is left to its AI as well)
// At the end of the commands it prints the screen once more.
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public const string FirstScene = "UI_Scene";
        const float Step = 1f / 30f;

        public static int Main(string[] args)
        {
            Debug.Quiet = Environment.GetEnvironmentVariable("GAME_LOG") == null;
            // The engine's random numbers start from the same seed each run, so a command file plays the same way.
            UnityEngine.Random.seed = 5;
            Scenes.Register();
            EngineLoop.LoadScene(FirstScene);
            EngineLoop.Run(1f, Step);
            using (TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In)
            {
                string line;
                while ((line = input.ReadLine()) != null)
                {
                    Execute(line, Console.Out);
                }
            }
            Console.Out.Write(Show());
            return 0;
        }

        // Carries out one command line.
        public static void Execute(string line, TextWriter output)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return;
            }
            // The object a press or type is meant for, by name or path (a press's may hold spaces).
            GameObject target = words.Length < 2 ? null : Find(words[0] == "press" ? string.Join(" ", words.Skip(1)) : words[1]);
            if ((words[0] == "press" || words[0] == "type" || words[0] == "drag") && target == null)
            {
                output.WriteLine("not on screen: " + line.Trim());
                return;
            }
            switch (words[0])
            {
                case "wait":
                    EngineLoop.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture), Step);
                    break;
                case "press":
                    if (target.GetComponent<UIButton>() != null && !target.GetComponent<UIButton>().isEnabled)
                    {
                        output.WriteLine("not enabled: " + line.Trim());
                        break;
                    }
                    Press(target);
                    break;
                case "type":
                    UIInput field = target.GetComponent<UIInput>();
                    field.value = words.Length > 2 ? words[2] : "";
                    field.SendMessage("OnSubmit", field.value, SendMessageOptions.DontRequireReceiver);
                    EngineLoop.Run(Step, Step);
                    break;
                case "key":
                    KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
                    Input.SetKey(key, true);
                    EngineLoop.Tick(Step);
                    Input.SetKey(key, false);
                    EngineLoop.Tick(Step);
                    break;
                case "hold":
                    KeyCode held = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
                    Input.SetKey(held, true);
                    EngineLoop.Run(float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture), Step);
                    Input.SetKey(held, false);
                    EngineLoop.Tick(Step);
                    break;
                case "stick":
                    string[] push = words[2].Split(' ');
                    var stick = UnityEngine.Object.FindObjectOfType<Joystick>();
                    if (stick == null)
                    {
                        output.WriteLine("not on screen: " + line.Trim());
                        break;
                    }
                    stick.Press(new Vector2(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(push[0], System.Globalization.CultureInfo.InvariantCulture)));
                    EngineLoop.Run(float.Parse(push[1], System.Globalization.CultureInfo.InvariantCulture), Step);
                    stick.Release();
                    EngineLoop.Tick(Step);
                    break;
                case "drag":
                    target.BroadcastMessage("OnDrag", new Vector2(0, float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture)));
                    EngineLoop.Run(0.5f, Step);
                    break;
                case "show":
                    output.Write(Show());
                    break;
                case "capture":
                    Scenes.Capture(output);
                    break;
                case "load":
                    Scenes.FullAI = words[1] == "ai";
                    EngineLoop.LoadScene(string.Join(" ", words.Skip(Scenes.FullAI ? 2 : 1)));
                    break;
                default:
                    output.WriteLine("unknown command: " + line);
                    break;
            }
        }

        // An object by name or path; "<name>#n" is the n-th of several of that name or path.
        static GameObject Find(string name)
        {
            int n, hash = name.LastIndexOf('#');
            if (hash < 0 || !int.TryParse(name.Substring(hash + 1), out n))
            {
                return GameObject.Find(name);
            }
            string path = name.Substring(0, hash);
            return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => Path(t) == path || Path(t).EndsWith("/" + path))
                .Select(t => t.gameObject).ElementAtOrDefault(n - 1);
        }

        // A touch on a button: NGUI sends OnPress(true), OnPress(false) and OnClick to what was touched.
        public static void Press(GameObject target)
        {
            target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            EngineLoop.Run(0.5f, Step);
        }

        // What the screen shows: the open panels, then each active label's text and sprite's name.
        public static string Show()
        {
            var text = new StringBuilder();
            var root = GameObject.Find("UI Root");
            if (root != null)
            {
                text.Append("panels:");
                foreach (Transform child in root.transform)
                {
                    if (child.gameObject.activeSelf)
                    {
                        text.Append(' ').Append(child.name);
                    }
                }
                text.AppendLine();
            }
            var match = UnityEngine.Object.FindObjectOfType<BallGame.Engine.Game.Match>();
            if (match != null && match.MatchResult != null)
            {
                text.AppendLine(Scenes.Scoreboard(match));
                text.AppendLine(Scenes.PlayLine(match));
                text.AppendLine(Scenes.TacticsLine(match));
                text.Append(Scenes.Controls(match));
            }
            foreach (var label in UnityEngine.Object.FindObjectsOfType<UILabel>().OrderBy(l => Path(l.transform)))
            {
                text.AppendLine(Path(label.transform) + ": " + label.text);
            }
            foreach (var sprite in UnityEngine.Object.FindObjectsOfType<UISprite>().OrderBy(s => Path(s.transform)))
            {
                text.AppendLine(Path(sprite.transform) + ": [" + sprite.spriteName + "]");
            }
            return text.ToString();
        }

        static string Path(Transform t)
        {
            return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
        }
    }
}
