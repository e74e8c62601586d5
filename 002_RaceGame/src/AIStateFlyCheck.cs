/*
 * On entering, this AI state decides whether the racer jumps ahead of the main player or drops
 * behind it, measured along the main player's road distance. A percentage roll against
 * fly_front_rate chooses forward. Forward is cancelled when the main player is within
 * end_safe_distance of the road's end, or when even the shortest jump would pass that limit. Going
 * forward sets a target distance and lateral offset and switches the real player to AITargetFly.
 * Going back places it behind the main player on the road centre, sometimes with a speed-up. Both
 * paths finish inside _DoEnter and hand control back to Judge.
 */
using UnityEngine;

namespace RaceGame
{
    class AIStateFlyCheck : BaseAIState
    {
        public AIStateFlyCheck(AgentPlayer owner) : base(owner, EAIState.FlyJudge)
        {
        }

        protected override void _DoEnter(BaseAIState exitState)
        {
            base._DoEnter(exitState);
            // Random.Range with ints excludes the upper bound, so it draws 0..99 and a rate of 30
            // means a 30 percent chance.
            bool isFlyForward = Random.Range(0, 100) < owner.config.fly_front_rate;
            
            //路太短不进入的几种位置:长度小于水平安全位置&还剩X距离内发起
            if (GlobalUnit.gameManager.roadManager.totalLength 
                - GlobalUnit.gameManager.mainPlayer.moveInfo.moveDistance
                < GlobalUnit.gameManager.roadManager.config.end_safe_distance)
            {
                isFlyForward = false;
            }
            
            if (isFlyForward)
            {
                //确定向前飞
                var maxDistance = GlobalUnit.gameManager.roadManager.totalLength - GlobalUnit.gameManager.roadManager.config.end_safe_distance;
                var tempMin = GlobalUnit.gameManager.mainPlayer.moveInfo.moveDistance + owner.config.fly_front_distance[0];
                
                //如果只剩下X距离就发起,直接降检测为检测向后飞
                if (maxDistance < tempMin)
                {
                    isFlyForward = false;
                }
                else
                {
                    var tempMax = GlobalUnit.gameManager.mainPlayer.moveInfo.moveDistance + owner.config.fly_front_distance[1];
                    tempMax = Mathf.Min(tempMax, maxDistance);
                    // Example: with totalLength 1000, end_safe_distance 100, the main player at
                    // 700 and fly_front_distance [50,150], maxDistance is 900, tempMin is 750 and
                    // tempMax is min(850, 900) = 850, so the target lands between 750 and 850.
                    float flyDistance = Random.Range(tempMin, tempMax);
                    
                    owner.realPlayer.aiInfo.targetFlyDistance = flyDistance;
                    owner.realPlayer.aiInfo.targetFlyXOffset = Random.Range(owner.config.fly_font_xoffset[0], owner.config.fly_font_xoffset[1]);
                    // Keeps the random offset within the road's half width on either side of the
                    // centre.
                    owner.realPlayer.aiInfo.targetFlyXOffset = Mathf.Clamp(owner.realPlayer.aiInfo.targetFlyXOffset, -owner.realPlayer.halfRoadWidth, owner.realPlayer.halfRoadWidth);
                    owner.realPlayer.AddForceChangeState(EPlayerState.AITargetFly);
                    _isFinished = true;
                    _nextState = EAIState.Judge;
                    return;
                }
            }

            //向后飞
            var backoffDistance = Random.Range(owner.config.fly_behind_distance[0], owner.config.fly_behind_distance[1]);
            var finalDistance = GlobalUnit.gameManager.mainPlayer.moveInfo.moveDistance
                                - backoffDistance;
            
            // The backward case writes the position directly, where the forward case only sets a
            // target.
            owner.realPlayer.moveInfo.moveDistance = finalDistance;
            owner.realPlayer.moveInfo.xOffset = 0;
            owner.realPlayer.AddForceChangeState(EPlayerState.MoveInRoad);

            //可能会触发加速效果
            if (Random.Range(0, 100) < owner.config.fly_behind_speed_up_rate)
            {
                owner.realPlayer.speedUpState.SetSpeedUp(owner.config.speed_up_add_value, owner.config.speed_up_continue_time);
            }
            _isFinished = true;
            _nextState = EAIState.Judge;
        }
    }
}
