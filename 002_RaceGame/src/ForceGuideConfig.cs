/*
 * Static, mutable values for one scripted guide race: the level id, the main player index, arrays
 * placing rival cars and items by id, x offset and distance, stop distances, timings, and paired
 * notice texts and animation names.
 */
using UnityEngine;

namespace RaceGame
{
    static class ForceGuideConfig
    {
        public static int forceGuideLevelId = 0;
        public static int mainPlayerIndex = 0;
        /// <summary>
        /// Arrays in each group share a length, so one index picks matching entries: cars have 2,
        /// items have 3, and noticeStr and noticeAnim have 6 each.
        /// </summary>
        public static int[] carIds = new int[] { 1, 3 };
        public static float[] carXOffset = new float[] { 0f, -0.9f };
        public static float[] carDistance = new float[] { 12f, 33f };
        public static int[] itemIds = new int[] { 4, 1, 1 };
        public static float[] itemXOffset = new float[] { 0.7f, -0.9f, -0.9f };
        public static float[] itemDistance = new float[] { 30f, 300f, 295f };
        public static float[] stopDistance = new float[] { 27f, 67f, 103f, 103f, 325f };

        public static float forceXOffset_01 = 0.7f;
        /// <summary>
        /// These start as default values: a zero vector, an all-zero (not identity) quaternion and
        /// 0 for the floats.
        /// </summary>
        public static Vector3 rebornPos;
        public static Quaternion rebornRot;
        public static float rebornSpeed;
        public static float rebornMoveDistance;
        public static float rebornXOffset;
        public static float flyTime = 1f;
        public static float targetYDegree = 7.4f;
        public static float time_01 = 0.5f;
        public static float time_02 = 1.5f;
        public static float time_03 = 1f;
        public static string[] noticeStr = new string[] { "滑动屏幕控制赛车方向,获得加速效果", "撞击对手,可以帮助你获得胜利", "向左快速滑动屏幕飞出赛道,可以更快到达终点,", "调整角度,让赛车安全着陆", "再来飞一次", "调整方向直接飞向终点" };
        public static string[] noticeAnim = new string[] { "right", "left", "left", "right", "right", "nothing" };
        public static int cacheGuideIndex = 0;
    }
}
