/*
 * Drives the game's menu screens end to end through the host's text commands, then checks scene
 * objects, saved user data and the recorded analytics event names. Each test starts the engine on
 * its own temporary data folder through StartGame, so what one start saves is read back by a later
 * StartGame in the same test. Commands go through Do, which fails the test when any command
 * reports its target as not on screen. One asserts that exactly one object of a type exists, and
 * User, Events and Id all read through it. Dispose clears the static store prices and deletes the
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.UI.Scripts;
using BallGame.Engine.Database;
using Engine.Database.Items;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    // J05-J14, J54 (rate prompt), J57, J60-J62: the menu screens, the shop and its services, from the start.
    public class MenuTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder name under
        /// the temp path and saves never cross between tests; Dispose deletes the folder only if it
        /// exists, since a test may never write to it.
        /// </summary>
        readonly string _dataPath = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The order matters: Reset clears the previous start, and the data path is set before the
        /// first scene loads so that whatever the start reads or saves uses this test's folder;
        /// Run(2f) then lets two seconds of game time pass before the test's commands.
        /// </summary>
        void StartGame()
        {
            EngineLoop.Reset();
            Debug.Quiet = true;
            Application.persistentDataPath = _dataPath;
            Scenes.Register();
            EngineLoop.LoadScene(Program.FirstScene);
            EngineLoop.Run(2f);
        }

        // A start past the tutorial's menu parts, as a player who skips them.
        void StartSkipped()
        {
            StartGame();
            // Both skip presses share one Do, so the part-two skip button must be on screen once
            // the part-one skip has been pressed, or Do's check fails.
            Do("press UI Root/TutorialPartOne/SkipButton", "press UI Root/TutorialPartTwo/SkipButton");
        }

        public void Dispose()
        {
            // PaidPrices is static and set by PayingStore, so it is put back to null here;
            // otherwise a later test in the same process would start with a store that takes
            // payment.
            AndroidInAppPurchaseManager.PaidPrices = null;
            EngineLoop.Reset();
            if (Directory.Exists(_dataPath))
            {
                Directory.Delete(_dataPath, true);
            }
        }

        /// <summary>
        /// All lines write into one writer that is checked only after the last line, so a missing
        /// target anywhere fails the test, but every line still runs first.
        /// </summary>
        static void Do(params string[] lines)
        {
            var output = new StringWriter();
            foreach (string line in lines)
            {
                Program.Execute(line, output);
            }
            Assert.DoesNotContain("not on screen", output.ToString());
        }

        /// <summary>
        /// Assert.Single fails on zero or on several instances, so a second copy of a manager left
        /// alive after a restart also fails the test.
        /// </summary>
        static T One<T>() where T : UnityEngine.Object
        {
            return Assert.Single(UnityEngine.Object.FindObjectsOfType<T>());
        }

        static bool Shown(string path)
        {
            return GameObject.Find(path) != null;
        }

        /// <summary>
        /// Read afresh from the single Database on each use, so after a StartGame it shows the
        /// reloaded user rather than the one before the restart.
        /// </summary>
        static GameCenter.Client.Commands.GetUserResponse User
        {
            get { return One<Database>().User; }
        }

        static List<string> Events
        {
            get { return One<AnalyticsManager>().Events; }
        }

        static string Id(ItemManager.Section section, int index)
        {
            // Looks an item up by its position in a shop section's category; for example
            // Id(TeamKits, 0) is the first kit, which is compared with the saved inventory and
            // equipped item after a restart.
            return One<ItemManager>().GetItemCatagory(section).Items[index].Id;
        }

        static void BuyRedKit()
        {
            // Leaves the shop open on the team kits, so callers press the shop's back button next;
            // in these tests the kit bought costs 500 coins.
            Do("press UI Root/main_menu/ShopButton", "press UI Root/Shop/Tabs/TeamKits", "press UI Root/Shop/Buy");
        }

        [Fact]
        public void ScreensSlideOpenAndBackGoesToTheMainMenu()
        {
            StartSkipped();
            Assert.Contains("TutorialAction(SkipAtStart)", Events);
            Do("press UI Root/main_menu/ShopButton");
            Assert.True(Shown("UI Root/Shop") && !Shown("UI Root/main_menu"));
            Assert.Contains("NavigatePage(Shop, null)", Events);
            var shared = One<SharedManager>();
            // Opening the shop moves the shared honeycomb's right anchor left by the full
            // reference width, and the Boosters tab sits 20 units in while it is the active tab.
            Assert.Equal(-shared.RefC.width, shared.Honeycomb.rightAnchor.absolute);
            var boosters = GameObject.Find("UI Root/Shop/Tabs/Boosters").GetComponent<UIWidget>();
            Assert.Equal(20, boosters.leftAnchor.absolute);

            // Switching to the Coins tab puts Boosters' left anchor back to 0, shows only the
            // Coins section and records the page with its section.
            Do("press UI Root/Shop/Tabs/Coins/Label");
            Assert.Equal(0, boosters.leftAnchor.absolute);
            Assert.True(Shown("UI Root/Shop/Sections/Coins") && !Shown("UI Root/Shop/Sections/Boosters"));
            Assert.Contains("NavigatePage(Shop, Coins)", Events);

            // The one-second wait lets the closing slide finish before the main menu and the
            // honeycomb's anchor, back to 0, are checked.
            Do("key Escape", "wait 1");
            Assert.True(Shown("UI Root/main_menu") && !Shown("UI Root/Shop"));
            Assert.Equal(0, shared.Honeycomb.rightAnchor.absolute);
            Do("press UI Root/main_menu/TeamButton", "press UI Root/Team/BackButton");
            Assert.True(Shown("UI Root/main_menu/ShopButton") && Shown("UI Root/Backgrounds/Default"));
            var background = GameObject.Find("UI Root/Backgrounds/Default").GetComponent<UISprite>();
            Assert.Equal(new[] { 1280, 720 }, new[] { background.width, background.height });
        }

        [Fact]
        public void ShopBuysABoosterAndAKitWhichAreSavedAndWorn()
        {
            StartSkipped();
            Do("press UI Root/main_menu/ShopButton");
            // The shop opens on Boosters, whose first item is the 2x coins booster.
            Assert.Equal(ItemManager.Section.Boosters, One<ShopManager>().ActiveShopSection.Section);
            Assert.Equal("2x Coins", GameObject.Find("UI Root/Shop/Sections/Boosters/Name").GetComponent<UILabel>().text);
            // The booster costs 100 of the starting 1000 coins, so 900 remain and the count label
            // shows one owned.
            Do("press UI Root/Shop/Buy");
            Assert.Equal(900u, User.Tokens);
            Assert.Equal("x1", GameObject.Find("UI Root/Shop/Sections/Boosters/Count").GetComponent<UILabel>().text);
            Assert.Contains("BuyItem(BOOSTER_COINS_2X)", Events);

            // The kit costs 500, so 900 becomes 400, and buying it also equips it.
            Do("press UI Root/Shop/Tabs/TeamKits", "press UI Root/Shop/Buy");
            Assert.Equal(400u, User.Tokens);
            Assert.True(Shown("UI Root/Shop/Sections/TeamKits/Equipped"));
            // (attack 1 + kit 1 + movement (1 + kit 1) / 2), all multipliers 1
            Assert.Equal(3f, User.UserStatsProto.AttackCalculated);

            // Restarting on the same folder reloads the user, so the coins, the booster count and
            // the equipped kit must all have been saved.
            StartGame();
            Assert.Equal(400u, User.Tokens);
            Assert.Equal(1, User.InventoryItems[Id(ItemManager.Section.Boosters, 0)]);
            Assert.Equal(Id(ItemManager.Section.TeamKits, 0), One<ItemManager>().GetEquipedItem().Id);
        }

        [Fact]
        public void TooFewCoinsOpensTheCoinPacksWhoseStoreRefuses()
        {
            StartSkipped();
            // Previous moves the kit carousel to the kit at index 2, which 1000 coins cannot buy,
            // so Buy opens the coin packs instead.
            Do("press UI Root/main_menu/ShopButton", "press UI Root/Shop/Tabs/TeamKits", "press UI Root/Shop/Sections/TeamKits/Previous", "press UI Root/Shop/Buy");
            var popup = One<ShopManager>().BuyCoinsView.GetComponent<BuyCoinsPopUpManager>();
            // The popup holds three coin pack buttons, the first worth 5,000 coins.
            Assert.Equal(3, popup.Layout.transform.childCount);
            Assert.Equal("5,000 coins", popup.Layout.transform.GetChild(0).GetComponent<CoinsButton>().amount.text);
            // With no paying store, billing refuses to connect, so the popup is closed again, no
            // popup counts as active, and the error message and overlay show instead while coins
            // stay at 1000.
            Assert.False(popup.gameObject.activeSelf || One<Database>().ActivePopup);
            Assert.Contains("Connection Error: Could not connect to Google Billing, please try again later", AndroidMessage.Shown);
            Assert.True(Shown("UI Root/IAPView/Overlay/Error"));
            Assert.Equal(1000u, User.Tokens);
            Assert.False(One<ItemManager>().OwnedItem(Id(ItemManager.Section.TeamKits, 2)));

            // A coin pack bought while the store is not connected: the overlay opens on its failure
            Do("press UI Root/IAPView/Overlay/CloseButton", "press UI Root/Shop/Tabs/Coins", "press UI Root/Shop/Buy");
            Assert.Contains("BuyCoinsEnd(CoinsSmall, False)", Events);
            Assert.True(Shown("UI Root/IAPView/Overlay/ProcessingFailed"));
            // A failed pack purchase credits nothing: the coins are still 1000.
            Assert.Equal(1000u, User.Tokens);
            Do("press UI Root/IAPView/Overlay/CloseButton");
            Assert.False(Shown("UI Root/IAPView/Overlay"));
        }

        // A store that takes payment for the coin packs and the special offer.
        static void PayingStore()
        {
            // Prices are keyed by product code; set before the start, they make the store accept
            // purchases of these products.
            AndroidInAppPurchaseManager.PaidPrices = new Dictionary<string, string> { { "coins.pack.small", "$0.99" }, { "coins.pack.medium", "$2.99" }, { "coins.pack.large", "$7.99" }, { ProductCode.SpecialOfferDoubler, "$1.99" } };
        }

        [Fact]
        public void APaidCoinPackIsCredited()
        {
            PayingStore();
            StartSkipped();
            Do("press UI Root/main_menu/ShopButton", "press UI Root/Shop/Tabs/TeamKits", "press UI Root/Shop/Sections/TeamKits/Previous", "press UI Root/Shop/Buy");
            Assert.True(Shown("UI Root/BuyCoins") && !Shown("UI Root/IAPView/Overlay"));
            // The first pack is the small one: 1000 + 5000 gives 6000 coins, the popup closes, the
            // sale is recorded and a paid purchase sets the AdsOff flag.
            Do("press UI Root/BuyCoins/Layout/CoinsButton(Clone)");
            Assert.Equal(6000u, User.Tokens);
            Assert.False(Shown("UI Root/BuyCoins"));
            Assert.Contains("BuyCoinsEnd(CoinsSmall, True)", Events);
            Assert.Contains("RegisterSale(1)", Events);
            Assert.True(One<UserManager>().GetFlagValue(UserFlag.AdsOff));
        }

        [Fact]
        public void SpecialOfferAfterTwentyMinutesIsDeclinedWhenTheStoreRefuses()
        {
            StartGame();
            Assert.False(Shown("UI Root/SpecialOffer"));
            // The offer is not shown at first; a saved play time of 20 makes the next start show
            // it and set MadeSpecialOffer.
            User.TotalPlayTime = 20;
            One<UserManager>().SaveUser();

            StartGame();
            Assert.True(Shown("UI Root/SpecialOffer") && One<UserManager>().GetFlagValue(UserFlag.MadeSpecialOffer));
            // Without a paying store the purchase fails, which counts as a decline: the offer
            // closes, the main menu gains its doubler button, OfferDeclined is set and the doubler
            // is not owned.
            Do("press UI Root/SpecialOffer/TakeOffer");
            Assert.False(Shown("UI Root/SpecialOffer"));
            Assert.True(Shown("UI Root/main_menu/DoubleBuyButton"));
            Assert.True(One<UserManager>().GetFlagValue(UserFlag.OfferDeclined));
            Assert.False(One<UserManager>().GetFlagValue(UserFlag.DoublerOwned));
            Assert.Equal(new[] { "SpecialOfferAction(Start)", "SpecialOfferAction(Decline)" }, Events.Where(e => e.StartsWith("SpecialOffer")));

            // On a further start the offer does not open by itself, but its menu button opens it
            // again.
            StartGame();
            Assert.True(Shown("UI Root/main_menu/DoubleBuyButton") && !Shown("UI Root/SpecialOffer"));
            Do("press UI Root/main_menu/DoubleBuyButton");
            Assert.True(Shown("UI Root/SpecialOffer"));
        }

        [Fact]
        public void APaidSpecialOfferAddsCoinsAndTheDoublerAndCloses()
        {
            PayingStore();
            StartGame();
            User.TotalPlayTime = 20;
            One<UserManager>().SaveUser();
            StartGame();
            // With the paying store the offer adds 5000 coins (1000 becomes 6000), grants the
            // doubler and hides both the offer and its menu button.
            Do("press UI Root/SpecialOffer/TakeOffer");
            Assert.False(Shown("UI Root/SpecialOffer") || Shown("UI Root/main_menu/DoubleBuyButton"));
            Assert.Equal(6000u, User.Tokens);
            Assert.True(One<UserManager>().GetFlagValue(UserFlag.DoublerOwned));
            Assert.Contains("SpecialOfferAction(CompleteBuy)", Events);
        }

        [Fact]
        public void TeamScreenShowsTheKitAndStatsWithItsBonus()
        {
            StartSkipped();
            BuyRedKit();
            Do("press UI Root/Shop/BackButton", "press UI Root/main_menu/TeamButton", "wait 1");
            var team = One<TeamManager>();
            // The red kit gives +1 shooting and +1 movement, so attack and movement read 2 while
            // defence, passing and overall stay at 1.
            Assert.Equal(new[] { 2, 1, 2, 1, 1 }, new[] { team.Attack.Value, team.Defence.Value, team.Movement.Value, team.Passing.Value, team.Overall.Value });
            Assert.Equal("Shooting +1, Defence +0, Movement +1, Passing +0", team.KitStats.text);
            Assert.Equal("icon_kit_red", team.KitSprite.spriteName);
            Assert.False(team.NoKitLabel.gameObject.activeSelf);
            Assert.Equal("Level 1 0/500 Guest United crest_00", team.level.text + " " + team.xp.text + " " + team.teamName.text + " " + team.TeamIcon.spriteName);
            Assert.Equal(Color.yellow, team.Attack.transform.GetChild(2).GetComponent<UISprite>().color);
            Assert.Equal(Color.grey, team.Attack.transform.GetChild(3).GetComponent<UISprite>().color);
        }

        [Fact]
        public void CrestAndTeamNameChosenAreSavedAndShown()
        {
            StartSkipped();
            Do("press UI Root/main_menu/TeamButton", "press UI Root/Team/SettingsButton", "wait 1");
            Assert.Equal("crest_00", One<TeamSettingsManager>().CurrentIcon.spriteName);
            // The drag of 220 on the crest cycler picks crest 2, and OK saves it with the typed
            // name Lions.
            Do("drag Cycler 220", "type TeamInput Lions", "press UI Root/TeamSettings/OKButton");
            Assert.False(Shown("UI Root/TeamSettings"));

            // After a restart the saved icon id is 2 and the HUD shows the chosen crest and name.
            StartGame();
            Assert.Equal(2, User.IconId);
            Assert.Contains("HUD/TeamIcon: [crest_02]", Program.Show());
            Assert.Contains("HUD/TeamName: Lions", Program.Show());
        }

        [Fact]
        public void SettingsToggleMusicAndEffectsForTheSession()
        {
            StartSkipped();
            Do("press UI Root/main_menu/SettingsButton");
            var database = One<Database>();
            Assert.True(database.ActivePopup);
            // Each button toggles its mute, so one press mutes both music and effects.
            Do("press UI Root/Settings/MusicButton", "press UI Root/Settings/FxButton");
            Assert.True(database.MuteMusic && database.MuteFx);
            // The volumes start full, so a drag of -50 gives a music volume of 0.5 and -30 gives
            // the listener 0.7.
            Do("drag MusicVolume -50", "drag FxVolume -30");
            Assert.Equal(0.5f, One<MusicController>().MusicVolume, 3);
            Assert.Equal(0.7f, AudioListener.volume, 3);
            // A second press unmutes the music, and Escape closes the settings and clears
            // ActivePopup.
            Do("press UI Root/Settings/MusicButton", "key Escape");
            Assert.False(database.MuteMusic || database.ActivePopup || Shown("UI Root/Settings"));
        }

        [Fact]
        public void SignInStaysGuestAndAchievementsGoToTheService()
        {
            // Sent is static and collects calls across tests, so it is cleared first for the exact
            // sequence check at the end.
            GooglePlayManager.Sent.Clear();
            StartSkipped();
            // Signing in sets the authorised flag, yet the social service stays unconnected and
            // the user keeps the Guest name.
            Do("press UI Root/main_menu/SettingsButton", "press UI Root/Settings/SignInButton", "key Escape");
            Assert.True(One<UserManager>().GetFlagValue(UserFlag.DeviceSocialAuthorized));
            Assert.False(One<DeviceSocialBase>().Connected);
            Assert.Equal("Guest", User.UserName);

            BuyRedKit();
            Do("press UI Root/Shop/BackButton", "press UI Root/main_menu/SettingsButton", "press UI Root/Settings/AchievementsButton");
            // Buying the 500-coin kit increments BurningMoney by 500 and reports KitUp, then the
            // achievements button opens the service's UI, in that order.
            Assert.Equal(new[] { "incrementAchievementById(" + Achievements.BurningMoney + ", 500)", "reportAchievementById(" + Achievements.KitUp + ")", "showAchivmentsUI()" }, GooglePlayManager.Sent);
        }

        [Fact]
        public void AdsOffHidesTheFreeCoinsButton()
        {
            StartGame();
            Assert.True(Shown("UI Root/HUD/FreeCoinsButton"));
            // Turning ads off hides the free coins button within a tenth of a second of game time.
            One<AdManager>().AdsOff = true;
            Do("wait 0.1");
            Assert.False(Shown("UI Root/HUD/FreeCoinsButton"));
        }

        [Fact]
        public void ThirdCampaignLevelAsksForARatingAndKeepsTheAnswer()
        {
            StartGame();
            var database = One<Database>();
            database.SelectedCampaign = database.AmateurLevels[0];
            string number = database.SelectedCampaign.LevelNumber;
            // With the first amateur level selected, completing level "2" opens no rating popup,
            // while level "3" does; the level's own number is put back afterwards.
            database.SelectedCampaign.LevelNumber = "2";
            One<UserManager>().LevelCompleted(new List<string>());
            Assert.Null(UnityEngine.Object.FindObjectOfType<AndroidRateUsPopUp>());

            database.SelectedCampaign.LevelNumber = "3";
            One<UserManager>().LevelCompleted(new List<string>());
            database.SelectedCampaign.LevelNumber = number;
            // A declined answer from the dialog sets RateNever.
            One<AndroidRateUsPopUp>().dispatch("complete", (int)AndroidDialogResult.DECLINED);
            Assert.True(One<UserManager>().GetFlagValue(UserFlag.RateNever));
            Assert.Equal("Enjoying the game?", One<AndroidRateUsPopUp>().title);
        }

        [Fact]
        public void PrototypeMenuFillsSlotsAndUpgradesSkillsInMemory()
        {
            StartSkipped();
            // Pressing the power-up item twice fills slot 0 only; the second press leaves slot 1
            // empty.
            Do("press UI Root/main_menu/PrototypeButton", "press UI Root/Prototype/PowerUpItem", "press UI Root/Prototype/PowerUpItem");
            var menu = MenuManager.Instance;
            Assert.True(menu.EquipedPowerUps[0].SlotOccupied && !menu.EquipedPowerUps[1].SlotOccupied);
            Assert.Equal("icon_speed", GameObject.Find("UI Root/Prototype/PowerUpSlots/Slot0").GetComponent<UISprite>().spriteName);

            var block = GameObject.Find("UI Root/Prototype/Defense/Block").GetComponent<SkillsInfo>();
            // In these three rounds every Block upgrade fails, so Block stays at 0 with its image
            // tinted, while Tackle reaches 3 and three defence points are spent.
            for (int i = 0; i < 3; i++)
            {
                Assert.True(block.SkillImage.color.r < 1f);
                Do("press UI Root/Prototype/Defense/Block", "press UI Root/Prototype/SkillUpgrade/UpgradeButton");
                Do("press UI Root/Prototype/Defense/Tackle", "press UI Root/Prototype/SkillUpgrade/UpgradeButton");
            }
            Assert.Equal(new[] { 3, 0, 3 }, new[] { GameObject.Find("UI Root/Prototype/Defense/Tackle").GetComponent<SkillsInfo>().CurrentSkillLevel, block.CurrentSkillLevel, menu.PlayerDefenseSpentSkillPoints });
            // With Tackle at its top, Block's image turns white and the defence progress stands at
            // 0.5.
            Assert.Equal(Color.white, block.SkillImage.color);
            Assert.Equal(0.5f, GameObject.Find("UI Root/Prototype/DefenseProgress").GetComponent<UISlider>().value);
            // Three more Block upgrades now succeed, raising Block to 3 and the defence progress
            // to 1.
            for (int i = 0; i < 3; i++)
            {
                Do("press UI Root/Prototype/Defense/Block", "press UI Root/Prototype/SkillUpgrade/UpgradeButton");
            }
            Assert.Equal(3, block.CurrentSkillLevel);
            Assert.Equal(1f, GameObject.Find("UI Root/Prototype/DefenseProgress").GetComponent<UISlider>().value);
            // The typed team name is shown on the prototype screen, next to its 3-minute match
            // time.
            Do("type Prototype Tigers");
            Assert.Equal("Tigers", GameObject.Find("UI Root/Prototype/Team").GetComponent<UILabel>().text);
            Assert.Equal("3 Mins", GameObject.Find("UI Root/Prototype/Time").GetComponent<UILabel>().text);
        }
    }
}
