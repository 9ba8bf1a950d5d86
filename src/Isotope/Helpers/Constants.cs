/*
 * Gathers the game's fixed tuning numbers, string keys, positions, colours and shared wait objects
 * into nested static classes, one per area of the game, so callers reach them as
 * Constants.Area.Name. Plain numbers, strings, the bool and the char are const and are copied into
 * each caller at compile time. Vector3, Vector2, Color, TimeSpan and WaitForSeconds values are
 * static readonly and are created when their nested class is first touched. Some values are built
 * from others, so editing the source value carries through, while several strings repeat a number
 * as literal text. Only UI.MaxProgress and UI.RetinaDPI can change at run time.
 */
using UnityEngine;
using System;

namespace Isotope.Helpers
{
    public static class Constants
    {
        public static class Characters
        {
            public const string DefaultCharacter = "redshadow";
            /// <summary>
            /// Defined from Animation.DefaultSkin, so both names always hold the same text; change
            /// it there, not here.
            /// </summary>
            public const string DefaultSkin = Constants.Animation.DefaultSkin;
            public const int CharacterCost = 100;

            /// <summary>
            /// Vectors cannot be const, so each is a shared static field; Vector3 is a struct, so a
            /// reader gets its own copy and cannot alter the stored value through it.
            /// </summary>
            public static readonly Vector3 DefaultRotation = new Vector3(45, -20, 0);
            public static readonly Vector3 CrushRotation = new Vector3(90, 0, 0);
            /// <summary>
            /// CrushScale widens x by a fifth while y and z stay at 1.
            /// </summary>
            public static readonly Vector3 CrushScale = new Vector3(1.2f, 1, 1);
            /// <summary>
            /// The two emoticon offsets differ only in y, .8 against 1, so the attack one sits 0.2
            /// higher.
            /// </summary>
            public static readonly Vector3 EmoticonOffset = new Vector3(.2f, .8f, -.1f);
            public static readonly Vector3 AttackEmoticonOffset = new Vector3(.2f, 1, -.1f);
        }

        public static class Collectables
        {
            /// <summary>
            /// AdsGiftMin and AdsGiftMax bound a range of 50 to 60; AdsSkippedFactor of .25 is a
            /// quarter, so 60 scaled by it is 15.
            /// </summary>
            public const int AdsGiftMin = 50;
            public const int AdsGiftMax = 60;
            public const float AdsSkippedFactor = .25f;

            /// <summary>
            /// GiftMaxDuration works out to 60 * 60 * 3 = 10800, which is 180 times
            /// GiftStartDuration; doubling by GiftNextDurationFactor from 60 runs 60, 120, 240 and
            /// first passes 10800 after eight steps, at 15360.
            /// </summary>
            public const int GiftStartDuration = 60;
            public const int GiftMaxDuration = 60 * 60 * 3; // 3 hours
            public const float GiftNextDurationFactor = 2;

            /// <summary>
            /// Read as fractions of 1, .3 is 30 percent and GiftChance of 1 is the whole range.
            /// </summary>
            public const float CoinBagChance = .3f;
            public const float GiftChance = 1;
            public const float GoblinBagChance = .3f;
            public const int GoblinStartLevel = 10;
            public const int FireFlyLevelInterval = 5;
            public const float FireFlyChance = .5f;
            /// <summary>
            /// FireFlySpawnInterval also sets the length of Wait.FireFlyDuration, so changing it
            /// changes both.
            /// </summary>
            public const float FireFlySpawnInterval = 20;

            /// <summary>
            /// As a fraction, .03 is 3 percent; ten steps of it add up to .3.
            /// </summary>
            public const float GoldBoostPerLevel = .03f;

            /// <summary>
            /// These three are static readonly rather than const, so callers read the field at run
            /// time instead of having the text copied in at compile time.
            /// </summary>
            public static readonly string ArtifactAnimation = "Artifact";
            public static readonly string ArtifactIUAnimation = "ArtifactUI";
            public static readonly string GoldProfit = "+";
        }

