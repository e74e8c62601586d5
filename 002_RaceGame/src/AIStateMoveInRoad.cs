/*
 * Drives an AI racer while it is on the road. Each frame it picks a sideways target offset and
 * steers the real player's input toward it. Three sources set the target, in order, so each later
 * one overrides the earlier: timed random lane picks, then chasing a nearby player once contact
 * has lasted long enough, then following or dodging the closest item ahead. Trailing the main
 * player for too long hands over to FlyJudge, and leaving the road hands over to Judge. Entering
 * resets every timer and flag, and exiting releases the press input.
 */
using UnityEngine;

namespace RaceGame
{
    /// <summary>
    /// AIState:在路上跑
    /// </summary>
    internal class AIStateMoveInRoad : BaseAIState
    {
        /// <summary>
        /// Offset the AI steers toward. The car's xOffset moves toward it by a limited step each
        /// frame.
        /// </summary>
        private float _targetOffset;
        /// <summary>
        /// Seconds left before the next random lane pick. It counts down and is refilled from
        /// change_time.
        /// </summary>
        private float _lastSwitchTime;
        /// <summary>
        /// Closest item ahead, compared by reference to detect when a different item comes into
        /// range.
        /// </summary>
        private BaseItem _watchItem;
        private bool _followItem;
        /// <summary>
        /// Seconds that the player search has kept returning someone. It must pass
        /// hit_continue_time before a hit roll is made.
        /// </summary>
        private float _hitPlayerCheckTime;
        /// <summary>
        /// Sideways speed used while chasing, rolled once for each successful hit roll.
        /// </summary>
        private float _hitSpeed;
        private bool _isHitPlayer;

        /// <summary>
        /// Seconds spent continuously behind the main player by more than fly_check_distance.
        /// </summary>
        private float _behindContinueTime;

        public AIStateMoveInRoad(AgentPlayer owner) : base(owner, EAIState.MoveInRoad)
        {
        }

        private float _GetChangeTime()
        {
            // The float overload returns a value from change_time[0] to change_time[1]; for
            // example {2,4} gives 2 to 4 seconds. The array needs at least two entries.
            return Random.Range(owner.config.change_time[0], owner.config.change_time[1]);
        }

        protected override void _DoEnter(BaseAIState exitState)
        {
            base._DoEnter(exitState);
            // Starting from the current offset keeps the car from swerving on entry.
            _targetOffset = owner.realPlayer.moveInfo.xOffset;
            _lastSwitchTime = _GetChangeTime();
            _followItem = false;
            _watchItem = null;
            _hitPlayerCheckTime = 0f;
            _isHitPlayer = false;
            _behindContinueTime = 0;
        }

