/*
 * Holds the skill granted by a car's config and answers lookups by skill type. The constructor
 * loads the single config found by the parent's skill_id, so each car has at most one entry. A
 * skill_id with no config leaves it empty.
 */
using System.Collections.Generic;

namespace RaceGame
{
    internal class SkillHandle
    {
        private PlayerController _parent;
        private readonly List<SkillConfig> _skills;
        private Dictionary<int, SkillConfig> _skillMap;

        public SkillHandle(PlayerController parent)
        {
            _parent = parent;
            _skills = new List<SkillConfig>();
            _skillMap = new Dictionary<int, SkillConfig>();
            var skillConfig = AlnoLor.ConfigManager.instance.GetConfig<SkillConfigConfig>().GetConfigById(_parent.config.skill_id);
            if (skillConfig != null)
            {
                if (!_skillMap.ContainsKey(skillConfig.skill_type))
                {
                    _skills.Add(skillConfig);
                    _skillMap.Add(skillConfig.skill_type, skillConfig);
                }
            }
        }

        public SkillConfig GetSkillData(ESkillType skillType)
        {
            // A type that is not present returns null; callers such as HitRoad test for null to
            // decide whether the skill applies.
            if(_skillMap.TryGetValue((int)skillType, out var data))
            {
                return data;
            }
            return null;
        }
    }
}