        public static class Social
        {
            public const string iOSChallengeLeaderboardId = "TopScores";
            public const string iOSAdventureLeaderboardId = "TopScoresAdventure";
            public const string DefaultLeaderboardId = "Leaderboard01";
            public const string LocalUserName = "Me";
            public const string AndroidRateUrl = "market://details?id=com.example.isotope";
            public const string iOSRateUrl = "itms-apps://itunes.apple.com/app/idYOUR_APP_ID";
            /// <summary>
            /// These lowercase keys are separate from the capitalised Analytics.Character and
            /// Analytics.Score; the two sets do not share text.
            /// </summary>
            public const string Character = "character";
            public const string Score = "score";

            /// <summary>
            /// Wait.SocialTimeout is built from this value.
            /// </summary>
            public const float SocialInitTimeout = 10;

            /// <summary>
            /// The three-argument TimeSpan constructor takes hours, minutes and seconds in that
            /// order; (0, 15, 0) is 900 seconds, and swapping the numbers changes the interval.
            /// </summary>
            public static readonly TimeSpan LeaderboardReloadInterval = new TimeSpan(0, 15, 0); // 15 minutes
        }

        public static class Projectiles
        {
            /// <summary>
            /// Points straight down with magnitude 25, about two and a half times Unity's default
            /// gravity of 9.81.
            /// </summary>
            public static readonly Vector3 GrenadeGravity = new Vector3(0, -25, 0);
        }

        public static class PowerUps
        {
            public const float ExpiryWarningTime = 1.5f;

            /// <summary>
            /// Shares the -.1 z nudge used by ForegroundTileOffset and both emoticon offsets.
            /// </summary>
            public static readonly Vector3 PowerUpOffset = new Vector3(0, .2f, -.1f);
        }

        public static class Colors
        {
            /// <summary>
            /// With alpha 1 this is opaque white; Red uses the three-argument Color constructor,
            /// which sets alpha to 1.
            /// </summary>
            public static readonly Color ClearWhite = new Color(1, 1, 1, 1);
            public static readonly Color Red = new Color(1, .25f, 0);
        }

        public static class Tiles
        {
            public const float GlowDuration = .3f;
            public const float GlowHeight = 4;
            public const float GlowOpacity = 1;

            public const int NoobLevelCap = 15;
            public const int MaxTileStrategies = 2;
            /// <summary>
            /// The number 3 is also written as literal text in Tutorial.CollectArtifactDefault,
            /// Tutorial.CollectArtifactTotal and Tutorial.ArtifactsTip, and those strings do not
            /// follow a change here.
            /// </summary>
            public const int ArtifactsPerLevel = 3;

            /// <summary>
            /// RetryCostFactor of .4 is 40 percent; applied to 100 it gives 40.
            /// </summary>
            public const float RetryCostFactor = .4f;

            public const float ActivateDuration = .2f;
            public const float DeactivateDuration = .4f;
            /// <summary>
            /// Wait.TileSpawn uses this value directly and Wait.TileSpawnFast uses half of it, .015
            /// seconds.
            /// </summary>
            public const float SpawnInterval = .03f;
            
            /// <summary>
            /// FastShakeVelocity 1.2 is more than twice SlowShakeVelocity .5, and
            /// FastShakeThreshold .7 lies between the two.
            /// </summary>
            public const float SlowShakeVelocity = .5f;
            public const float FastShakeVelocity = 1.2f;
            public const float FastShakeThreshold = .7f;
            /// <summary>
            /// InvalidTileStabilityFactor at 10 is far above the other stability factors, which run
            /// from .5 to 1.
            /// </summary>
            public const float StableFactor = .5f;
            public const float UnstableStableFactor = 1;
            public const float StableDangerousTileStabilityFactor = .75f;
            public const float InvalidTileStabilityFactor = 10f;

            public const float ShootDelay = .4f;

            public const float AttackDelay = .7f;
            public const float AttackFalloff = .25f;

