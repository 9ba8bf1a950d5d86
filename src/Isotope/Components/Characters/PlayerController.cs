/*
 * Turns swipes and arrow keys into player jumps and blocks them during menus and outside play.
 * Several screen-open events lock input and discard buffered swipes, and the matching close events
 * unlock it, some with a hop left or right. While a jump is in progress, up to two swipes are
 * buffered, and each jump that ends alive consumes the oldest one. It also passes character
 * switches, power-ups, collectables and expressions to the Player component on the same
 * GameObject.
 */
using System.Collections;

using UnityEngine;
using Isotope.Components.Managers;
using Isotope.Components.PowerUps;
using Isotope.Components.Tiling;
using Isotope.Data.Assets;
using Isotope.Data.EventData.Gesture;
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using Isotope.Components.Collectables;

namespace Isotope.Components.Characters
{
    public class PlayerController : BaseComponent
    {
        public GameObject LogObject;

        /// <summary>
        /// Awake finds this with GetComponent, so a Player must be on the same GameObject.
        /// </summary>
        protected Player Player;
        protected PowerUp PowerUp;

        /// <summary>
        /// Number of valid entries at the front of _swipeBuffer, from 0 to 2.
        /// </summary>
        private int _swipesBuffered;

        private bool _lockPlayer;

        /// <summary>
        /// Entries are allocated once in Awake, and afterwards only their SwipeDelta is
        /// overwritten. Because of this, key presses can reuse KeySwipeGestureData without sharing
        /// an object with the buffer.
        /// </summary>
        private SwipeGestureData[] _swipeBuffer = new SwipeGestureData[2];
        private SwipeGestureData KeySwipeGestureData = new SwipeGestureData();

        private bool PlayerHasControl
        {
            get
            {
                // All three conditions must hold, so a menu lock, a pause or death each takes away
                // control.
                return _lockPlayer == false && GameManager.Instance.PauseState == PauseState.Playing && Player.IsAlive == true;
            }
        }

        protected override void Awake()
        {
            base.Awake();

            Player = GetComponent<Player>();

            for (int i = 0; i < _swipeBuffer.Length; i++)
            {
                _swipeBuffer[i] = new SwipeGestureData();
            }
            
            // Runs before any event arrives, so the buffer count starts at 0.
            GameReset();
        }

        private static int[] EventTypes = new int[]
        {
            Events.Game.SpawnPlayer,
            Events.Game.Reset,
            Events.Gestures.Swipe,
            Events.Keys.Up,
            Events.Keys.Down,
            Events.Keys.Left,
            Events.Keys.Right,
            Events.Ads.Load,
            Events.Ads.Finish,
            Events.Social.LeaderboardStart,
            Events.Social.LeaderboardFinish,
            Events.Social.AchievementsStart,
            Events.Social.AchievementsFinish,
            Events.UI.StartCharacterSelect,
            Events.UI.FinishCharacterSelect,
            Events.UI.ShowRecordingMenu,
            Events.UI.HideRecordingMenu,
            Events.UI.ShowOptions,
            Events.UI.HideOptions,
            Events.Player.SwitchCharacter,
            Events.Gift.Start,
            Events.Gift.Finish,
            Events.Gift.NoMoney,
            Events.PowerUps.Collect,
            Events.Collectable.Collect,
            Events.Player.DefeatedBoss,
            Events.Game.NewTopScore,
            Events.Tutorial.StartTutorial,
            Events.Tutorial.FinishTutorial,
            Events.UI.OpenLevelSelect,
            Events.UI.CloseLevelSelect,
            Events.UI.SelectLevel
        };

        public override void SubscribeEvents()
        {
            EventManager.Global.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            // The base handler runs first, then this switch.
            base.OnEvent(eventName, data);

            switch (eventName)
            {
                case Events.Game.Reset:
                    GameReset();
                    break;
                case Events.Game.SpawnPlayer:
                    SpawnPlayer((Vector3)data);
                    break;
                case Events.Gestures.Swipe:
                    OnSwipe((SwipeGestureData)data);
                    break;
                case Events.Keys.Up:
                    // All keys share one delta holder. OnSwipe copies the delta rather than
                    // keeping the object, so the next key press cannot change a buffered swipe.
                    KeySwipeGestureData.SwipeDelta = Vector2.up;
                    OnSwipe(KeySwipeGestureData);
                    break;
                case Events.Keys.Down:
                    KeySwipeGestureData.SwipeDelta = Vector2.down;
                    OnSwipe(KeySwipeGestureData);
                    break;
                case Events.Keys.Left:
                    KeySwipeGestureData.SwipeDelta = Vector2.left;
                    OnSwipe(KeySwipeGestureData);
                    break;
                case Events.Keys.Right:
                    KeySwipeGestureData.SwipeDelta = Vector2.right;
                    OnSwipe(KeySwipeGestureData);
                    break;
                case Events.UI.ShowOptions:
                case Events.UI.OpenLevelSelect:
                case Events.Social.LeaderboardStart:
                case Events.Social.AchievementsStart:
                case Events.UI.StartCharacterSelect:
                case Events.Ads.Load:
                case Events.UI.ShowRecordingMenu:
                case Events.Tutorial.StartTutorial:
                case Events.Gift.Start:
                    // Locking also discards buffered swipes, so nothing queued before a menu
                    // opened runs after it closes.
                    _lockPlayer = true;
                    _swipesBuffered = 0;
                    break;
                // These events unlock input and hop the hero left. Ads.Finish also plays "Money".
                case Events.Social.LeaderboardFinish:
                case Events.Social.AchievementsFinish:
                    _lockPlayer = false;
                    StartCoroutine(Player.Jump(Vector3.left));
                    break;
                case Events.Ads.Finish:
                    _lockPlayer = false;
                    StartCoroutine(Player.Jump(Vector3.left));
                    Player.LocalEventManager.Fire(Events.Player.Express, "Money");
                    break;
                // These events unlock input and hop the player right.
                case Events.UI.CloseLevelSelect:
                case Events.UI.FinishCharacterSelect:
                case Events.Gift.Finish:
                    _lockPlayer = false;
                    StartCoroutine(Player.Jump(Vector3.right));
                    break;
                // These events unlock input without moving the player.
                case Events.UI.HideOptions:
                case Events.UI.SelectLevel:
                case Events.UI.HideRecordingMenu:
                case Events.Tutorial.FinishTutorial:
                    _lockPlayer = false;
                break;
                case Events.Player.SwitchCharacter:
                    SwitchCharacter(data as CharacterAsset);
                    break;
                case Events.PowerUps.Collect:
                    CollectPowerUp(data as PowerUpAsset);
                    break;
                case Events.Collectable.Collect:
                    Collect(data as Collectable);
                break;
                case Events.Gift.NoMoney:
                    Player.LocalEventManager.Fire(Events.Player.Express, "Cry");
                break;
                case Events.Game.NewTopScore:
                case Events.Player.DefeatedBoss:
                    // The expression plays only while the player is alive.
                    if (Player.IsAlive)
                    {
                        Player.LocalEventManager.Fire(Events.Player.Express, "Peace");
                    }
                break;
            }
        }

