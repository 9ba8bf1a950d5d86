/*
 * Tests of the house's character picker, the store and its payments, the gift tree, the social
 * tiles, achievements, score tombstones and first-run hints. Each test drives the game through the
 * GameTest base: it hops the hero to a tile and passes input and wait commands to Run. It then
 * checks shown texts, printed log lines, events caught by Listen, LocalDataHelper values and the
 * hero's cell. CharacterTests hands the base a setup delegate that writes local data, and some
 * tests first switch the platform with Application.SetPlatform because a feature depends on it.
 * Restart after a quit checks what the next launch keeps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Isotope.Components.Characters;
using Isotope.Components.Collectables;
using Isotope.Components.Managers;
using Isotope.Components.Social;
using Isotope.Components.Tiling;
using Isotope.Components.UI;
using Isotope.Data.Assets;
using Isotope.Data.EventData.Emoticons;
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using IsotopeHost;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Isotope.Tests
{
    public class CharacterTests : GameTest
    {
        /// <summary>Past the tutorial, with 150 gold; Green Leaf was bought before.</summary>
        public CharacterTests() : base(() =>
        {
            LocalDataHelper.Tutorial = false;
            LocalDataHelper.Gold = 150;
            LocalDataHelper.OwnCharacter("greenleaf");
        })
        {
        }

        private static string HeroSkin
        {
            // Skin name of the first SkeletonAnimation under the hero, compared below with
            // character keys such as greenleaf or redshadow.
            get { return Hero.GetComponentInChildren<SkeletonAnimation>().skeleton.Skin.Name; }
        }

        [Fact]
        public void TheHouseOpensThePickerWhereSwipesAndKeysPanAndSelectDressesTheHero()
        {
            // A null from Shown is taken as that control not being offered. So Red Shadow, the
            // current character, offers Select but not Buy, while the priced Night Owl offers Buy
            // but not Select.
            var house = CellOf(TileType.House);
            Assert.True(HopTo(house));
            Run("wait 1");
            Assert.Equal(GamePhase.CharacterSelect, GameManager.Instance.GamePhase);
            Assert.Equal("Red Shadow", Shown("CharacterName"));
            Assert.Equal("Select", Shown("Select"));
            Assert.Null(Shown("Buy"));

            Run("swipe left", "wait 0.5");
            Assert.Equal("Night Owl", Shown("CharacterName"));
            Assert.Equal("$1.99", Shown("Buy"));
            Assert.Null(Shown("Select"));
            Run("left", "left");
            Assert.Equal("Green Leaf", Shown("CharacterName"));
            // Green Leaf is owned, so Select succeeds. The three-second wait covers the return to
            // Home, where the hero stands on the cell right of the house (house.x + 1).
            Run("click Select", "wait 3");
            Assert.Equal("greenleaf", LocalDataHelper.Character);
            Assert.Equal("greenleaf", HeroSkin);
            Assert.Equal(GamePhase.Home, GameManager.Instance.GamePhase);
            Assert.Equal(new IsotopeHost.Vector2Int(house.x + 1, house.y), HeroCell);

            // Hopping left into the house again reopens the picker on Green Leaf. Moving right and
            // leaving with menu must not select the character shown, so the skin stays greenleaf.
            // The final up shows the hero takes moves again from the cell beside the house.
            Run("left", "wait 1");
            Assert.Equal("Green Leaf", Shown("CharacterName"));
            Run("right", "menu", "wait 3");
            Assert.Null(Shown("CharacterName"));
            Assert.Equal("greenleaf", HeroSkin);
            Assert.Equal(new IsotopeHost.Vector2Int(house.x + 1, house.y), HeroCell);
            Run("up");
            Assert.Equal(new IsotopeHost.Vector2Int(house.x + 1, house.y + 1), HeroCell);
        }

        [Fact]
        public void OnlyOwnedCharactersCanBeSelectedAndOwnedOnesReadAsLocalDataStoresThem()
        {
            // CharacterPurchased agrees with the ownership the constructor stored: true for
            // greenleaf and false for bluebolt.
            var characters = CharacterManager.Instance;
            Assert.True(characters.CharacterPurchased(characters.CharacterAssets.Single(c => c.Key == "greenleaf")));
            var blueBolt = characters.CharacterAssets.Single(c => c.Key == "bluebolt");
            Assert.False(characters.CharacterPurchased(blueBolt));

            Assert.True(HopTo(CellOf(TileType.House)));
            Run("wait 1");
            // Firing SelectCharacter directly skips the picker's buttons. For an unowned asset the
            // phase stays CharacterSelect, the stored character stays the empty string and the
            // hero keeps redshadow.
            EventManager.Global.Fire(Events.UI.SelectCharacter, blueBolt);
            Run("wait 3");
            Assert.Equal(GamePhase.CharacterSelect, GameManager.Instance.GamePhase);
            Assert.Equal(string.Empty, LocalDataHelper.Character);
            Assert.Equal("redshadow", HeroSkin);
        }

        [Fact]
        public void TheStoreDeclinesBuysAndRestoresNothingUnlessATestApprovesThePayment()
        {
            // Restore is offered on iPhones only.
            Application.SetPlatform(RuntimePlatform.IPhonePlayer);
            Assert.True(HopTo(CellOf(TileType.House)));
            Run("wait 1", "right");
            Assert.Equal("Blue Bolt", Shown("CharacterName"));
            Assert.Equal("$0.99", Shown("Buy"));
            // Select uses explicit navigation, and its up target is the TopUp button.
            var select = UnityEngine.Object.FindObjectsOfType<Button>().Single(b => b.name == "Select");
            Assert.Equal(Navigation.Mode.Explicit, select.navigation.mode);
            Assert.Equal("TopUp", select.navigation.selectOnUp.name);

            // Printed captures what the action logs. Without an approval the payment is declined,
            // and the Purchasing message appears until it is clicked.
            Assert.Contains("[IAP] buy bluebolt for $0.99: payment declined", Printed(() => Run("click Buy")));
            Assert.Equal("Purchasing failed :(\n\nPlease try again", Shown("Purchasing"));
            Run("click Purchasing");
            Assert.Null(Shown("Purchasing"));
            // Once the failure message is closed, the EventSystem sends navigation events again.
            // Restore only logs that there is nothing to restore and shows no message, and Blue
            // Bolt stays unowned.
            Assert.True(EventSystem.current.sendNavigationEvents);
            Assert.Contains("nothing to restore", Printed(() => Run("click Restore")));
            Assert.Null(Shown("Purchasing"));
            Assert.False(LocalDataHelper.OwnsCharacter("bluebolt"));

            // The TopUp screen shows the 150 gold as 150© and offers the coins500 pack at $0.99. A
            // declined payment leaves the gold at 150.
            Run("click TopUp");
            Assert.Equal("150©", Shown("Coins"));
            Assert.Equal("$0.99", Shown("coins500"));
            Run("click coins500");
            Assert.Equal("Purchasing failed :(\n\nPlease try again", Shown("Purchasing"));
            Run("click Purchasing");
            Assert.Equal(150, LocalDataHelper.Gold);

            // One approval lets the next payment through: 150 + 500 = 650 gold, and the Coins text
            // follows.
            UnityPurchasing.ApproveNextPurchase();
            Run("click coins500");
            Assert.Null(Shown("Purchasing"));
            Assert.Equal(650, LocalDataHelper.Gold);
            Assert.Equal("650©", Shown("Coins"));

            Run("click CloseTopUp");
            // A fresh approval is needed for Blue Bolt. Once bought it is owned, selected and
            // worn, and the game goes back to Home.
            UnityPurchasing.ApproveNextPurchase();
            Run("click Buy", "wait 3");
            Assert.True(LocalDataHelper.OwnsCharacter("bluebolt"));
            Assert.Equal("bluebolt", LocalDataHelper.Character);
            Assert.Equal("bluebolt", HeroSkin);
            Assert.Equal(GamePhase.Home, GameManager.Instance.GamePhase);
        }

        [Fact]
        public void TheGiftTreeDrawsACharacterForAHundredGoldAndAPoorHeroCries()
        {
            // Listen records the Reveal and Express events with their values. They are read later
            // as the won CharacterAsset and as the last Expression.
            var heard = Listen(Events.Gift.Reveal, Events.Emoticons.Express);
            var gift = CellOf(TileType.Gift);
            Assert.True(HopTo(gift));
            Run("wait 5");
            // The draw costs 100 of the 150 gold, leaving 50. It reveals a character other than
            // the starting redshadow, and the hero wears it at once. Six seconds later the caption
            // is gone, the key is stored and the hero stands right of the gift tile.
            Assert.Equal(50, LocalDataHelper.Gold);
            var won = (CharacterAsset)heard.Single(e => e.Key == Events.Gift.Reveal).Value;
            Assert.NotEqual("redshadow", won.Key);
            Assert.Equal(won.Name + "!", Shown("GiftCharacter"));
            Assert.Equal(won.Key, HeroSkin);
            Run("wait 6");
            Assert.Null(Shown("GiftCharacter"));
            Assert.Equal(won.Key, LocalDataHelper.Character);
            Assert.Equal(new IsotopeHost.Vector2Int(gift.x + 1, gift.y), HeroCell);

            Assert.True(HopTo(CellOf(TileType.House)));
            Run("wait 1");
            // The picker opens on the drawn character with Select rather than Buy, so a drawn
            // character counts as owned.
            Assert.Equal(won.Name, Shown("CharacterName"));
            Assert.Equal("Select", Shown("Select"));
            Run("menu", "wait 3");

            // A second hop onto the gift with 50 gold, below the 100 it costs, makes the hero cry
            // and keeps the gold at 50. The hint shows the missing 100 − 50 = 50 as 50© till Gift,
            // and the hero ends on the cell right of the gift.
            Assert.True(HopTo(gift));
            Run("wait 0.5");
            Assert.Equal("Cry", ((Expression)heard.Last().Value).Emoticon);
            Assert.Equal(50, LocalDataHelper.Gold);
            Assert.Contains("50© till Gift", Texts("Hint"));
            Run("wait 0.5");
            Assert.Equal(new IsotopeHost.Vector2Int(gift.x + 1, gift.y), HeroCell);
        }

        [Fact]
        public void TheLeaderboardAndAchievementsTilesShowTheReportedScoreAndProgress()
        {
            // The game reports achievements on phones only.
            Application.SetPlatform(RuntimePlatform.IPhonePlayer);
            // One run clears a grid of artifacts and quits, so after Restart there is a score to
            // report. The Player score of 3 printed below comes from that run.
            StartRun();
            CollectTheGridsArtifacts();
            Run("quit");
            Restart();

            Assert.Contains("[Social] leaderboard TopScores: 1. Player 3", Printed(() => HopOnto(TileType.Leaderboard)));
            Assert.Contains("[Social] achievements: GrassHopper 5%, MountainHopper 2%, SkyHopper 1%", Printed(() => HopOnto(TileType.Achievements)));
            // The hero was sent back beside the Achievements tile, so up must move it one cell in
            // y from there.
            var off = HeroCell;
            Run("up");
            Assert.Equal(new IsotopeHost.Vector2Int(off.x, off.y + 1), HeroCell);
        }

        /// <summary>Onto a tile on the right of the home path; its screen sends the hero back left.</summary>
        private void HopOnto(TileType type)
        {
            // The hero goes to the cell left of the tile and steps right onto it. After 0.1 s it
            // must already be back on that left cell, which is how callers know the tile's screen
            // ran while Printed was listening.
            var tile = CellOf(type);
            Assert.True(HopTo(new IsotopeHost.Vector2Int(tile.x - 1, tile.y)));
            Run("right", "wait 0.1");
            Assert.Equal(new IsotopeHost.Vector2Int(tile.x - 1, tile.y), HeroCell);
        }

        [Fact]
        public void AchievementsAreReportedOnPhonesOnlyAndABossCompletesOnlyItsOwnSlayer()
        {
            var achievements = UnityEngine.Object.FindObjectOfType<AchievementManager>();
            // The body stays inactive until the Rigidbody, the Boss and its SpriteObject are in
            // place. The asset is then given through the boss's own LocalEventManager.
            Func<BossAsset, Boss> boss = asset =>
            {
                var body = new GameObject("Boss");
                body.SetActive(false);
                body.AddComponent<Rigidbody>();
                var character = body.AddComponent<Boss>();
                character.SpriteObject = new GameObject("Sprite");
                body.SetActive(true);
                character.LocalEventManager.Fire(Events.Player.SetBossAsset, asset);
                return character;
            };
            // Joins what Social reports as "id percent" pairs with commas. The result is only
            // filled if the callback runs before LoadAchievements returns; otherwise the empty
            // string comes back.
            Func<string> progress = () =>
            {
                var said = string.Empty;
                Social.LoadAchievements(list => said = string.Join(",", list.Select(a => a.id + " " + a.percentCompleted)));
                return said;
            };
            // On the default platform a stone boss defeat reports nothing. On Android a Wolf asset
            // that shares the stone boss's character still completes nothing, while the stone boss
            // sets StoneSlayer to 100.
            var stone = boss(GameAssets.Boss);
            achievements.OnEvent(Events.Player.DefeatedBoss, stone);
            Assert.Equal(string.Empty, progress());

            Application.SetPlatform(RuntimePlatform.Android);
            var wolf = Art.Asset<BossAsset>("Wolf");
            wolf.Character = GameAssets.Boss.Character;
            achievements.OnEvent(Events.Player.DefeatedBoss, boss(wolf));
            Assert.Equal(string.Empty, progress());
            achievements.OnEvent(Events.Player.DefeatedBoss, stone);
            Assert.Equal("StoneSlayer 100", progress());
        }

        [Fact]
        public void ScoresTheServiceHoldsStandAsTombstonesThatExplodeWhenPassedAndLaughAtADeath()
        {
            // Ann's 7 is on the challenge leaderboard before any run, so a tombstone labelled
            // 7:Ann stands on a later board.
            Social.AddScore(Constants.Social.iOSChallengeLeaderboardId, "Ann", 7);
            StartRun();
            CollectTheGridsArtifacts();
            // The first run ends with a score of 4 and is reported under Me, hence the tombstone
            // labelled 4:Me in the next run.
            CollectAnArtifact(0.3f);
            Assert.Equal(4, ScoreOverlay.Instance.Score);
            Run("quit");
            Restart();

            StartRun();
            CollectTheGridsArtifacts();
            var mine = Tombstone("4:Me");
            // Collecting until the score reaches 5 passes the 4 on Me's tombstone, which then
            // plays TombstoneExplode and goes back to the pool within a second.
            while (ScoreOverlay.Instance.Score < 5)
            {
                CollectAnArtifact(0.3f);
            }
            Assert.Equal("TombstoneExplode", Playing(mine));
            Run("wait 1");
            Assert.True(mine.Pooled);

            // Clearing the grid again reaches level 2, where Ann's 7 is not yet passed, so her
            // tombstone stays idle. The hero's death switches it to TombstoneHappy.
            CollectTheGridsArtifacts();
            Assert.Equal(2, TileManager.Instance.Level);
            var ann = Tombstone("7:Ann");
            Assert.Equal("TombstoneIdle", Playing(ann));
            HopOffTheBoard();
            Assert.False(Hero.IsAlive);
            Assert.Equal("TombstoneHappy", Playing(ann));
        }

        private static Ghost Tombstone(string label)
        {
            // Single fails the test if no ghost, or more than one, has a child TextMesh named
            // Ghost with this label.
            return UnityEngine.Object.FindObjectsOfType<Ghost>().Single(g => g.GetComponentsInChildren<TextMesh>().Any(t => t.name == "Ghost" && t.text == label));
        }

        private static string Playing(Ghost ghost)
        {
            // Spine's GetCurrent gives null for an empty track, so a ghost with nothing playing on
            // track 0 throws here.
            return ghost.GetComponentInChildren<SkeletonAnimation>().state.GetCurrent(0).Animation.Name;
        }
    }

    /// <summary>
    /// Passes no setup delegate to the base, unlike CharacterTests, and its test expects a first
    /// run on the tutorial board.
    /// </summary>
    public class HintTests : GameTest
    {
        private static string HintOver(Collectable collectable)
        {
            // Text of the first child TextMesh named Hint, or null when there is none, which the
            // asserts read as no hint shown.
            return collectable.GetComponentsInChildren<TextMesh>().Where(t => t.name == "Hint").Select(t => t.text).FirstOrDefault();
        }

        [Fact]
        public void TheFirstRunStartsOnTheTutorialBoardAndFirstTimeHintsShowOnceAndAreRemembered()
        {
            // Artifact hints count pickups out of 3. After one pickup every artifact reads the
            // same text built from ArtifactsCollected, for example Collect 1/3.
            Assert.All(CollectableManager.Instance.Artifacts, a => Assert.Equal("Collect 0/3", HintOver(a)));
            StartRun();
            CollectAnArtifact(0.3f);
            var collected = "Collect " + CollectableManager.Instance.ArtifactsCollected + "/3";
            Assert.All(CollectableManager.Instance.Artifacts, a => Assert.Equal(collected, HintOver(a)));
            CollectTheGridsArtifacts();
            // Once the grid is cleared the chest shows a plain Collect hint. The next artifact
            // pickup removes the artifact hints.
            Assert.Equal("Collect", HintOver(UnityEngine.Object.FindObjectOfType<Chest>()));
            CollectAnArtifact(0.3f);
            Assert.All(CollectableManager.Instance.Artifacts, a => Assert.Null(HintOver(a)));

            // After quit and Restart a house tile is on the board, so the tutorial board is gone.
            // Neither artifacts nor the chest show a hint again, so the first-time hints were kept
            // in local data.
            Run("quit");
            Restart();
            Assert.Contains(Board().Values, tile => tile.TileAsset.TileType == TileType.House);
            Assert.All(CollectableManager.Instance.Artifacts, a => Assert.Null(HintOver(a)));
            Assert.Null(HintOver(UnityEngine.Object.FindObjectOfType<Chest>()));
        }
    }
}