            /// <summary>
            /// Each path name lists its sides in the fixed order Left, Top, Right, Bottom, so a
            /// name assembled from sides must keep that order to match these strings.
            /// </summary>
            public const string PathLeft = "PathLeft";
            public const string PathLeftTop = "PathLeftTop";
            public const string PathLeftTopBottom = "PathLeftTopBottom";
            public const string PathLeftRight = "PathLeftRight";
            public const string PathLeftTopRight = "PathLeftTopRight";
            public const string PathLeftTopRightBottom = "PathLeftTopRightBottom";
            public const string PathTopRight = "PathTopRight";
            public const string PathTopRightBottom = "PathTopRightBottom";
            public const string PathTopBottom = "PathTopBottom";
            public const string PathTop = "PathTop";
            public const string PathRightBottom = "PathRightBottom";
            public const string PathBottom = "PathBottom";
            public const string PathLeftBottom = "PathLeftBottom";
            public const string PathRight = "PathRight";
            public const string HomePillar = "HomePillar";

            /// <summary>
            /// Half a unit along x and z with y at 0: the middle of a one-unit square on the ground
            /// plane.
            /// </summary>
            public static readonly Vector3 StartAnchorPoint = new Vector3(0.5f, 0, 0.5f);
            public static readonly Vector3 ForegroundTileOffset = new Vector3(0, 0, -0.1f);
            /// <summary>
            /// Vector3.up has no x or z part, unlike the ground-plane positions here;
            /// DirectionComparer files up under Back, so through that comparer this value equals
            /// Vector3.back.
            /// </summary>
            public static readonly Vector3 InvalidDirection = Vector3.up;

            /// <summary>
            /// The first three spots share x = 1 and step 3 units along z (-1, -4, -7); the last
            /// three share x = 3 and step 2 (-1, -3, -5).
            /// </summary>
            public static readonly Vector3 LuckyDrawPosition = new Vector3(1, 0, -1);
            public static readonly Vector3 HousePosition = new Vector3(1, 0, -4);
            public static readonly Vector3 LevelSelectPosition = new Vector3(1, 0, -7);
            public static readonly Vector3 TvPosition = new Vector3(3, 0, -1);
            public static readonly Vector3 LeaderboardPosition = new Vector3(3, 0, -3);
            public static readonly Vector3 AchievementsPosition = new Vector3(3, 0, -5);
        }

        public static class UI
        {
            /// <summary>
            /// Being const, TapToMove is copied into callers at compile time, so flipping it takes
            /// a rebuild rather than a run-time change.
            /// </summary>
            public const bool TapToMove = false;
            /// <summary>
            /// Inches times dots per inch gives pixels: at the RetinaDPI of 326, a quarter inch is
            /// 81.5 pixels.
            /// </summary>
            public const float SwipeDistanceInch = .25f;
            public const float DefaultSwipeDistance = 10;
            /// <summary>
            /// Landscape and portrait are 16/9 and 9/16, reciprocals of each other; the narrow pair
            /// are about 4/3 and 2/3.
            /// </summary>
            public const float LandscapeAspect = 1.77778f;
            public const float PortraitAspect = .5625f;
            public const float NarrowLandscapeAspect = 1.33333f;
            public const float NarrowPortraitAspect = .66666f;

            /// <summary>
            /// The four angles are the diagonals, splitting a full turn into 90-degree sectors
            /// centred on 0, 90, 180 and 270 degrees.
            /// </summary>
            public const float SwipeAngleQuad1 = 45;
            public const float SwipeAngleQuad2 = 135;
            public const float SwipeAngleQuad3 = 225;
            public const float SwipeAngleQuad4 = 315;

            public const float CharacterSelectSwipeFactor = .005f;
            public const float CharacterSelectSpeedCap = 10;
            public const float CharacterSelectSnapSpeed = 4;
            public const float CharacterSelectSnapDuration = .2f;
            public const float CharacterSelectDeceleration = 20;

            public const float FadeDuration = .5f;
            public const float FlashDuration = .1f;
            public const float MaxTapDuration = .3f;
            public const float AnimationDuration = .25f;

            public const float TileAngle = 68;

