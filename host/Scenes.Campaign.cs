// The screens before a match, in "UI_Scene": the main menu's campaign and quick-match buttons, the campaign
// screen (a tab and a panel of level tiles a league), the quick-match screen, the pre-game loadout, the VS
// screen, the stage select, tutorial part one's welcome and the part-two step labels; and "Preloading".
using BallGame.Engine.Database;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The four stage-select stadiums. Each name is also its slot's level name, and its bundle
        /// name is the same name lower-cased with spaces turned into underscores, so "Stadium
        /// Jungle" gives "stadium_jungle".
        /// </summary>
        static readonly string[] Stadiums = { "Stadium Of Champions", "Stadium Jungle", "Stadium Temple", "Stadium Carrier" };

        /// <summary>
        /// Builds the menu's campaign, quick-match, loadout and VS screens, the tutorial texts and
        /// the stage select. Buttons are wired so a click moves from the main menu to campaign or
        /// quick match, then to the loadout, then to VS.
        /// </summary>
        static void BuildPreGame(GameObject root, MainManager menu, BackgroundManager backgrounds)
        {
            // The main menu is the MainManager's own object, so the campaign and quick-match
            // buttons hide it and their Back buttons show it again.
            GameObject main = menu.gameObject;
            GameObject campaign = Panel(root, "Campaign");
            GameObject quick = Panel(root, "QuickMatch");
            GameObject loadout = Panel(root, "Loadout");
            GameObject vs = Panel(root, "VS");
            Opens(Child(main, "CampaignButton"), campaign, main);
            Opens(Child(main, "QuickMatchButton"), quick, main);

            // Tutorial part one: the welcome board; part two: one overlay label a step, the first one shown.
            GameObject one = menu.TutorialPartOne;
            var welcome = one.AddComponent<TutorialWelcomeManager>();
            Label(one, "Welcome").text = "Welcome! Learn the controls in a practice match.";
            welcome.NextButton = Child(one, "NextButton");
            Click(welcome.NextButton, welcome, "OnNext");
            // The skip button is found with transform.Find, which returns null when there is no
            // child of that name, so TutorialPartOne must already hold a SkipButton.
            welcome.SkipButton = one.transform.Find("SkipButton").gameObject;
            welcome.LoadingLbl = Label(one, "Loading");
            welcome.LoadingLbl.text = "Loading";
            // Dots is made under the Loading label, so hiding that label on the next line hides
            // the dots with it.
            welcome.DotsLbl = Label(welcome.LoadingLbl.gameObject, "Dots");
            welcome.LoadingLbl.gameObject.SetActive(false);
            string[] stepTexts =
            {
                "Open the campaign to play your first match.", "Choose the first level.",
                "Pick boosters for the match, then continue.", "Pick special moves and power-ups, then continue.",
                "Get ready: the match is about to start."
            };
            // Step labels are named Step001 to Step005 from the loop index, and only the first
            // starts visible. The campaign (steps 1-2), loadout (steps 2-4) and VS (steps 4-5)
            // managers share these same objects, and some steps go to two screens.
            var steps = new GameObject[stepTexts.Length];
            for (int i = 0; i < steps.Length; i++)
            {
                UILabel step = Label(menu.TutorialPartTwo, "Step00" + (i + 1));
                step.text = stepTexts[i];
                steps[i] = step.gameObject;
                steps[i].SetActive(i == 0);
            }
            Label(menu.TutorialPartThree, "Text").text = "Well done! Play the campaign to unlock new leagues.";

            // Campaign: league tabs (a click shows its league's panel only) and the level tiles.
            var cm = campaign.AddComponent<CampaignManager>();
            cm.NextScreen = loadout;
            cm.Step001Lbl = steps[0];
            cm.Step002Lbl = steps[1];
            cm.TutorialLayer = menu.TutorialLayer;
            cm.TutorialPartTwo = menu.TutorialPartTwo;
            cm.BackButton = Child(campaign, "BackButton");
            Opens(cm.BackButton, main, campaign);
            Click(Child(campaign, "SkipTutorial"), cm, "SkipTutorialSecondPhase");
            var tabs = new GameObject[4];
            var leagues = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                // The tab index is cast to the section enum, so tab i, its button name and league
                // panel i all follow the enum value i. The AmateurButton to LegendaryButton
                // assignments later take tabs 0 to 3 in that order.
                var section = (CampaignSectionManager.Sections)i;
                tabs[i] = Child(campaign, section + "Button");
                tabs[i].AddComponent<UIWidget>();
                // All four tabs share toggle group 1, so NGUI keeps one of them on at a time.
                tabs[i].AddComponent<UIToggle>().group = 1;
                tabs[i].AddComponent<Assets.UI.Scripts.MoveOnOverOutLoop>().LockOnActive = true;
                leagues[i] = Panel(campaign, section.ToString());
                leagues[i].AddComponent<UIWidget>().width = 1000;
                var levels = leagues[i].AddComponent<CampaignSectionManager>();
                levels.Section = section;
                levels.LevelTemplate = Prefab("Prefabs/UI/CampaignLevel");
                // Each league panel lays out its level tiles from the CampaignLevel prefab at 200
                // by 100.
                levels.LevelDimensions = new Vector2(200f, 100f);
            }
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    // Every tab gets four activators, one per league, so sixteen in all. Only the
                    // one whose league matches the tab has state true, so clicking tab 2 turns
                    // league 2 on and leagues 0, 1 and 3 off.
                    var show = tabs[i].AddComponent<UIButtonActivate>();
                    show.target = leagues[j];
                    show.state = i == j;
                }
            }
            cm.AmateurButton = tabs[0];
            cm.ProButton = tabs[1];
            cm.SuperstarButton = tabs[2];
            cm.LegendaryButton = tabs[3];

            // Quick match: stadium, match length and difficulty pickers (the entry they fill is made with the managers).
            var qm = quick.AddComponent<QuickMatchManager>();
            // A picker runs from 0 to its max, so the stadium picker offers four values and the
            // time and difficulty pickers five each. Each change calls the named QuickMatchManager
            // method.
            qm.backgrounds = Picker(quick, "StadiumPicker", 3, qm, "UpdateMatchScene");
            qm.MatchTime = Picker(quick, "TimePicker", 4, qm, "UpdateMatchTime");
            qm.MatchDifficulty = Picker(quick, "DifficultyPicker", 4, qm, "UpdateMatchDifficulty");
            qm.BackgroundManager = backgrounds;
            qm.BackButton = Child(quick, "BackButton");
            Opens(qm.BackButton, main, quick);
            // Next leads to the same loadout screen that the campaign's NextScreen leads to, and
            // it closes quick match.
            Opens(Child(quick, "NextButton"), loadout, quick);

            // Loadout: boosters page, then special moves and power-ups page.
            var lo = loadout.AddComponent<PregameLoadOutManager>();
            // The loadout holds both earlier screens and the VS screen, as well as the buy-coins
            // pop-up and the HUD found under the root.
            lo.quickMatch = quick;
            lo.campaign = campaign;
            lo.vsScreen = vs;
            lo.CoinsView = BuyCoinsPopUp(root);
            lo.HUD = root.transform.Find("HUD").gameObject;
            lo.Backgrounds = backgrounds;
            // The booster slots start shown and the four move slots hidden, since the boosters
            // page comes first.
            lo.BoosterSlotA = Slot(loadout, "BoosterSlotA", true);
            lo.BoosterSlotB = Slot(loadout, "BoosterSlotB", true);
            lo.MovesSlotA = Slot(loadout, "MovesSlotA", false);
            lo.MovesSlotB = Slot(loadout, "MovesSlotB", false);
            lo.MovesSlotC = Slot(loadout, "MovesSlotC", false);
            lo.MovesSlotD = Slot(loadout, "MovesSlotD", false);
            lo.BoostersGrid = Child(loadout, "BoostersGrid").AddComponent<UIGrid>();
            lo.MovesGrid = Child(loadout, "MovesGrid").AddComponent<UIGrid>();
            lo.IconTemplate = Prefab("Prefabs/UI/LoadoutIcon");
            lo.IconLabel = Label(loadout, "ItemName");
            lo.IconDescription = Label(loadout, "ItemDescription");
            lo.Title = Label(loadout, "Title");
            lo.Title.gameObject.AddComponent<UILocalize>();
            lo.TitleDescription = Label(loadout, "TitleDescription");
            lo.TitleDescription.gameObject.AddComponent<UILocalize>();
            lo.Step002Lbl = steps[1];
            lo.Step003Lbl = steps[2];
            lo.Step004Lbl = steps[3];
            lo.TutorialLayer = menu.TutorialLayer;
            lo.TutorialPartTwo = menu.TutorialPartTwo;
            Click(Child(loadout, "SkipTutorial"), lo, "SkipTutorialSecondPhase");
            // Continue slides the boosters page 1000 units left in 0.3 seconds. Back uses the
            // mirror offset, 1000 units right, for the moves page.
            var next = Child(loadout, "ContinueButton").AddComponent<ContinueButton>();
            next.Manager = lo;
            next.BoostersOff = new Vector3(-1000f, 0f, 0f);
            next.duration = 0.3f;
            var back = Child(loadout, "BackButton").AddComponent<BackButton>();
            back.Manager = lo;
            back.MovesOff = new Vector3(1000f, 0f, 0f);
            back.duration = 0.3f;

            // VS: both crests, the level and the campaign's three objectives, then the match scene's load.
            var v = vs.AddComponent<VSManager>();
            v.countDownLbl = Label(vs, "CountDown");
            v.Backgrounds = menu.TutorialLayer;
            v.Step004Lbl = steps[3];
            v.Step005Lbl = steps[4];
            v.PlayerCrest = Sprite(vs, "PlayerCrest");
            v.AiCrest = Sprite(vs, "AiCrest");
            v.LevelLbl = Label(vs, "Level");
            // The three objective icons and labels are made under the Objectives box, so hiding
            // that box hides them all.
            v.FootyBox = Child(vs, "Objectives");
            v.FootyIconA = Sprite(v.FootyBox, "IconA");
            v.FootyLblA = Label(v.FootyBox, "ObjectiveA");
            v.FootyIconB = Sprite(v.FootyBox, "IconB");
            v.FootyLblB = Label(v.FootyBox, "ObjectiveB");
            v.FootyIconC = Sprite(v.FootyBox, "IconC");
            v.FootyLblC = Label(v.FootyBox, "ObjectiveC");

            // Stage select (debug): stadium slots on a centring list, its play button, and direct loads.
            GameObject stage = Child(root, "StageSelect");
            // The slots sit 300 units apart along x (0, 300, 600, 900) under the centring list,
            // and the play button is given that list.
            var list = Child(stage, "LevelList").AddComponent<UICenterOnChild>();
            for (int i = 0; i < Stadiums.Length; i++)
            {
                var slot = Child(list.gameObject, Stadiums[i]).AddComponent<UiSceneSelectionSlot>();
                slot.LevelName = Stadiums[i];
                slot.BundleName = Stadiums[i].ToLowerInvariant().Replace(' ', '_');
                slot.transform.localPosition = new Vector3(300f * i, 0f, 0f);
            }
            var play = Child(stage, "PlayButton").AddComponent<PlayButton>();
            play.LevelList = list;
            // The play button gets the Database component of the Prefabs/Database prefab, the same
            // one BuildPreloading reads its scene name from.
            play.Database = Prefab("Prefabs/Database").GetComponent<Database>();
            var swap = Child(stage, "JungleButton").AddComponent<SceneSwap>();
            swap.Scene = "Stadium Jungle";
            Click(swap.gameObject, swap, "OnPressSceneButton");
            var random = Child(stage, "RandomButton").AddComponent<SceneSwap>();
            random.RandomLevel = true;
            Click(random.gameObject, random, "OnPressSceneButton");
        }

        // "Preloading": loads the scene the stage select named (asset bundles are not loaded here).
        static void BuildPreloading()
        {
            // The scene loaded is whatever PreloaderSceneName the Database prefab holds.
            Application.LoadLevel(Prefab("Prefabs/Database").GetComponent<Database>().PreloaderSceneName);
        }

        // A button that opens one screen and closes another.
        static void Opens(GameObject button, GameObject open, GameObject close)
        {
            // On a click, NGUI's UIButtonActivate sets its target active to its state. The first
            // one keeps the default state of true and opens a screen; the second has state false
            // and closes the other screen.
            button.AddComponent<UIButtonActivate>().target = open;
            var off = button.AddComponent<UIButtonActivate>();
            off.target = close;
            off.state = false;
        }

        // A number picker from 0 to max, three slots shown, that calls method on a change.
        static IPNumberPicker Picker(GameObject parent, string name, int max, MonoBehaviour target, string method)
        {
            var picker = Child(parent, name).AddComponent<IPNumberPicker>();
            picker.max = max;
            picker.cycler = Child(picker.gameObject, "Cycler").AddComponent<IPCycler>();
            // The cycler is rebuilt with three transforms, which are the three slots shown.
            picker.cycler.RebuildTransforms(3);
            picker.cycler.EditorInit();
            // The handler is bound by method name on target, so the name must match a method of
            // that component for a change to reach it.
            picker.onPickerValueChange.Add(new EventDelegate(target, method));
            return picker;
        }

        // A loadout slot: its sprite shows the chosen item, "alpha" when empty.
        static UISprite Slot(GameObject parent, string name, bool shown)
        {
            UISprite slot = Sprite(parent, name);
            // "alpha" is set before SelectedItem is added, so SelectedItem records "alpha" as its
            // empty sprite. Setting its Selected to null later shows "alpha" again.
            slot.spriteName = "alpha";
            slot.gameObject.AddComponent<SelectedItem>();
            // The slot is hidden only after SelectedItem is added, so the move slots still get
            // their empty sprite recorded.
            slot.gameObject.SetActive(shown);
            return slot;
        }
    }
}
