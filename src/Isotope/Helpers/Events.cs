using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Namespace contatining enumerators and constants for events in this project
/// </summary>
namespace Isotope.Helpers
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public static class
        Events
    {
        #region AdsConstants

        /// <summary>
        /// Contains event strings for communication between ad components
        /// </summary>
        public static class
            Ads
        {
            /// <summary>
            /// The event name used to request loading a new ad
            /// </summary>
            public const int
                Load = 70001;

            /// <summary>
            /// The EVENT to play an ad
            /// </summary>
            public const int
                Start = 70002;

            /// <summary>
            /// Event when ad finishes playing
            /// </summary>
            public const int
                Finish = 70003;

            /// <summary>
            /// RetryAdLoad and RetryAdFinish continue the Ads block after Finish (70003). The block
            /// stays clear of Social, which starts at 71001.
            /// </summary>
            public const int RetryAdLoad = 70004;

            public const int RetryAdFinish = 70005;
        }

        #endregion

        #region CameraConstants

        /// <summary>
        /// Contains event strings for communication between camera components
        /// </summary>
        public static class
            Camera
        {
            /// <summary>
            /// The EVENT keyword that is used to refer to events related to snapping the camera position to a destination
            /// </summary>
            public const int
                SnapTo = 22001;

            /// <summary>
            /// The EVENT keyword that is used to refer to events that instruct the camera to start  following the player
            /// </summary>
            public const int
                ResumeChase = 22002;

            /// <summary>
            /// The camera block continues after ResumeChase (22002); a new camera id takes 22006,
            /// the next free number.
            /// </summary>
            public const int ZoomTo = 22003;
            public const int TiltToPoint = 22004;
            public const int ResetTilt = 22005;
        }

        #endregion

        #region CollectableConstants

        /// <summary>
        /// Contains event strings for communication between collectable components
        /// </summary>
        public static class
            Collectable
        {
            /// <summary>
            /// The EVENT keyword that is used to refer to events when the collectable has managed to trigger a rule to initiate collecting
            /// </summary>
            public const int
                Collect = 40001;

            /// <summary>
            /// The EVENT keyword that is used to refer to events the collect animation has finished playing
            /// </summary>
            public const int
                CollectComplete = 40002;

            /// <summary>
            /// Event to set the artifact asset to something
            /// </summary>
            public const int
                SetArtifactIndex = 40003;

            /// <summary>
            /// Event to signal an artifact has been collected
            /// </summary>
            public const int
                CollectArtifact = 40004;

            /// <summary>
            /// Event to signal that a new collectable has been spawned.
            /// </summary>
            public const int
                Spawn = 40005;
        }

        #endregion

        #region DragonConstants

        /// <summary>
        /// Contains event strings for communication between dragon components
        /// </summary>
        public static class
            Dragon
        {
            /// <summary>
            /// Dragon ids sit in 3200x, after Player's 3000x and Ghost's 3100x; a new dragon id
            /// takes 32004.
            /// </summary>
            public const int SetDragonData = 32001;

            public const int
                Attack = 32002;

            public const int
                CastPoint = 32003;
        }

        #endregion

        #region EmoticonConstants

        /// <summary>
        /// Contains event strings for communication between emoticon components
        /// </summary>
        public static class
            Emoticons
        {
            /// <summary>
            /// Event for an emoting episode
            /// </summary>
            public const int
                Express = 61001;

            /// <summary>
            /// Event for showing a certain sprite emote
            /// </summary>
            public const int
                Show = 61002;

            /// <summary>
            /// Emoticon finished playing
            /// </summary>
            public const int
                Finish = 61003;
        }

        #endregion

        #region ExplosionConstants

        /// <summary>
        /// Contains event strings for communication between explosion components
        /// </summary>
        public static class
            Explosion
        {
            /// <summary>
            /// Event to spawn an explosion prefab
            /// </summary>
            public const int
                Spawn = 60101;

            /// <summary>
            /// An event to signal an explosion with another entity
            /// </summary>
            public const int
                Collide = 60102;

            /// <summary>
            /// Destroy now
            /// </summary>
            public const int
                Destroy = 60103;
        }

        #endregion

        #region FireFlyConstants

        /// <summary>
        /// Contains event strings for communication between firefly components
        /// </summary>
        public static class
            FireFly
        {
            /// <summary>
            /// Event to send data to corresponding component.
            /// </summary>
            public const int
                SetFireFlyAsset = 42001;

            /// <summary>
            /// Event to have firefly collected and removed
            /// </summary>
            public const int
                Destroy = 42002;
        }

        #endregion

        #region GameConstants

        /// <summary>
        /// Contains event strings for communication between game components
        /// </summary>
        public static class
            Game
        {
            /// <summary>
            /// Resets the game
            /// </summary>
            public const int
                Reset = 10001;

            /// <summary>
            /// Returns to the home screen
            /// </summary>
            public const int
                Home = 10002;

            /// <summary>
            /// Home screen is ready to start game
            /// </summary>
            public const int
                HomeReady = 10003;

            /// <summary>
            /// Home screen has been left
            /// </summary>
            public const int
                HomeLeft = 10004;

            /// <summary>
            /// Start the game
            /// </summary>
            public const int
                Start = 10005;

            /// <summary>
            /// Update the score with an amount
            /// </summary>
            public const int
                UpdateScore = 10006;

            /// <summary>
            /// A new level has been reached (score)
            /// </summary>
            public const int
                LevelUp = 10007;

            /// <summary>
            /// A delegation to modify gold
            /// </summary>
            public const int
                ModifyGold = 10008;

            /// <summary>
            /// Event to signal to spawn the player in
            /// </summary>
            public const int
                SpawnPlayer = 10009;

            /// <summary>
            /// Character has been defeated
            /// </summary>
            public const int
                Defeat = 10010;

            /// <summary>
            /// Pause the game
            /// </summary>
            public const int
                Pause = 10011;

            /// <summary>
            /// Resume the game
            /// </summary>
            public const int
                Resume = 10013;

            /// <summary>
            /// Start the actual gameplay (the chase)
            /// </summary>
            public const int
                Play = 10014;

            /// <summary>
            /// Signals to spawn the boss
            /// </summary>
            public const int
                SpawnBoss = 10015;

            /// <summary>
            /// A message to the tutorial flow
            /// </summary>
            public const int
                Tutorial = 10016;

            /// <summary>
            /// A new topscore has been reached
            /// </summary>
            public const int
                NewTopScore = 10017;

            /// <summary>
            /// Freezing world
            /// </summary>
            public const int
                Freeze = 10018;

            /// <summary>
            /// Unfreezing world
            /// </summary>
            public const int
                Unfreeze = 10019;

            /// <summary>
            /// Slow down world
            /// </summary>
            public const int
                TimeScale = 10020;

            /// <summary>
            /// Continue the game (adventure mode)
            /// </summary>
            public const int
                Continue = 10021;
            /// <summary>
            /// Retry the game
            /// </summary>
            public const int Retry = 10022;
            /// <summary>
            /// Game ids run from 10001 with 10012 unused. ChangeGameMode, Focus, Load and Clean take
            /// the numbers after Retry (10022), so a new game id takes 10027.
            /// </summary>
            public const int ChangeGameMode = 10023;
            public const int Focus = 10024;
            /// <summary>
            /// The world loads again after a reset (continue or retry)
            /// </summary>
            public const int Load = 10025;
            /// <summary>
            /// The run's values start clean (home load and retry)
            /// </summary>
            public const int Clean = 10026;
        }

        #endregion

        #region GesturesConstants

        /// <summary>
        /// Contains event strings for communication between gesture recogniser(s)
        /// </summary>
        public static class
            Gestures
        {
            /// <summary>
            /// Start of a touch event
            /// </summary>
            public const int
                TouchStart = 50001;

            /// <summary>
            /// Touch has ceased (ended)
            /// </summary>
            public const int
                TouchEnd = 50002;

            /// <summary>
            /// Touch movement
            /// </summary>
            public const int
                TouchMove = 50003;

            /// <summary>
            /// Detected a swipe gesture
            /// </summary>
            public const int
                Swipe = 50004;

            /// <summary>
            /// Detected a tap gesture
            /// </summary>
            public const int
                Tap = 50005;
        }

        #endregion

        #region GhostConstants

        /// <summary>
        /// Contains event strings for communication between ghost components
        /// </summary>
        public static class
            Ghost
        {
            /// <summary>
            /// Event to give a ghost data
            /// </summary>
            public const int
                SetGhostData = 31001;

            /// <summary>
            /// An event to signal the ghost will explode
            /// </summary>
            public const int
                Explode = 31002;

            /// <summary>
            /// Event to laugh!
            /// </summary>
            public const int
                Laugh = 31003;
        }

        #endregion

        #region GiftEvents

        /// <summary>
        /// Contains event strings for communication between gift components
        /// </summary>
        public static class
            Gift
        {
            /// <summary>
            /// Event to start playing gift animation
            /// </summary>
            public const int
                Start = 72001;

            /// <summary>
            /// Event when gift items are shuffling around
            /// </summary>
            public const int
                Shuffle = 72002;

            /// <summary>
            /// Event when the lucky one is revealed
            /// </summary>
            public const int
                Reveal = 72003;

            /// <summary>
            /// Event when gift box opens
            /// </summary>
            public const int
                RevealStart = 72004;

            /// <summary>
            /// Event when leaving the gift box reveal area
            /// </summary>
            public const int
                RevealFinish = 72005;

            /// <summary>
            /// Event when gift process is over / finished playing
            /// </summary>
            public const int
                Finish = 72006;

            /// <summary>
            /// Not enough money to go on the gift game
            /// </summary>
            public const int NoMoney = 72007;
        }

        #endregion

        #region IAPConstants

        /// <summary>
        /// Contains event strings for communication between IAP components
        /// </summary>
        public static class
            IAP
        {
            /// <summary>
            /// Game has begun a purchase
            /// </summary>
            public const int
                StartPurchase = 73001;

            /// <summary>
            /// Game purchase has been completed
            /// </summary>
            public const int
                CompletePurchase = 73002;

            /// <summary>
            /// The game purchase failed
            /// </summary>
            public const int
                FailPurchase = 73003;

            /// <summary>
            /// The game will begin restore process
            /// </summary>
            public const int
                StartRestore = 73004;

            /// <summary>
            /// The game restore failed
            /// </summary>
            public const int
                FailRestore = 73005;

            /// <summary>
            /// The game restore completed
            /// </summary>
            public const int
                CompleteRestore = 73006;
        }

        #endregion
        
        #region InitConstants

        /// <summary>
        /// Contains event strings for controlling app initialisation flow
        /// </summary>
        public static class
            Init
        {
            /// <summary>
            /// Starts the pool initialisation
            /// </summary>
            public const int
                Pool = 90001;

            /// <summary>
            /// Marks end of pool initialisation
            /// </summary>
            public const int
                PoolFinish = 90002;

            /// <summary>
            /// Starts the character initialisation
            /// </summary>
            public const int
                Characters = 90003;

            /// <summary>
            /// Marks the end of character initialisation
            /// </summary>
            public const int
                CharactersFinish = 90004;

            /// <summary>
            /// Starts the ads initialisation
            /// </summary>
            public const int
                Ads = 90005;

            /// <summary>
            /// Marks the end of ads initialisation
            /// </summary>
            public const int
                AdsFinish = 90006;

            /// <summary>
            /// Starts the social initialisation
            /// </summary>
            public const int
                Social = 90007;

            /// <summary>
            /// Marks the end of social initialisation
            /// </summary>
            public const int
                SocialFinish = 90008;
        }

        #endregion

        #region KeyBoardConstants

        /// <summary>
        /// Contains event strings for communication between keyboard recogniser(s)
        /// </summary>
        public static class
            Keys
        {
            /// <summary>
            /// Detected swipe up
            /// </summary>
            public const int
                Up = 51001;

            /// <summary>
            /// Detected swipe down
            /// </summary>
            public const int
                Down = 51002;

            /// <summary>
            /// Detected swipe left
            /// </summary>
            public const int
                Left = 51003;

            /// <summary>
            /// Detected swipe right
            /// </summary>
            public const int
                Right = 51004;

            /// <summary>
            /// Detected the back / menu key
            /// </summary>
            public const int
                Menu = 51005;

            /// <summary>
            /// Detected the space key
            /// </summary>
            public const int
                Pause = 51006;

            /// <summary>
            /// Detected an enter key
            /// </summary>
            public const int
                Submit = 51007;
        }

        #endregion

        #region OptionsConstants

        /// <summary>
        /// Contains event strings for communication between options components
        /// </summary>
        public static class
            Options
        {
            /// <summary>
            /// To set auto recording in the player prefs
            /// </summary>
            public const int
                AutoRecord = 81001;

            /// <summary>
            /// To set sound play status
            /// </summary>
            public const int
                Sound = 81002;

            /// <summary>
            /// To set music play status
            /// </summary>
            public const int
                Music = 81003;

            /// <summary>
            /// To set battery saver mode
            /// </summary>
            public const int
                BatterySaver = 81004;

            /// <summary>
            /// Set reminders mode
            /// </summary>
            public const int
                Reminders = 81005;
        }

        #endregion

        #region PlayerConstants

        /// <summary>
        /// Contains event strings for communication between player components
        /// </summary>
        public static class
            Player
        {
            /// <summary>
            /// The event that is used to notify the listener that the player has been moved
            /// </summary>
            public const int
                Moved = 30001;

            /// <summary>
            /// The event that is used to notify the listener that the player has fallen to their doom
            /// </summary>
            public const int
                Fall = 30002;

            /// <summary>
            /// The event to signal a start to a jump transition
            /// </summary>
            public const int
                Jump = 30003;

            /// <summary>
            /// The event to signal an end to a jump transition
            /// </summary>
            public const int
                JumpEnd = 30004;

            /// <summary>
            /// The EVENT keyword used to refer to data ready from facing forward component 
            /// </summary>
            public const int
                Face = 30005;

            /// <summary>
            /// The event that is used to refer to a player death
            /// </summary>
            public const int
                Death = 30006;

            /// <summary>
            /// Event to start spawning transition
            /// </summary>
            public const int
                Spawn = 30007;

            /// <summary>
            /// Start attack
            /// </summary>
            public const int
                Attack = 30008;

            /// <summary>
            /// Attack end
            /// </summary>
            public const int
                AttackEnd = 30009;

            /// <summary>
            /// Start positioning player again
            /// </summary>
            public const int
                Reset = 30010;

            /// <summary>
            /// The event type to signal trigger of player death sequence
            /// </summary>
            public const int
                PlayerDeath = 30011;

            /// <summary>
            /// The event to set the character asset prefab
            /// </summary>
            public const int
                SetCharacterAsset = 30012;

            /// <summary>
            /// The event to show a highlight of the player
            /// </summary>
            public const int Highlight = 30013;

            /// <summary>
            /// Remove highlight
            /// </summary>
            public const int Unhighlight = 30014;

            /// <summary>
            /// Change player character
            /// </summary>
            public const int SwitchCharacter = 30015;

            /// <summary>
            /// Tint player character
            /// </summary>
            public const int Tint = 30016;

            /// <summary>
            /// Remove tint
            /// </summary>
            public const int UnTint = 30017;

            /// <summary>
            /// Player has taken damage (projectile)
            /// </summary>
            public const int TakeDamage = 30018;

            /// <summary>
            /// Player has collected a power up
            /// </summary>
            public const int PowerUp = 30019;

            /// <summary>
            /// Player killed event for telemetry
            /// </summary>
            public const int DeathShot = 30020;

            /// <summary>
            /// Player has killed an enemy
            /// </summary>
            public const int KilledPlayer = 30021;

            /// <summary>
            /// Player has collected a collectable
            /// </summary>
            public const int CollectedItem = 30022;

            /// <summary>
            /// Player express item is collected
            /// </summary>
            public const int Express = 30023;

            /// <summary>
            /// Set boss asset for adventure mode
            /// </summary>
            public const int SetBossAsset = 30024;

            /// <summary>
            /// A boss battle has been won
            /// </summary>
            public const int DefeatedBoss = 30025;

            /// <summary>
            /// A player has hit the boss
            /// </summary>
            public const int HitBoss = 30026;

            /// <summary>
            /// The player has collided with something
            /// </summary>
            public const int PlayerCollide = 30027;

            /// <summary>
            /// The goblin throws its bag as its attack ends
            /// </summary>
            public const int ThrowBag = 30028;
        }

        #endregion

        #region PowerUpsConstants

        /// <summary>
        /// Contains event strings for communication between PowerUps components
        /// </summary>
        public static class
            PowerUps
        {
            /// <summary>
            /// Event to know PowerUps has been collected by player
            /// </summary>
            public const int
                Collect = 41001;

            /// <summary>
            /// Event to set asset
            /// </summary>
            public const int
                SetPowerUpAsset = 41002;

            /// <summary>
            /// Event to spawn a power up
            /// </summary>
            public const int
                Spawn = 41003;

            /// <summary>
            /// Event to destroy PowerUps
            /// </summary>
            public const int
                Destroy = 41004;

            /// <summary>
            /// Event to know PowerUps is expiring!
            /// </summary>
            public const int
                WarnExpiry = 41005;
        }

        #endregion

        #region ProjectileConstants

        /// <summary>
        /// Contains event strings for communication between projectile components
        /// </summary>
        public static class
            Projectile
        {
            /// <summary>
            /// The event that is used to refer to projectile launching
            /// </summary>
            public const int
                Launch = 60001;

            /// <summary>
            /// An event to signal a projectile has collided with something
            /// </summary>
            public const int
                Collide = 60002;

            /// <summary>
            /// Destroy now
            /// </summary>
            public const int
                Destroy = 60003;

            /// <summary>
            /// Finished destroying
            /// </summary>
            public const int
                FinishDestroy = 60004;

            /// <summary>
            /// The projectile has hit a lethal tile and fizzled
            /// </summary>
            public const int
                Fizzle = 60005;

            /// <summary>
            /// Projectile is below the ground, whether a tile is there or not
            /// </summary>
            public const int
                BelowGround = 60006;
        }

        #endregion

        #region SocialEvents

        /// <summary>
        /// Contains event strings for communication between social components
        /// </summary>
        public static class
            Social
        {
            /// <summary>
            /// Event to start displaying leaderboard
            /// </summary>
            public const int
                LeaderboardStart = 71001;

            /// <summary>
            /// Event when leaving leaderboard
            /// </summary>
            public const int
                LeaderboardFinish = 71002;

            /// <summary>
            /// Event to start displaying achievements
            /// </summary>
            public const int
                AchievementsStart = 71003;

            /// <summary>
            /// Event when leaving achievements
            /// </summary>
            public const int
                AchievementsFinish = 71004;
        }

        #endregion

        #region TileEvents

        /// <summary>
        /// Contains event strings for communication between tile components
        /// </summary>
        public static class
            Tiles
        {
            /// <summary>
            /// The EVENT keyword used to refer to animating a tile when appearing
            /// </summary>
            public const int
                Activate = 20100;

            /// <summary>
            /// Event to tell tile that activating is done
            /// </summary>
            public const int
                ActivateFinish = 20101;

            /// <summary>
            /// The EVENT keyword used to refer to animating a tile for disappearing
            /// </summary>
            public const int
                Deactivate = 20002;

            /// <summary>
            /// The EVENT keyword that refers to when a tile is interacted with
            /// </summary>
            public const int
                Interact = 20003;

            /// <summary>
            /// The event that lets tiles know the interaction has started playing (to remember to finish)
            /// </summary>
            public const int
                InteractStart = 20004;

            /// <summary>
            /// The event that lets tiles know the interaction has finished
            /// </summary>
            public const int
                InteractFinish = 20005;

            /// <summary>
            /// Event to send data to corresponding component.
            /// </summary>
            public const int
                SetTileAsset = 20006;

            /// <summary>
            /// Event to send sprite data to corresponding component.
            /// </summary>
            public const int
                SetTileSpriteAsset = 20007;

            /// <summary>
            /// The event keyword used to refer to the return of a tile to its object pool.
            /// </summary>
            public const int
                Pool = 20008;

            /// <summary>
            /// The event keyword used to refer to retrying the level.
            /// </summary>
            public const int
                RetryLevel = 20009;
        }

        #endregion

        #region TutorialConstants

        /// <summary>
        /// Contains event strings for communication between tutorial components
        /// </summary>
        public static class
            Tutorial
        {
            /// <summary>
            /// A message to the game to start tutorial
            /// </summary>
            public const int
                StartTutorial = 82001;

            /// <summary>
            /// All tutorials finished
            /// </summary>
            public const int
                FinishTutorial = 82002;

            /// <summary>
            /// Boss tutorial
            /// </summary>
            public const int BossTutorial = 82003;

            /// <summary>
            /// Lucky Draw
            /// </summary>
            public const int LuckyDrawTutorial = 82004;

            /// <summary>
            /// Home Buttons
            /// </summary>
            public const int HomeTutorial = 82005;

            /// <summary>
            /// Ads
            /// </summary>
            public const int AdsTutorial = 82006;

            /// <summary>
            /// The later tutorial ids continue 8200x without gaps after AdsTutorial (82006); a new
            /// tutorial id takes 82012.
            /// </summary>
            public const int LeaderboardTutorial = 82007;
            public const int AchievementsTutorial = 82008;
            public const int ArtifactsTutorial = 82009;
            public const int AdventureTutorial = 82010;
            public const int LevelSelectTutorial = 82011;
        }

        #endregion

        #region UIConstants

        /// <summary>
        /// Contains event strings for communication between user interfaces
        /// </summary>
        public static class
            UI
        {
            /// <summary>
            /// The EVENT keyword used to refer to fade in / black background UI elements event
            /// </summary>
            public const int
                FadeIn = 80001;

            /// <summary>
            /// The EVENT keyword used to refer to instruct fade out / elegantly disappear background event 
            /// </summary>
            public const int
                FadeOut = 80002;

            /// <summary>
            /// The EVENT keyword that is used to refer to a start in character selection mode
            /// </summary>
            public const int
                StartCharacterSelect = 80003;

            /// <summary>
            /// The EVENT keyword that is used to refer to a start in character preview screen mode
            /// </summary>
            public const int
                ShowCharacterSelect = 80004;

            /// <summary>
            /// The EVENT keyword that is used to refer to hiding the character preview screen
            /// </summary>
            public const int
                HideCharacterSelect = 80005;

            /// <summary>
            /// The EVENT keyword that is used to refer to a finishing the character selection mode
            /// </summary>
            public const int
                FinishCharacterSelect = 80006;

            /// <summary>
            /// The EVENT keyword that is used to refer to when a new character is highlighted for selection
            /// </summary>
            public const int
                HighlightCharacter = 80007;

            /// <summary>
            /// The EVENT keyword that is used to refer to when the character index preview has changed
            /// </summary>
            public const int
                ShowCharacterIndex = 80008;

            /// <summary>
            /// The EVENT keyword that is used to refer to when a selection screen is showing
            /// </summary>
            public const int
                SelectCharacter = 80009;

            /// <summary>
            /// The EVENT keyword that is used to refer to when a buy character screen is showing
            /// </summary>
            public const int
                BuyCharacter = 80010;

            /// <summary>
            /// The EVENT keyword for showing the end game summary screen
            /// </summary>
            public const int
                ShowSummary = 80011;

            /// <summary>
            /// The EVENT keyword for the end game summary screen has finished showing and we will now update the scores
            /// </summary>
            public const int
                ShowSummaryComplete = 80012;

            /// <summary>
            /// The EVENT keyword for hiding the end game summary
            /// </summary>
            public const int
                HideSummary = 80013;

            /// <summary>
            /// The EVENT keyword for when the end summary screen has finished hiding
            /// </summary>
            public const int
                FinishSummary = 80014;

            /// <summary>
            /// The EVENT keyword for showing the recording menu
            /// </summary>
            public const int
                ShowRecordingMenu = 80015;

            /// <summary>
            /// The EVENT keyword for hiding the recording menu
            /// </summary>
            public const int
                HideRecordingMenu = 80016;

            /// <summary>
            /// The EVENT keyword for a change of aspect ratio for the 2d UI
            /// </summary>
            public const int
                AspectRatio = 80017;

            /// <summary>
            /// The EVENT to clean up character selection stuff between on screen or not
            /// </summary>
            public const int
                CloseCharacterSelect = 80018;

            /// <summary>
            /// Event to rate the app
            /// </summary>
            public const int
                Rate = 80019;

            /// <summary>
            /// The EVENT keyword for sharing
            /// </summary>
            public const int
                SharePhoto = 80020;

            /// <summary>
            /// The EVENT keyword for sharing videos
            /// </summary>
            public const int
                ShareVideo = 80021;

            /// <summary>
            /// The EVENT keyword for opening videos
            /// </summary>
            public const int
                OpenVideos = 80022;

            /// <summary>
            /// The EVENT keyword for displaying messages to user
            /// </summary>
            public const int
                ShowMessage = 80023;

            /// <summary>
            /// Clock ticking
            /// </summary>
            public const int
                TickTock = 80024;

            /// <summary>
            /// When an artifact gets collected, yielding a richter than normal score increase.
            /// </summary>
            public const int
                ExpandArtifact = 80025;

            /// <summary>
            /// The artifact UI element has expanded and is now back to normal.
            /// </summary>
            public const int
                CollapseArtifact = 80026;

            /// <summary>
            /// Show options window.
            /// </summary>
            public const int
                ShowOptions = 80027;

            /// <summary>
            /// Hide options window.
            /// </summary>
            public const int
                HideOptions = 80028;

            /// <summary>
            /// Display level select screen
            /// </summary>
            public const int
                OpenLevelSelect = 80029;

            /// <summary>
            /// Close level select screen
            /// </summary>
            public const int
                CloseLevelSelect = 80030;

            /// <summary>
            /// Level player selected for challenge, waiting for confirmation
            /// </summary>
            public const int
                SelectLevel = 80031;
        }

        #endregion

        #region WorldEvents

        /// <summary>
        /// Contains event strings for communication between world components
        /// </summary>
        public static class
            Worlds
        {
            /// <summary>
            /// The event to set the terrain asset to something (text tag form)
            /// </summary>
            public const int
                SetTheme = 21001;
        }

        #endregion
    }
}