            /// <summary>
            /// These two are plain static fields, neither const nor readonly, so any code can
            /// reassign them while the game runs and every later reader sees the new value.
            /// </summary>
            public static float MaxProgress = 1;
            public static int RetinaDPI = 326;

            /// <summary>
            /// TileAngle is in degrees and is converted with Deg2Rad before the tangent; tan(68°)
            /// is about 2.475. It is computed once, when UI is first touched, because a method call
            /// cannot appear in a const.
            /// </summary>
            public static readonly float TileAngleRatio = Mathf.Tan(TileAngle * Mathf.Deg2Rad);
            public static readonly Vector2 Offscreen = new Vector2(5000, 5000);
        }

        public static class Panel
        {
            /// <summary>
            /// All three panel colours are black and differ only in alpha: 1, .5 and .7.
            /// </summary>
            public static readonly Color Opaque = new Color(0, 0, 0, 1);
            public static readonly Color SemiTint = new Color(0, 0, 0, 0.5f);
            public static readonly Color HeavyTint = new Color(0, 0, 0, 0.7f);
        }

        public static class Pivot
        {
            /// <summary>
            /// Pivots are in 0-to-1 units of a rect's size: (0.5, 0.5) is the centre, y = 1 the top
            /// edge, x = 0 the left edge.
            /// </summary>
            public static readonly Vector2 Center = new Vector2(0.5f, 0.5f);
            public static readonly Vector2 Top = new Vector2(0.5f, 1f);
            public static readonly Vector2 Bottom = new Vector2(0.5f, 0f);
            public static readonly Vector2 Left = new Vector2(0, 0.5f);
            public static readonly Vector2 Right = new Vector2(1, 0.5f);
        }

        public static class Poolable
        {
            /// <summary>
            /// Uses the same far-off 5000 magnitude as UI.Offscreen, but along z.
            /// </summary>
            public static readonly Vector3 PooledPosition = new Vector3(0, 0, 5000);
        }

        public static class Wait
        {
            /// <summary>
            /// Each WaitForSeconds is made once and shared, so coroutines can yield the same object
            /// many times without allocating a new one per wait.
            /// </summary>
            public static readonly WaitForSeconds Twentieth = new WaitForSeconds(0.05f);
            public static readonly WaitForSeconds Tenth = new WaitForSeconds(0.1f);
            public static readonly WaitForSeconds Fifteenth = new WaitForSeconds(0.15f);
            public static readonly WaitForSeconds Fifth = new WaitForSeconds(0.2f);
            /// <summary>
            /// Third waits .33 seconds, slightly under a true third.
            /// </summary>
            public static readonly WaitForSeconds Third = new WaitForSeconds(0.33f);
            public static readonly WaitForSeconds Half = new WaitForSeconds(0.5f);
            public static readonly WaitForSeconds One = new WaitForSeconds(1f);
            public static readonly WaitForSeconds Two = new WaitForSeconds(2f);
            public static readonly WaitForSeconds Three = new WaitForSeconds(3f);
            public static readonly WaitForSeconds Four = new WaitForSeconds(4f);
            /// <summary>
            /// These waits take their lengths from other constants when Wait is first used: Fade
            /// .5, UIAnimation .25, FireFlyDuration 20, SocialTimeout 10, TileSpawn .03 and
            /// TileSpawnFast .015. Change the source constant, not the wait.
            /// </summary>
            public static readonly WaitForSeconds Fade = new WaitForSeconds(Constants.UI.FadeDuration);
            public static readonly WaitForSeconds UIAnimation = new WaitForSeconds(Constants.UI.AnimationDuration);

            public static readonly WaitForSeconds FireFlyDuration = new WaitForSeconds(Constants.Collectables.FireFlySpawnInterval);
            public static readonly WaitForSeconds SocialTimeout = new WaitForSeconds(Constants.Social.SocialInitTimeout);
            public static readonly WaitForSeconds TileSpawn = new WaitForSeconds(Constants.Tiles.SpawnInterval);
            public static readonly WaitForSeconds TileSpawnFast = new WaitForSeconds(Constants.Tiles.SpawnInterval / 2);
        }

