/*
 * Runs the matching screen, which tracks six player slots. Opening resets the slots, marks slot 0
 * (the local player) ready and picks 5 random head icons from the head config. Each PLAYER_IN
 * message marks one random slot that is not yet ready and refreshes the view. Once all six slots
 * are ready, further messages change nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlnoLor.UI;
using AlnoLor;
using UnityEngine;
using DG.Tweening;

namespace RaceGame
{
    /// <summary>
    /// 匹配界面UI中介者
    /// </summary>
    public class UI_MatchMediator : UIMediator<UI_Match>
    {
        /// <summary>
        /// 注册消息
        /// </summary>
        protected override void _OnRegistMsg()
        {
            // 界面消息
            _RegistMsgObj(UI_Match.OPEN_ID, _OnOpenUI);// 打开界面
            _RegistMsgObj(UI_Match.CLOSE_ID, _OnCloseUI);// 关闭界面
            // 内部消息
            _RegistTempMsg(EventIds.PLAYER_IN, _HandlePlayerIn);// 玩家进入
        }

        /// <summary>
        /// 当界面开始打开时
        /// </summary>
        /// <param name="o">参数</param>
        protected override void _OnOpenUI(object o)
        {
            if (_ui.referData == null)
            {
                _ui.referData = new UI_MatchData();
            }
            // A new array on every open resets slots 1 to 5 to not ready, even when referData is
            // reused.
            _ui.referData.readyPlayer = new bool[6];
            _ui.referData.readyPlayer[0] = true;//自己
            _ui.referData.readyIcons = GameUtils.RandomMulti(ConfigManager.instance.GetConfig<HeadConfigConfig>().dataList, 5);
            base._OnOpenUI(o);
        }

        /// <summary>
        /// 玩家开始匹配
        /// </summary>
        private void _HandlePlayerIn()
        {
            List<int> notStartIndex = new List<int>();
            for (int i = 0; i < _ui.referData.readyPlayer.Length; i++)
            {
                if (!_ui.referData.readyPlayer[i])
                {
                    notStartIndex.Add(i);
                }
            }
            // All six slots are ready, so there is nothing left to mark.
            if (notStartIndex.Count <= 0)
            {
                return;
            }
            // The int overload of Range excludes its upper bound. For example, if slots 2 and 4
            // remain, Range(0, 2) gives 0 or 1, which picks slot 2 or slot 4.
            int index = notStartIndex[UnityEngine.Random.Range(0, notStartIndex.Count)];
            _ui.referData.readyPlayer[index] = true;
            _ui.Refresh();
        }
    }
}