        private void SwitchCharacter(CharacterAsset characterAsset)
        {
            Player.LocalEventManager.Fire(Events.Player.SetCharacterAsset, characterAsset);
        }

        protected void GameReset()
        {
            // _lockPlayer keeps its value; only the character and the buffer count are reset.
            Player.ResetCharacter();
            _swipesBuffered = 0;
        }

        protected void SpawnPlayer(Vector3 position)
        {
            StartCoroutine(Player.Spawn(position));
        }

        protected void OnSwipe(SwipeGestureData swipe)
        {
            if (PlayerHasControl)
            {
                if (Player.IsJumping)
                {
                    // Beyond two swipes, the newest one overwrites the last slot, so swipes A, B
                    // and C during one jump leave [A, C].
                    if (_swipesBuffered < 2)
                    {
                        _swipeBuffer[_swipesBuffered].SwipeDelta = swipe.SwipeDelta;
                        _swipesBuffered++;
                    }
                    else
                    {
                        _swipeBuffer[_swipeBuffer.Length - 1].SwipeDelta = swipe.SwipeDelta;
                    }
                }
                else
                {
                    StartCoroutine(Jump(GetJumpDirection(swipe)));
                }
            }
        }

        protected IEnumerator Jump(Vector3 direction, float boost = 1f)
        {
            // Before the game has started, a jump is allowed only onto a tiled position. Once the
            // phase is Started, any direction is attempted.
            if (GameManager.Instance.GamePhase != GamePhase.Started && !TileManager.Instance.IsPositionTiled(Player.SnapPosition + direction))
            {
                yield break;
            }

            yield return StartCoroutine(Player.Jump(direction, boost));

            // Buffered swipes chain this way: each jump that ends with the player alive starts the
            // next buffered one.
            if (Player.IsAlive)
            {
                CheckSwipeBuffer();
            }
        }

        protected Vector3 GetJumpDirection(SwipeGestureData swipe)
        {
            var angle = swipe.SwipeDelta.GetAngle();

            // Angles within the three quadrant ranges map to forward, left and back. Any angle
            // outside them becomes right.
            if (angle > Constants.UI.SwipeAngleQuad1 && angle <= Constants.UI.SwipeAngleQuad2)
            {
                return Vector3.forward;
            }
            else if (angle > Constants.UI.SwipeAngleQuad2 && angle <= Constants.UI.SwipeAngleQuad3)
            {
                return Vector3.left;
            }
            else if (angle >= Constants.UI.SwipeAngleQuad3 && angle <= Constants.UI.SwipeAngleQuad4)
            {
                return Vector3.back;
            }
            else
            {
                return Vector3.right;
            }
        }

        protected void CheckSwipeBuffer()
        {
            if (PlayerHasControl && _swipesBuffered > 0)
            {
                // Buffered jumps use a boost of 0.9. The front entry is consumed and later ones
                // shift down, so [A, C] with a count of 2 becomes a count of 1 with C at the
                // front.
                StartCoroutine(Jump(GetJumpDirection(_swipeBuffer[0]), 0.9f));

                for (int i = 0; i < (_swipeBuffer.Length - 1); i++)
                {
                    _swipeBuffer[i].SwipeDelta = _swipeBuffer[i + 1].SwipeDelta;
                }

                _swipesBuffered--;
            }
        }

        protected void CollectPowerUp(PowerUpAsset powerUpAsset)
        {
            if (Player.IsAlive)
            {
                // Power-ups collected while dead are dropped. The pooled instance receives its
                // asset before it is handed to the player.
                var pooledPowerUp = ComponentManager.Instance.GetPooledComponent<PowerUp>(PoolableType.PowerUp);
                pooledPowerUp.LocalEventManager.Fire(Events.PowerUps.SetPowerUpAsset, powerUpAsset);
                Player.LocalEventManager.Fire(Events.Player.PowerUp, pooledPowerUp);
            }
        }

        protected void Collect(Collectable collectable)
        {
            Player.LocalEventManager.Fire(Events.Player.CollectedItem, collectable.CollectableType);
        }
    }
}