        public static class Ads
        {
            public const string iOSGameId = "YOUR_IOS_GAME_ID";
            public const string AndroidGameId = "YOUR_ANDROID_GAME_ID";
        }

        public static class Analytics
        {
            public const string GameOver = "GameOver";
            public const string GameStart = "GameStart";

            public const string WatchAd = "WatchAd";
            public const string LuckyDraw = "LuckyDraw";

            public const string Leaderboard = "Leaderboard";
            public const string CharacterSelectOpen = "CharacterSelectOpen";
            public const string CharacterSelectClose = "CharacterSelectClose";

            public const string PurchaseStart = "PurchaseStart";
            public const string PurchaseComplete = "PurchaseComplete";
            public const string PurchaseFail = "PurchaseFail";

            public const string SelectCharacter = "SelectCharacter";
            public const string GiftCharacter = "GiftCharacter";
            public const string Rate = "Rate";
            public const string SharePhoto = "SharePhoto";
            public const string ShareVideo = "ShareVideo";
            public const string OpenVideos = "OpenVideos";
            public const string FightBoss = "FightBoss";
            public const string DefeatedBoss = "DefeatedBoss";
            public const string Milestone = "Milestone";
            public const string Retry = "Retry";
            public const string RetryAd = "RetryAd";

            /// <summary>
            /// TopScore, TopScoreAdventure, GameMode, Character and PlayCount here hold the same
            /// text as the StorageKeys entries of those names, but they are separate constants, and
            /// editing one leaves the other unchanged.
            /// </summary>
            public const string TopScore = "TopScore";
            public const string TopScoreAdventure = "TopScoreAdventure";
            public const string GameMode = "GameMode";

            public const string Character = "Character";
            public const string PlayCount = "PlayCount";
            public const string Coins = "Coins";
            public const string Score = "Score";
            public const string World = "World";
            public const string Damage = "Damage";
            public const string Killer = "Killer";
            public const string Fall = "Fall";

            public const string CoinAmount = "CoinAmount";
            public const string CoinType = "CoinType";
            public const string FireFlyType = "FireFlyType";
            public const string TargetCharacter = "TargetCharacter";
            public const string Consumable = "Consumable";
            public const string Error = "Error";
            public const string Boss = "Boss";
            public const string MilestoneType = "MilestoneType";
            public const string Player = "Player";

            /// <summary>
            /// ScoreMilestoneFormat already ends in the separator: it equals Score followed by
            /// Seperator.
            /// </summary>
            public const string Seperator = "_";
            public const string ScoreMilestoneFormat = "Score_";

            public const int MilestoneLevel = 10;
        }

        public static class Animation
        {
            /// <summary>
            /// Characters.DefaultSkin is defined from this value.
            /// </summary>
            public const string DefaultSkin = "default";

            public const string Attack = "Attack";
            public const string Death = "Death";
            public const string Crush = "Crush";
            public const string Freeze = "Freeze";

            /// <summary>
            /// The direction suffixes Left, Right, Forward and Back match the four groups
            /// DirectionComparer sorts vectors into.
            /// </summary>
            public const string JumpLeft = "Jump_Left";
            public const string JumpRight = "Jump_Right";
            public const string JumpForward = "Jump_Forward";
            public const string JumpBack = "Jump_Back";

            public const string IdleLeft = "Idle_Left";
            public const string IdleRight = "Idle_Right";
            public const string IdleForward = "Idle_Forward";
            public const string IdleBack = "Idle_Back";
        }

        public static class Camera
        {
            /// <summary>
            /// ZoomOut -68 is the most negative and ZoomIn -40 the least, with ZoomHome -65 close
            /// to ZoomOut.
            /// </summary>
            public const float MouseZoomFactor = 0.005f;
            public const float SnapDuration = 0.3f;
            public const float SmoothDuration = 0.7F;
            public const float ZoomOut = -68;
            public const float ZoomHome = -65;
            public const float ZoomIn = -40;
            public const float TiltFactor = 0.85f;
        }

