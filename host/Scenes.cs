// The scene builders: each scene the game loads by name, made in code with only the objects, components
// and inspector fields the game's code looks up or reads (no layout, no art).
using System.Collections.Generic;
using Assets.Engine.Util;
using Assets.UI.Scripts;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        public static void Register()
        {
            EngineLoop.RegisterScene("UI_Scene", BuildMenus);
            EngineLoop.RegisterScene("Preloading", BuildPreloading);
            RegisterStadiums();
            RegisterTutorial();
            // Project settings: the UI layer's colliders (the buttons') take no part in the physics.
            for (int layer = 0; layer < 32; layer++)
            {
                Physics.IgnoreLayerCollision(LayerMask.NameToLayer("UI"), layer);
            }
        }

        // "UI_Scene": the loaders of the persistent objects, the top bar and the main menu.
        static void BuildMenus()
        {
            var loaders = new GameObject("Loaders");
            loaders.AddComponent<DatabaseAutoLoader>().Prefab = Prefab("Prefabs/Database");
            var prefabLoader = loaders.AddComponent<PrefabLoader>();
            // ItemManager before UserManager (their update order): a pending level-up's popup reads the items at once.
            prefabLoader.Prefabs = Prefabs("ItemManager", "UserManager", "AdManager", "AnalyticsManager", "AudioManager", "MusicController");
            prefabLoader.AndroidPrefabs = Prefabs("GoogleIAPManager", "GooglePlayPlusManager");
            // The quick match's campaign entry: its screen fills it and the match reads it, so it lives on as they do.
            prefabLoader.Prefabs.Add(Prefab("Data/Campaigns/QuickMatch"));

            var root = new GameObject("UI Root");
            root.AddComponent<UIRoot>();
            Child(root, "Camera").AddComponent<Camera>().gameObject.AddComponent<UICamera>();

            var hud = Child(root, "HUD").AddComponent<HUDManager>();
            hud.teamName = Label(hud.gameObject, "TeamName");
            hud.money = Label(hud.gameObject, "Coins");
            hud.level = Label(hud.gameObject, "Level");
            hud.xp = Label(hud.gameObject, "XP");
            hud.ProgressBar = Child(hud.gameObject, "ProgressBar").AddComponent<UISlider>();
            hud.TeamIcon = Sprite(hud.gameObject, "TeamIcon");
            hud.FreeCoinsButton = Child(hud.gameObject, "FreeCoinsButton");
            Click(hud.FreeCoinsButton, hud, "ShowOfferWall");

            var shared = Child(root, "Shared").AddComponent<SharedManager>();
            shared.RefB = Child(shared.gameObject, "RefB").AddComponent<UIWidget>();
            shared.RefC = Child(shared.gameObject, "RefC").AddComponent<UIWidget>();
            shared.RefD = Child(shared.gameObject, "RefD").AddComponent<UIWidget>();
            shared.Honeycomb = Child(shared.gameObject, "Honeycomb").AddComponent<UIWidget>();

            var backgrounds = Child(root, "Backgrounds").AddComponent<BackgroundManager>();
            backgrounds.Default = Child(backgrounds.gameObject, "Default");
            backgrounds.Jungle = Child(backgrounds.gameObject, "Jungle");
            backgrounds.Stadium = Child(backgrounds.gameObject, "Stadium");
            backgrounds.Temple = Child(backgrounds.gameObject, "Temple");
            backgrounds.Carrier = Child(backgrounds.gameObject, "Carrier");

            var menu = Child(root, "main_menu").AddComponent<MainManager>();
            GameObject m = menu.gameObject;
            menu.BackgroundManager = backgrounds;
            menu.nextLevel = Label(m, "NextLevel");
            menu.CoinsLabel = Label(m, "RewardA");
            menu.RewardBDetail = Label(m, "RewardBDetail");
            menu.RewardBImg = Sprite(m, "RewardBImg");
            menu.RewardCDetail = Label(m, "RewardCDetail");
            menu.RewardCImg = Sprite(m, "RewardCImg");
            menu.TutorialPartOne = Panel(root, "TutorialPartOne");
            Click(Child(menu.TutorialPartOne, "SkipButton"), menu, "SkipStart");
            menu.TutorialPartTwo = Panel(root, "TutorialPartTwo");
            Click(Child(menu.TutorialPartTwo, "SkipButton"), menu, "SkipTutorialSecondPhase");
            menu.TutorialPartThree = Panel(root, "TutorialPartThree");
            Click(Child(menu.TutorialPartThree, "OKButton"), menu, "ClosePartThree");
            menu.TutorialLayer = Panel(root, "TutorialLayer");
            menu.SpecialOffer = Panel(root, "SpecialOffer");
            menu.DoubleBuyButton = Panel(m, "DoubleBuyButton");
            menu.TouchGuard = Child(root, "TouchGuard");
            BuildPreGame(root, menu, backgrounds);
            BuildMenuScreens(root, menu);
            BuildMenuPieces();
        }

        static GameObject Prefab(string path)
        {
            return Resources.Load(path) as GameObject;
        }

        static List<GameObject> Prefabs(params string[] names)
        {
            var list = new List<GameObject>();
            foreach (string name in names)
            {
                list.Add(Prefab("Prefabs/Managers/" + name));
            }
            return list;
        }

        static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform.parent = parent.transform;
            return child;
        }

        // A screen or popup that starts closed.
        static GameObject Panel(GameObject parent, string name)
        {
            GameObject panel = Child(parent, name);
            panel.SetActive(false);
            return panel;
        }

        static UILabel Label(GameObject parent, string name)
        {
            return Child(parent, name).AddComponent<UILabel>();
        }

        static UISprite Sprite(GameObject parent, string name)
        {
            return Child(parent, name).AddComponent<UISprite>();
        }

        // A button whose On Click list calls method on target, as wired in the scene.
        static void Click(GameObject button, MonoBehaviour target, string method)
        {
            button.AddComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
        }
    }
}
