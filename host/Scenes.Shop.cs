// "UI_Scene", the menu screens reached from the main menu: the shop with its sections and the
// buy-coins popup, the team screen with the crest and name popup, the settings popup, the special
// offer, the store's progress overlay and the prototype menu; and the buttons between them.
using System;
using System.Collections.Generic;
using Assets.UI.Scripts;
using BallGame.Engine.Game;
using BallGame.Engine.Game.Enum;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void BuildMenuScreens(GameObject root, MainManager menu)
        {
            GameObject main = menu.gameObject;
            // Every screen below is built under root; the main menu's buttons open them.
            root.AddComponent<ScreenSize>();
            var background = menu.BackgroundManager.Default.AddComponent<UISprite>();
            background.spriteName = "bg_default";
            background.gameObject.AddComponent<ScreenReference>();
            GameObject shop = Shop(root, main);
            // Shop, Team and Prototype hide the main menu when they open and bring it back with
            // their back buttons; Settings opens on top of it without hiding it.
            Open(Child(main, "ShopButton"), shop, main);
            GameObject team = Team(root, main);
            Open(Child(main, "TeamButton"), team, main);
            Open(Child(main, "SettingsButton"), Settings(root));
            Open(Child(main, "PrototypeButton"), Prototype(root, main), main);

            var offer = menu.SpecialOffer.AddComponent<SpecialOffer>();
            Click(Child(menu.SpecialOffer, "TakeOffer"), offer, "TakeOffer");
            Click(Child(menu.SpecialOffer, "NoThanks"), offer, "NoThanks");
            // The double-buy button only opens the offer; the offer's own two buttons call
            // TakeOffer and NoThanks.
            Open(menu.DoubleBuyButton, menu.SpecialOffer);

            var view = Child(root, "IAPView").AddComponent<IAPViewManager>();
            view.RootObject = Panel(view.gameObject, "Overlay");
            // The four store messages start hidden under an overlay that also starts hidden, so
            // IAPViewManager shows them as needed.
            view.Connecting = Notice(view.RootObject, "Connecting", "Connecting to the store");
            view.Error = Notice(view.RootObject, "Error", "The store cannot be reached");
            view.Processing = Notice(view.RootObject, "Processing", "Processing the purchase");
            view.ProcessingFailed = Notice(view.RootObject, "ProcessingFailed", "The purchase did not go through");
            // A collider on the UI layer lets NGUI's raycast hit the overlay itself, so touches
            // land on it and not on the screen behind.
            view.TouchPoint = view.RootObject.AddComponent<BoxCollider>();
            view.RootObject.layer = LayerMask.NameToLayer("UI");
            Click(Child(view.RootObject, "CloseButton"), view, "Close");
        }

        // The shop: a tab a section, the default one opened on start, and the buy-coins popup.
        static GameObject Shop(GameObject root, GameObject main)
        {
            GameObject shop = Panel(root, "Shop");
            var manager = shop.AddComponent<ShopManager>();
            shop.AddComponent<NavPage>().Page = AnalyticsManager.PAGE_SHOP;
            GameObject tabs = Child(shop, "Tabs");
            GameObject sections = Child(shop, "Sections");
            // The tabs and section panels are made in this order; each tab and its section share
            // the enum name, e.g. "Coins".
            foreach (ItemManager.Section kind in new[] { ItemManager.Section.Boosters, ItemManager.Section.PowerUps, ItemManager.Section.Coins, ItemManager.Section.TeamKits, ItemManager.Section.SpecialMoves })
            {
                GameObject tab = Child(tabs, kind.ToString());
                tab.AddComponent<UIWidget>();
                // NGUI toggles sharing a non-zero group are exclusive, so only one tab is on at a
                // time.
                tab.AddComponent<UIToggle>().group = 1;
                // The tab slides 20 units along x in 0.1 s on hover; LockOnActive is set.
                var slide = tab.AddComponent<MoveOnOverOutLoop>();
                slide.Position = new Vector3(20, 0, 0);
                slide.Duration = 0.1f;
                slide.LockOnActive = true;
                UILabel name = Label(tab, "Label");
                name.text = kind.ToString();
                // The label passes its hover and click to the tab, so touching the text acts on
                // the tab too.
                var forward = name.gameObject.AddComponent<UiForwardCustomEvents>();
                forward.target = tab;
                forward.onHover = forward.onClick = true;

                GameObject panel = Panel(sections, kind.ToString());
                var section = panel.AddComponent<ShopSectionManager>();
                section.Section = kind;
                section.Icon = Sprite(panel, "Icon");
                section.NameLabel = Label(panel, "Name");
                section.DescriptionLabel = Label(panel, "Description");
                section.PriceLabel = Label(panel, "Price");
                section.CountLabel = Label(panel, "Count");
                // The Owned and Equipped marks are hidden notices with fixed text.
                section.OwnedMark = Notice(panel, "Owned", "Owned");
                section.EquippedMark = Notice(panel, "Equipped", "Worn");
                Click(Child(panel, "Next"), section, "NextItem");
                Click(Child(panel, "Previous"), section, "PreviousItem");
                // A tab only opens its own section; this code closes no other section.
                Open(tab, panel);
                if (kind == ItemManager.Section.Coins)
                {
                    // The Coins tab also calls ClickCoins on the shop, besides opening its
                    // section.
                    Click(tab, manager, "ClickCoins");
                }
            }
            // The first child of Tabs is taken as the default; with the tabs added in the loop's
            // order, that is the Boosters tab.
            manager.DefaultSection = tabs.transform.GetChild(0).gameObject;

            GameObject buy = Child(shop, "Buy");
            Click(buy, manager, "TryToBuy");
            // The nudge moves the Buy button for 0.1 s when it is pressed.
            var nudge = buy.AddComponent<MoveOnClickOrPress>();
            nudge.target = buy;
            nudge.duration = 0.1f;
            // The popup is shared: one BuyCoins under root, whoever asks for it.
            manager.BuyCoinsView = BuyCoinsPopUp(root);
            manager.BackButton = Back(shop, main);
            return shop;
        }

        // The coin packs to buy with real money, opened where coins are short (one popup for the scene).
        static GameObject BuyCoinsPopUp(GameObject root)
        {
            // transform.Find looks at root's direct children by name, so a second call returns the
            // popup the first call made instead of a duplicate.
            Transform made = root.transform.Find("BuyCoins");
            if (made != null)
            {
                return made.gameObject;
            }
            GameObject popup = Panel(root, "BuyCoins");
            var manager = popup.AddComponent<BuyCoinsPopUpManager>();
            manager.Layout = Child(popup, "Layout").AddComponent<UIGrid>();
            // Each coin pack button is copied from this prefab into the Layout grid.
            manager.CoinsTemplate = Prefab("Prefabs/UI/CoinsButton");
            manager.CloseButton = Child(popup, "CloseButton");
            // The close button both calls Close on the manager and hides the popup.
            Click(manager.CloseButton, manager, "Close");
            Open(manager.CloseButton, null, popup);
            return popup;
        }

        // The team screen: crest, name, level, XP, the worn kit and the four stats with its bonus.
        static GameObject Team(GameObject root, GameObject main)
        {
            GameObject panel = Panel(root, "Team");
            panel.AddComponent<NavPage>().Page = "Team";
            var team = panel.AddComponent<TeamManager>();
            team.TeamIcon = Sprite(panel, "TeamIcon");
            team.teamName = Label(panel, "TeamName");
            team.level = Label(panel, "Level");
            team.xp = Label(panel, "XP");
            team.ProgressBar = Child(panel, "ProgressBar").AddComponent<UISlider>();
            GameObject stats = Child(panel, "Stats");
            // Five grids, Overall included, each built the same way by Stat.
            team.Overall = Stat(stats, "Overall");
            team.Attack = Stat(stats, "Attack");
            team.Defence = Stat(stats, "Defence");
            team.Movement = Stat(stats, "Movement");
            team.Passing = Stat(stats, "Passing");
            team.KitSprite = Sprite(panel, "Kit");
            team.KitStats = Label(panel, "KitStats");
            team.NoKitLabel = Label(panel, "NoKit");
            // The "No kit" label has fixed text; TeamManager decides when it shows.
            team.NoKitLabel.text = "No kit";
            // The crest and name popup opens over the team screen without hiding it.
            Open(Child(panel, "SettingsButton"), TeamSettings(root));
            team.BackButton = Back(panel, main);
            return panel;
        }

        static StatGrid Stat(GameObject parent, string name)
        {
            // Each stat is a five-tick grid copied from the StatTick prefab, with a "Bar" sprite
            // under it.
            var grid = Child(parent, name).AddComponent<StatGrid>();
            Sprite(grid.gameObject, "Bar");
            grid.TickTemplate = Prefab("Prefabs/UI/StatTick");
            grid.TickCount = 5;
            grid.DefaultColor = Color.grey;
            // One colour for each tick by position: tick 1 red, ticks 2 and 3 yellow, ticks 4 and
            // 5 green; the list length matches TickCount.
            grid.Colors = new List<Color> { Color.red, Color.yellow, Color.yellow, Color.green, Color.green };
            return grid;
        }

        // The crest and team-name popup: a crest picker (sprites and their numbers) and a name input.
        static GameObject TeamSettings(GameObject root)
        {
            GameObject popup = Panel(root, "TeamSettings");
            var settings = popup.AddComponent<TeamSettingsManager>();
            settings.CurrentIcon = Sprite(popup, "CurrentIcon");
            settings.TeamInput = Child(popup, "TeamInput").AddComponent<UIInput>();
            // The input writes into its own "Label" child.
            settings.TeamInput.label = Label(settings.TeamInput.gameObject, "Label");
            GameObject crests = Child(popup, "Crests");
            // The sprite picker and the number picker sit on the same Crests object.
            settings.Icon = crests.AddComponent<IPSpritePicker>();
            settings.IndexPicker = crests.AddComponent<IPNumberPicker>();
            // Each change of the picked number calls UpdateSelectedItem on the manager.
            settings.IndexPicker.onPickerValueChange.Add(new EventDelegate(settings, "UpdateSelectedItem"));
            Child(crests, "Cycler").AddComponent<IPCycler>();
            // OK only calls UpdateTeamName; closing is left to the close button.
            Click(Child(popup, "OKButton"), settings, "UpdateTeamName");
            settings.CloseButton = Child(popup, "CloseButton");
            Open(settings.CloseButton, null, popup);
            return popup;
        }

        // The settings popup: music and effects on or off, and the sign-in for achievements.
        static GameObject Settings(GameObject root)
        {
            GameObject popup = Panel(root, "Settings");
            var settings = popup.AddComponent<SettingsManager>();
            // Each button names a manager type, not an object; ManagerButton finds it when
            // touched.
            Call(Child(popup, "MusicButton"), typeof(MusicController), "MuteMusic");
            Call(Child(popup, "FxButton"), typeof(AudioManager), "MuteFx");
            // The volume controls get a UISlider next to the ManagerButton that Call returns;
            // dragging them sends the new value.
            Call(Child(popup, "MusicVolume"), typeof(MusicController), "ChangeVolume").gameObject.AddComponent<UISlider>();
            Call(Child(popup, "FxVolume"), typeof(AudioManager), "ChangeVolume").gameObject.AddComponent<UISlider>();
            Call(Child(popup, "SignInButton"), typeof(DeviceSocialBase), "Connect");
            Call(Child(popup, "AchievementsButton"), typeof(DeviceSocialBase), "ShowAchivments");
            settings.CloseButton = Child(popup, "CloseButton");
            Open(settings.CloseButton, null, popup);
            return popup;
        }

        // The prototype menu: skill tree, item slots and the quick-play stadium, held in memory.
        static GameObject Prototype(GameObject root, GameObject main)
        {
            GameObject panel = Panel(root, "Prototype");
            var menu = panel.AddComponent<MenuManager>();
            menu.PlayerLevelLabel = Label(panel, "Level");
            menu.PlayerSkillPointsLabel = Label(panel, "SkillPoints");
            menu.PlayerCurrencyLabel = Label(panel, "Currency");
            panel.AddComponent<UIInput>().label = Label(panel, "TeamInput");
            panel.AddComponent<TeamInfo>().TeamLabel = Label(panel, "Team");
            panel.AddComponent<TimeInfo>().TimeLabel = Label(panel, "Time");
            // QuickPlay calls StartMatch on a QuickPlayStart added to the Prototype panel.
            Click(Child(panel, "QuickPlay"), panel.AddComponent<QuickPlayStart>(), "StartMatch");

            GameObject window = Panel(panel, "SkillUpgrade");
            var upgrade = Child(window, "UpgradeButton").AddComponent<UpgradeSkillButton>();
            Click(upgrade.gameObject, upgrade, "Upgrade");
            // The upgrade button both calls Upgrade and hides the upgrade window.
            Open(upgrade.gameObject, null, window);
            var tree = Child(panel, "Defense").AddComponent<SkillList>();
            // This relies on the UIButton already being on the upgrade object; the tree's
            // UpdateAllSkills is added to the same click as Upgrade.
            upgrade.GetComponent<UIButton>().onClick.Add(new EventDelegate(tree, "UpdateAllSkills"));
            tree.ProgressBG = Child(panel, "DefenseProgress").AddComponent<UISlider>();
            // The progress bar starts empty.
            tree.ProgressBG.value = 0;
            // Tackle is the first-tier starting skill; Block is second tier and names Tackle as
            // its previous skill.
            SkillsInfo first = Skill(tree.gameObject, "Tackle", window, upgrade, null);
            Skill(tree.gameObject, "Block", window, upgrade, first);

            foreach (ItemType type in new[] { ItemType.PowerUp, ItemType.SpecialMove })
            {
                // Enum names give the object names: "PowerUpSlots", "SpecialMoveSlots",
                // "PowerUpItem".
                var list = Child(panel, type + "Slots").AddComponent<ItemsList>();
                list.ListType = type;
                // Each list gets two slot icons, "Slot0" and "Slot1".
                for (int i = 0; i < 2; i++)
                {
                    list.SlotIcons.Add(Sprite(list.gameObject, "Slot" + i));
                }
                var item = Child(panel, type + "Item").AddComponent<UiItem>();
                item.ItemType = type;
                item.ItemHolder = list;
                item.Icon = Sprite(item.gameObject, "Icon");
                // The item starts with a fixed icon: icon_speed for power-ups, icon_bull_rush for
                // special moves.
                item.Icon.spriteName = type == ItemType.PowerUp ? "icon_speed" : "icon_bull_rush";
                Click(item.gameObject, item, "PressSkill");
                // This expects Click to have left a UIButton on the item.
                item.Button = item.GetComponent<UIButton>();
            }
            // The back button is not kept: MenuManager holds no reference to it.
            Back(panel, main);
            return panel;
        }

        /// <summary>
        /// With no previous skill: tier 1, no points needed, a starting skill. With one, e.g. Block
        /// after Tackle: tier 2, 3 spent points needed and a link back to it.
        /// </summary>
        static SkillsInfo Skill(GameObject tree, string name, GameObject window, UpgradeSkillButton upgrade, SkillsInfo previous)
        {
            var skill = Child(tree, name).AddComponent<SkillsInfo>();
            skill.SkillName = name;
            // A description of the form "Tackle better".
            skill.SkillDescription = name + " better";
            skill.MaxSkillPoints = 3;
            skill.SkillTier = previous == null ? 1 : 2;
            skill.RequiredSpentSkillPoints = previous == null ? 0 : 3;
            skill.StartingSkill = previous == null;
            skill.PreviousSkill1 = previous;
            skill.SkillImage = Sprite(skill.gameObject, "Image");
            skill.CurrentSkillLevelLabel = Label(skill.gameObject, "Current");
            skill.MaxSkillPointsLabel = Label(skill.gameObject, "Max");
            skill.SkillUpgradeWindow = window;
            // Every skill shares one window, but its labels there carry the skill's name as a
            // prefix ("TackleName", "BlockName"), so each skill fills its own set.
            skill.SkillUpgradeWindowSkillImage = Sprite(window, name + "Image");
            skill.SkillUpgradeWindowSkillName = Label(window, name + "Name");
            skill.SkillUpgradeWindowSkillCurrentLevel = Label(window, name + "Current");
            skill.SkillUpgradeWindowSkillMaxLevel = Label(window, name + "Max");
            skill.SkillUpgradeWindowSkillDescription = Label(window, name + "Description");
            skill.SkillUpgradeWindowSkillPointRequirementLabel = Label(window, name + "Requirement");
            skill.SkillUpgradeWindowButtonLabel = Label(window, name + "Button");
            skill.UpgradeButton = upgrade;
            // Touching the skill calls SkillUpgradePopup on it.
            Click(skill.gameObject, skill, "SkillUpgradePopup");
            return skill;
        }

        // A button that opens show (if any) and closes hide (if any), as NGUI's UIButtonActivate does.
        static void Open(GameObject button, GameObject show, GameObject hide = null)
        {
            // One UIButtonActivate per target; the one with state false turns its target off.
            // Open(back, main, screen) adds both and swaps the screen for the main menu on click.
            if (show != null)
            {
                button.AddComponent<UIButtonActivate>().target = show;
            }
            if (hide != null)
            {
                var off = button.AddComponent<UIButtonActivate>();
                off.target = hide;
                off.state = false;
            }
        }

        // A screen's back button: closes the screen and opens the main menu again.
        static GameObject Back(GameObject screen, GameObject main)
        {
            // The press animation moves the back button for 0.1 s.
            GameObject back = Child(screen, "BackButton");
            Open(back, main, screen);
            var move = back.AddComponent<OnPressMoveGUI>();
            move.target = back;
            move.animDuration = 0.1f;
            return back;
        }

        // A message that starts hidden.
        static GameObject Notice(GameObject parent, string name, string text)
        {
            GameObject notice = Panel(parent, name);
            // The text sits on a label on the notice object itself.
            notice.AddComponent<UILabel>().text = text;
            return notice;
        }

        // A scene button or slider calling a manager kept across scenes (made by PrefabLoader after
        // the scene is built, so the scene cannot point at it): it finds the manager when touched.
        static ManagerButton Call(GameObject button, Type manager, string method)
        {
            // The component is returned so callers can add more to the same object, such as a
            // slider.
            var call = button.AddComponent<ManagerButton>();
            call.Manager = manager;
            call.Method = method;
            return call;
        }

        /// <summary>
        /// NGUI sends OnClick and OnDrag as messages to the touched object; this component turns
        /// them into a call on a manager found by type.
        /// </summary>
        class ManagerButton : MonoBehaviour
        {
            public Type Manager;
            public string Method;

            void OnClick()
            {
                // A click passes no value, so the manager's method gets null.
                Send(null);
            }

            // A drag along a slider moves its value by a hundredth a pixel and hands the value on.
            void OnDrag(Vector2 delta)
            {
                var slider = GetComponent<UISlider>();
                // The value moves by a hundredth per pixel of vertical drag: 30 px up adds 0.3.
                slider.value += delta.y / 100f;
                Send(slider.value);
            }

            void Send(object value)
            {
                // The lookup runs at every touch; if no manager of that type is loaded, the touch
                // does nothing.
                var target = UnityEngine.Object.FindObjectOfType(Manager) as Component;
                if (target != null)
                {
                    // SendMessage reaches the named method on any component of the manager's
                    // object, passing the click's null or the slider's value.
                    target.SendMessage(Method, value);
                }
            }
        }
    }
}
