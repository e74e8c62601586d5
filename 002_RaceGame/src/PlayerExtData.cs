/*
 * Resolves the player's tunable movement values once. Each value comes from a skill entry when the
 * player's skill handle returns one for that skill type, and otherwise from the player's own
 * config or the global game config. Init fills the properties in a fixed sequence and awaits the
 * two steps that load a RotateCurve resource, so callers must await Init before flying states read
 * the curves or speeds. The loaded curve objects are parented under the player's transform, and
 * only their curves are kept here.
 */
using AlnoLor;
using System.Threading.Tasks;
using UnityEngine;

namespace RaceGame
{
    /// <summary>
    /// 外部传入的变量
    /// </summary>
    internal class PlayerExtData
    {
        /// <summary>
        /// Owning player, set once by the constructor; it supplies the skill handle, the config and
        /// the transform.
        /// </summary>
        private PlayerController _parent = null;
        public AnimationCurve hitGroundCurve { get; private set; }
        public float hitGroundSpeedScaler { get; private set; }
        public float n2_continue_time { get; private set; }
        public float fly_up_speed { get; private set; }
        public AnimationCurve fly_rotate_curve { get; private set; }
        public float fly_rotate_length { get; private set; }
        public float drift_speed_trigger_time { get; private set; }
        public float drift_speed_up_value { get; private set; }
        public float drift_speed_continue_time { get; private set; }
        public float n2_collect_speed_normal { get; private set; }
        public float drift_x_speed { get; private set; }
        public float minFlyForwardSpeed { get; private set; }

        public PlayerExtData(PlayerController parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// Runs the six resolvers in order; only the hit-ground and fly steps are asynchronous, so
        /// the fly curve is loaded after the hit-ground curve.
        /// </summary>
        public async Task Init()
        {
            _N2ContinueTime();
            await _HitGroundSkill();
            await _FlySkill();
            _DriftSpeedSkill();
            _N2CollectSpeed();
            _DriftXSpeed();
        }
        private void _DriftXSpeed()
        {
            var config = _parent.skillHandle.GetSkillData(ESkillType.GRAB_GROUND);
            if (config == null)
            {
                drift_x_speed = GlobalUnit.gameConfig.draftXOffset;
                return;
            }
            drift_x_speed = config.float_param01;
        }
        private void _N2CollectSpeed()
        {
            var config = _parent.skillHandle.GetSkillData(ESkillType.N2_NORMAL_COLLECT);
            if (config == null)
            {
                n2_collect_speed_normal = _parent.config.n2_collect_speed_normal;
                return;
            }
            n2_collect_speed_normal = config.float_param01;
        }

        /// <summary>
        /// Without the skill, the trigger time becomes float.MaxValue and the boost and duration
        /// become zero; with it, float_param01 to float_param03 map in order to trigger time, boost
        /// and duration.
        /// </summary>
        private void _DriftSpeedSkill()
        {
            var config = _parent.skillHandle.GetSkillData(ESkillType.SPEED_UP_AFTER_DRIFT);
            if (config == null)
            {
                drift_speed_trigger_time = float.MaxValue;
                drift_speed_up_value = 0;
                drift_speed_continue_time = 0;
                return;
            }
            drift_speed_trigger_time = config.float_param01;
            drift_speed_up_value = config.float_param02;
            drift_speed_continue_time = config.float_param03;
        }

        /// <summary>
        /// Both branches load a RotateCurve by resource name, parent it to the player and keep its
        /// curve; the skill branch reads up speed from float_param01, the curve name from
        /// string_param01 and the minimum forward speed from float_param02.
        /// </summary>
        private async Task _FlySkill()
        {
            var flyRotateSkill = _parent.skillHandle.GetSkillData(ESkillType.FLY_ROTATE);
            if (flyRotateSkill == null)
            {
                fly_up_speed = _parent.config.fly_up_speed;
                var rc = await LTResEx.LoadCmp<RotateCurve>(LTRes.instance, _parent.config.fly_rotate_curve);
                rc.transform.parent = _parent.transform;
                fly_rotate_curve = rc.rotateCurve;
                minFlyForwardSpeed = GlobalUnit.gameConfig.flyForwardMinSpeed;
            }
            else
            {
                fly_up_speed = flyRotateSkill.float_param01;
                var rc = await LTResEx.LoadCmp<RotateCurve>(LTRes.instance, (flyRotateSkill.string_param01));
                rc.transform.parent = _parent.transform;
                fly_rotate_curve = rc.rotateCurve;
                minFlyForwardSpeed = flyRotateSkill.float_param02;
            }
            // The length is the time of the curve's last key, which PlayerStateFly uses as the
            // roll loop period, e.g. a last key at 1.5 repeats the roll every 1.5 s; the curve
            // needs at least one key.
            fly_rotate_length = fly_rotate_curve[fly_rotate_curve.length - 1].time;
        }

        private async Task _HitGroundSkill()
        {
            var config = _parent.skillHandle.GetSkillData(ESkillType.HIT_GROUND_SPEED);
            if (config == null)
            {
                hitGroundSpeedScaler = GlobalUnit.gameConfig.hitGroundForwardSpeedScale;
                hitGroundCurve = GlobalUnit.gameConfig.hitGroundJump;
            }
            else
            {
                hitGroundSpeedScaler = config.float_param01;
                // A skill entry without a curve name keeps its own speed scaler but falls back to
                // the global hit-ground curve.
                if (!string.IsNullOrEmpty(config.string_param01))
                {
                    var gc = await LTResEx.LoadCmp<RotateCurve>(LTRes.instance, config.string_param01);
                    gc.transform.parent = _parent.transform;
                    hitGroundCurve = gc.rotateCurve;
                }
                else
                {
                    hitGroundCurve = GlobalUnit.gameConfig.hitGroundJump;
                }
            }
        }

        private void _N2ContinueTime()
        {
            var config = _parent.skillHandle.GetSkillData(ESkillType.N2_CONTINUE_TIME);
            if (config == null)
            {
                n2_continue_time = _parent.config.n2_continue_time;
                return;
            }
            n2_continue_time = config.float_param01;
        }
    }
}