        public static class Emoticons
        {
            public const string BaseIn = "BaseIn";
            public const string BaseOut = "BaseOut";

            public const string Cry = "Cry";
            public const string Confused = "Confused";
            public const string Pain = "Pain";
            public const string Evil = "Evil";

            public const string Sweat = "Sweat";
            public const string Money = "Money";
            public const string Power = "Power";

            public const string Flex = "Flex";
            public const string Peace = "Peace";

            public const string Default = "Default";
        }

        public static class IAP
        {
            public const string Buy = "Buy";

            public const string GooglePlayKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
            public const string GooglePlayPlatform = ".v2.c";
            public const string AppleAppStorePlatform = ".6";

            /// <summary>
            /// Display text rather than a number, with its own currency sign.
            /// </summary>
            public const string DefaultPrice = "$0.99";

            public const string Purchasing = "Purchasing...";
            /// <summary>
            /// The \n\n pair leaves one blank line between the failure line and the retry line.
            /// </summary>
            public const string Error = "Purchasing failed :(\n\nPlease try again";

            public const string Restoring = "Restoring...";
            public const string RestoreError = "Restore failed :(\n\nPlease try again";
        }

        public static class Input
        {
            public const string Horizontal = "Horizontal";
            public const string Vertical = "Vertical";
            public const string Menu = "Menu";
            public const string Pause = "Pause";
            public const string Submit = "Submit";
        }

        public static class Layers
        {
            /// <summary>
            /// 0 and 5 are Unity's built-in Default and UI layers; 8 to 11 lie in the user-defined
            /// range, which starts at 8.
            /// </summary>
            public const int Default = 0;
            public const int UI = 5;
            public const int Character = 8;
            public const int Hidden = 9;
            public const int UIHidden = 10;
            public const int UIShare = 11;
        }

        public static class Mixer
        {
            public const string MusicVolume = "MusicVolume";
            public const string SoundVolume = "SoundVolume";
            public const string GameVolume = "GameVolume";
            public const string SoundFrequency = "SoundFilterFrequency";
            public const string MusicFrequency = "MusicFilterFrequency";
            /// <summary>
            /// Mute at -80 is far below the other values; AllFrequency 22000 is about 26 times
            /// LowFrequency 850.
            /// </summary>
            public const float Mute = -80;
            public const float AllFrequency = 22000;
            public const float LowFrequency = 850;
            public const float FadeDuration = 2;
        }

        public static class Movement
        {
            public const float JumpHeight = .4f;
            public const float JumpDuration = .25f;
            public const float SpawnDuration = .5f;
            public const int SwipeJumpBuffer = 2;
            public const float BoostFactor = 0.9f;
        }

        public static class Settings
        {
            /// <summary>
            /// BatterySaveFPS is half of FPS; FixedDeltaTime .02 gives 1 / .02 = 50 fixed steps per
            /// second.
            /// </summary>
            public const int FPS = 60;
            public const int BatterySaveFPS = 30;
            public const float FixedDeltaTime = .02f;
        }

        public static class Share
        {
            /// <summary>
            /// The leading slash lets this be appended to a folder path without adding a separator.
            /// </summary>
            public const string ImageFileName = "/share.png";
            public const string EveryplayFeedPath = "/feed/game";

            public const int MinRateCount = 20;
            public const int RateCount = 10;
        }

        public static class SortingLayers
        {
            public const string Default = "Default";
            public const string Background = "Background";
            public const string Character = "Character";
            public const string UI = "UI";
            public const string Landscape = "Landscape";
        }

        public static class Storage
        {
            public const float StorageFrequency = 5;
        }