        protected override void _DoRunning()
        {
            base._DoRunning();
            _lastSwitchTime -= _deltaTime;
            // Touching a road border forces an immediate re-pick, so the car does not keep
            // steering into the edge.
            if (_lastSwitchTime < 0 || owner.realPlayer.hitBoarderDir != EDirType.None)
            {
                _lastSwitchTime = _GetChangeTime();
                //随机漂移方向
                _targetOffset = Random.Range(-owner.realPlayer.halfRoadWidth, owner.realPlayer.halfRoadWidth) * 0.8f;
                //概率性飞行点
                if (Random.Range(0, 100) < owner.config.auto_fly_rate)
                {
                    // Pushes the target one unit past the road edge on the side already rolled.
                    // With halfRoadWidth 5, normal picks stay within ±4, and a roll of -2 becomes
                    // -6.
                    _targetOffset = _targetOffset < 0 ? -owner.realPlayer.halfRoadWidth - 1 : owner.realPlayer.halfRoadWidth + 1;
                }
            }
            // The result decides whether the contact timer runs and whom to chase.
            var players = GlobalUnit.gameManager.SearchPlayer(owner.realPlayer, owner.realPlayer.moveInfo.moveDistance, 0.5f);
            if (players.Count > 0)
            {
                _hitPlayerCheckTime += _deltaTime;
                // The integer overload yields 0 to 99, so hit_rate 30 succeeds 30% of the time.
                // The _isHitPlayer guard stops re-rolling while a chase is on.
                if (_hitPlayerCheckTime > owner.config.hit_continue_time && !_isHitPlayer)
                {
                    //概率绑定
                    if (Random.Range(0, 100) < owner.config.hit_rate)
                    {
                        _lastSwitchTime = _GetChangeTime();
                        _isHitPlayer = true;
                        _hitSpeed = Random.Range(owner.config.hit_speed[0], owner.config.hit_speed[1]);
                    }
                    else
                    {
                        // A failed roll restarts the timer, so the next roll needs another full
                        // hit_continue_time.
                        _hitPlayerCheckTime = 0;
                    }
                }
            }
            else
            {
                // Losing contact ends any chase.
                _isHitPlayer = false;
                _hitPlayerCheckTime = 0;
            }
            if (_isHitPlayer)
            {
                // The list is non-empty here, because _isHitPlayer is cleared above whenever the
                // search finds nobody.
                _targetOffset = players[0].moveInfo.xOffset;
            }
            _CheckItem();
            _FollowItem();
            // Once the target is reached, the press is released so input stops driving the offset.
            if (Mathf.Approximately(_targetOffset, owner.realPlayer.moveInfo.xOffset))
            {
                owner.realPlayer.isPressed = false;
            }
            else
            {
                owner.realPlayer.isPressed = true;
                float moveSpeed;
                if (_isHitPlayer)
                {
                    moveSpeed = _hitSpeed * _deltaTime;
                }
                else
                {
                    // The speed is re-rolled every frame and scaled to a per-frame step.
                    // MoveTowards never overshoots: offset 0, target 3 and step 0.5 give 0.5.
                    moveSpeed = Random.Range(owner.config.x_speed[0], owner.config.x_speed[1]) * _deltaTime;
                }

                owner.realPlayer.input.targetXOffset = Mathf.MoveTowards(owner.realPlayer.moveInfo.xOffset,
                    _targetOffset, moveSpeed);
            }

            //落后主玩家超过一定距离并持续一段时间,进入飞行判断
            if (GlobalUnit.gameManager.mainPlayer.moveInfo.moveDistance - owner.realPlayer.moveInfo.moveDistance > owner.config.fly_check_distance)
            {
                // This builds up only while the gap stays above fly_check_distance, and any frame
                // back within range resets it.
                _behindContinueTime += _deltaTime;
                if (_behindContinueTime > owner.config.fly_check_time)
                {
                    // This does not return, so the road check below can replace FlyJudge with
                    // Judge in the same frame.
                    _isFinished = true;
                    _nextState = EAIState.FlyJudge;
                }
            }
            else
            {
                _behindContinueTime = 0;
            }

            if (owner.realPlayer.currentState != EPlayerState.MoveInRoad)
            {
                //这里已经不在路上了,需要再次判断
                _isFinished = true;
                _nextState = EAIState.Judge;
            }
        }

        /// <summary>
        /// For a good item, the car holds its offset if already inside the item, otherwise it heads
        /// for the item's center. For a bad item, it holds if outside, otherwise it shifts 10 units
        /// away from the side the item is on.
        /// </summary>
        private void _FollowItem()
        {
            if (_watchItem != null && _followItem)
            {
                if (_watchItem.isGood)
                {
                    if (_watchItem.CheckIsIn(owner.realPlayer.moveInfo.xOffset))
                    {
                        _targetOffset = owner.realPlayer.moveInfo.xOffset;
                    }
                    else
                    {
                        _targetOffset = _watchItem.xOffset;
                    }
                }
                else
                {
                    if (!_watchItem.CheckIsIn(owner.realPlayer.moveInfo.xOffset))
                    {
                        _targetOffset = owner.realPlayer.moveInfo.xOffset;
                    }
                    else
                    {
                        if (_watchItem.xOffset < 0)
                        {
                            _targetOffset = owner.realPlayer.moveInfo.xOffset + 10;
                        }
                        else
                        {
                            _targetOffset = owner.realPlayer.moveInfo.xOffset - 10;
                        }
                    }

                }

                // Following an item cancels any chase and refills the lane timer, so random picks
                // cannot override the item for a full interval.
                _isHitPlayer = false;
                _lastSwitchTime = _GetChangeTime();
            }
        }

        /// <summary>
        /// The follow decision is rolled only when the closest item changes, so each item gets one
        /// roll rather than one per frame. eat_good_rate or hide_bad_rate is read out of 100.
        /// </summary>
        private void _CheckItem()
        {
            var newWatchItem = GlobalUnit.gameManager.itemManager.GetCloseItem(owner.realPlayer.moveInfo.moveDistance, owner.config.forward_check_distance);
            if (newWatchItem != _watchItem)
            {
                _watchItem = newWatchItem;
                if (_watchItem != null)
                {
                    if (_watchItem.isGood)
                    {
                        _followItem = Random.Range(0, 100) < owner.config.eat_good_rate;
                    }
                    else
                    {
                        _followItem = Random.Range(0, 100) < owner.config.hide_bad_rate;
                    }
                }
                else
                {
                    _followItem = false;
                }
            }
        }

        protected override void _DoExit(BaseAIState enterState)
        {
            base._DoExit(enterState);
            // Releasing the press here means the next state does not start with input held.
            owner.realPlayer.isPressed = false;
        }
    }
}
