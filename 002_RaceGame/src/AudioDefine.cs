/*
 * Named integer ids for the sound effects played at game events such as button clicks, the start
 * countdown, driving, drifting, collisions and match results.
 */
using UnityEngine;

namespace RaceGame
{
    internal static class AudioDefine
    {
        public const int click_btn = 1;
        public const int ready_audio = 2;
        public const int ready_audio2 = 10;
        public const int normal_move = 3;
        public const int drift_move = 4;
        public const int hit_car = 6;
        public const int success_audio = 7;
        public const int lose_audio = 8;
        public const int liqing_audio = 9;
    }
}