        public static class StorageKeys
        {
            public const string TopScore = "TopScore";
            public const string TopScoreAdventure = "TopScoreAdventure";
            public const string LastGiftCollected = "LastGiftCollected";
            public const string NextGiftDuration = "NextGiftDuration";
            public const string Gold = "Gold";
            public const string Character = "Character";
            public const string PlayCount = "PlayCount";
            public const string AutoRecord = "AutoRecord";
            public const string Sound = "Sound";
            public const string Music = "Music";
            public const string BatterySaver = "BatterySaver";
            public const string ArtifactHint = "ArtifactHint";
            public const string Reminders = "Reminders";
            public const string BagHint = "BagHint";
            public const string GoblinBagHint = "GoblinBagHint";
            public const string ChestHint = "ChestHint";
            public const string LethalHint = "LethalHint";
            public const string TowerHint = "TowerHint";
            public const string FireFlyHint = "FireFlyHint";
            public const string Tutorial = "Tutorial";
            public const string Rated = "Rated";
            public const string BossTutorial = "BossTutorial";
            public const string LuckyDrawTutorial = "LuckyDrawTutorial";
            public const string AdsTutorial = "AdsTutorial";
            public const string LeaderboardTutorial = "LeaderboardTutorial";
            public const string AdventureTutorial = "AdventureTutorial";
            public const string GameMode = "GameMode";
            public const string LevelSelectTutorial = "LevelSelectTutorial";
        }

        public static class Tags
        {
            public const string UIBlock = "UIBlock";
        }

        public static class Text
        {
            public const string Unlocked = "You've unlocked";

            public const string Share1 = "I got ";
            public const string Share2 = " points playing as ";
            public const string Share3 = " in #SkyHopSaga!";

            public const char PauseIcon = 'װ';

            public const string Retry = "Retry ";

            public const string NewTopScore = "New\nTop Score!";
            public const string BossDefeated = "\nDefeated!";
            public const string SpawnBoss = "Beware!!";
            public const string LuckyDrawAvailable = "Get Gift!";
            public const string CoinsTillLuckyDraw = "© till Gift";
            public const string Coins = "©";
            public const string Space = " ";
            public const string SmallSpace = "¯";

            /// <summary>
            /// D2 is a standard .NET integer format that pads to at least two digits: 5 becomes 05,
            /// and 12 stays 12.
            /// </summary>
            public const string ChestLockedLeadingZero = "D2";
            public const string ChestLocked = "ȸ¯";

            public const string Colon = ":";
            public const string Exclamation = "!";
            public const string Percentage = "%";

            public const string Adventure = "Adventure";
            public const string AdventureTVOS = "Adventure ►/װ";

            public const string Challenge = "Challenge";
            public const string ChallengeTVOS = "Challenge ►/װ";

            public const string ChestNotificationBody = "A Treasure Chest has been unlocked! Open it in game to collect your reward!";
        }

        public static class Tutorial
        {
            public const float TutorialContinueDelay = 2;
            public const string Collect = "Collect";
            /// <summary>
            /// Equals CollectArtifact + "0" + CollectArtifactTotal, the zero-progress form of the
            /// same text.
            /// </summary>
            public const string CollectArtifactDefault = "Collect 0/3";
            public const string CollectArtifact = "Collect ";
            public const string CollectArtifactTotal = "/3";

            public const string Danger = "Danger!";
            public const string PowerUp = "Power Up!";

            public const string LuckyDrawTip = "You've collected over 100\u00A9!\nVisit the Lucky Draw for a mystery gift!";
            public const string HomeTip = "Visit the Sky Hop Inn to browse, change, and purchase new characters!";
            public const string BossTip = "Use dragons and other dangers in the level to defeat the boss!";
            public const string AdsTip = "Check out other cool games on the TV and be rewarded with coins!";
            public const string LeaderboardTip = "Compare your top score with friends and other players at the leaderboard!";
            public const string AchievementsTip = "Looking for a challenge? Check out achievements and your progress here!";
            /// <summary>
            /// The compiler joins the two literals, so the tip is still a single const string.
            /// </summary>
            public const string ArtifactsTip = "Collect all " 
                + "3 pieces of artifacts to progress to the next level!";
            public const string AdventureTip = "Switch to adventure mode to fight epic bosses and earn greater rewards!\nYou can even retry a level when you die!";
            public const string LevelSelectTip = "Hop on the Zeppelin to continue from any Boss you have beaten in Adventure mode!";
        }
    }
}
