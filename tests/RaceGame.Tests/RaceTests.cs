using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using AlnoLor;
using AlnoLor.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace RaceGame.Tests
{
    // A normal race: through the host from the start button to the results and back, then the rules it rests on.
    public class RaceTests
    {
        const string SaveKey = "race_game_01";

        static string NewSave() { return Path.Combine(Path.GetTempPath(), "rg-race-" + Guid.NewGuid().ToString("N")); }

        // The save the game reads at its start: the tutorial done, then what the test sets.
        static void WriteSave(string dir, Action<GameData> edit)
        {
            StandInLoop.Reset();
            Application.SetPaths(Path.Combine(AppContext.BaseDirectory, "Assets"), dir);
            var data = new GameData { hadEnterForceGuide = true };
            edit(data);
            LTLocalData.instance.SaveObj(SaveKey, data);
            LTLocalData.instance.SaveAll();
        }

        // The host on a save, driven a command at a time: each Show runs commands, then gives what show printed.
        sealed class Host : IDisposable
        {
            readonly Process _host;
            readonly System.Threading.Tasks.Task<string> _log;

            public Host(string save)
            {
                _host = HostProcess.Start(save);
                _log = _host.StandardError.ReadToEndAsync();
            }

            // A second show marks the end of the first; what is left of it is skipped by the next call.
            public string Show(string commands)
            {
                _host.StandardInput.Write(commands + "\nshow\nshow\n");
                _host.StandardInput.Flush();
                string line;
                while ((line = _host.StandardOutput.ReadLine()) != null && !line.StartsWith("open: ")) { }
                var show = new List<string> { line };
                while ((line = _host.StandardOutput.ReadLine()) != null && !line.StartsWith("open: "))
                    show.Add(line);
                Assert.NotNull(line);
                return string.Join("\n", show).Replace("\r", "");
            }

            // Steps while the HUD is up (waits otherwise) until the UI opens.
            public string Until(string ui, string step)
            {
                string show = Show("wait 0.25");
                for (int n = 0; n < 80 && !Open(show).Contains(ui); n++)
                    show = Show(Open(show).Contains("UI_Fight") ? step : "wait 0.25");
                Assert.Contains(ui, Open(show));
                return show;
            }

            public void Dispose()
            {
                _host.StandardInput.Write("quit\n");
                _host.StandardInput.Close();
                _host.WaitForExit();
                Assert.Equal(0, _host.ExitCode);
                Assert.DoesNotContain("Exception", _log.Result);
                Assert.DoesNotContain("command failed", _log.Result);
            }
        }

        static string[] Open(string show) { return show.Split('\n')[0].Substring(6).Split(", "); }

        // The text of the node in a show ("" when shown without one, null when not shown).
        static string Text(string show, string node)
        {
            var line = show.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l == node || l.StartsWith(node + " "));
            return line == null ? null : line.Substring(node.Length).Trim().Trim('"');
        }

        static float Value(string show, string node) { return float.Parse(Text(show, node).Split('=')[1]); }

        [Fact]
        public void RaceFromTheStartButtonToTheResultsThroughTheHost()
        {
            string save = NewSave();
            WriteSave(save, d => d.diamondCount = 25);
            using (var host = new Host(save))
            {
                // The match list has the player and five places; the countdown; then the HUD moves on between two shows.
                var match = host.Show("wait 5\nclick btn_start\nwait 1.5");
                Assert.Contains("UI_Match", Open(match));
                Assert.Equal(6, match.Split('\n').Count(l => l.Trim() == "item(Clone)"));
                Assert.Equal("3", Text(host.Show("wait 3"), "text_num"));
                var hud = host.Show("wait 3.5");
                var later = host.Show("wait 1.5");
                Assert.Equal("1", Text(hud, "text_level"));
                Assert.True(string.CompareOrdinal(Text(later, "text_time"), Text(hud, "text_time")) > 0);
                Assert.True(int.Parse(Text(later, "text_speed_value")) > 0);
                Assert.True(Value(later, "hprogress_progress") > Value(hud, "hprogress_progress"));
                Assert.True(Value(later, "n2_progress") > Value(hud, "n2_progress"));
                Assert.InRange(int.Parse(Text(later, "text_rank")), 1, 6);

                // Steered off the road: the dead screen; a revive costs 20 of the 25 diamonds and the race goes on;
                // the second time 5 are too few, and the player goes on to the results.
                host.Show("press ui_fight/img_bg");
                Assert.Equal("20", Text(host.Until("UI_Dead", "drag ui_fight/img_bg 300 0\nwait 0.25"), "text_cost"));
                Assert.Contains("UI_Fight", Open(host.Show("click btn_reborn\nwait 1.5")));
                host.Until("UI_Dead", "drag ui_fight/img_bg -300 0\nwait 0.25");
                Assert.Contains("UI_Dead", Open(host.Show("click btn_reborn\nwait 0.5")));
                var end = host.Show("click text_continue\nwait 1");
                Assert.Contains("UI_End", Open(end));
                Assert.Equal("未完成", Text(end, "text_rank"));
                Assert.StartsWith("已完成:", Text(end, "text_current_score"));
                Assert.Equal("1", Text(end, "text_reward_coin"));
                Assert.Null(Text(end, "btn_watchad"));
                var main = host.Show("click btn_get\nwait 3");
                Assert.Contains("UI_Main", Open(main));
                Assert.Equal("1", Text(main, "text_value"));
            }

            StandInLoop.Reset();
            Application.SetPaths(Path.Combine(AppContext.BaseDirectory, "Assets"), save);
            var data = LTLocalData.instance.GetObj<GameData>(SaveKey);
            Assert.Equal(1, data.coinCount);
            Assert.Equal(1, data.rebornCount);
            Assert.Equal(1, data.currentLevelId);
            Assert.InRange(data.diamondCount, 5, 19);
            Directory.Delete(save, true);
        }

        // ---- The rules, in-process on the game's own classes ----

        static GameManager Game { get { return GlobalUnit.gameManager; } }

        static T Ui<T>() where T : BaseUGUI { return UIManager.instance.Get<T>(); }

        static bool IsOpen(string ui) { return UIManager.instance.GetOpenUINames().Contains(ui); }

        static void RunUntil(Func<bool> done, float seconds = 30)
        {
            for (int n = (int)(seconds * 60); n > 0 && !done(); n--)
                StandInLoop.RunFrame();
            Assert.True(done(), "the player is " + Game?.mainPlayer?.currentState);
        }

        // The host's start scene in-process on a new save; then the start button, until the HUD shows.
        static void StartRace(Action<GameData> edit)
        {
            WriteSave(NewSave(), edit);
            LTRes.Init().Wait();
            LTRes.instance.Init().Wait();
            RaceGame.Host.Program.BuildScene(null);
            RunUntil(() => IsOpen("UI_Main") && !IsOpen("UI_Load"));
            StandInPointer.Click(Ui<UI_Main>().btn_start.gameObject);
            RunUntil(() => IsOpen("UI_Fight"));
        }

        // The picked car, once on the road, is put at the line and crosses it (a car leaving the road meanwhile is passed
        // over; the player, rammed off the road, is put back on it as a revive does).
        static PlayerController Finish(Func<PlayerController> pick)
        {
            for (int n = 0; n < 300; n++)
            {
                var car = pick();
                if (car != null && car.isMainPlayer && car.currentState == EPlayerState.Fly)
                    car.Reborn();
                if (car == null || car.currentState != EPlayerState.MoveInRoad)
                {
                    StandInLoop.RunFrame();
                    continue;
                }
                car.moveInfo.moveDistance = Game.roadManager.totalLength;
                for (int f = 0; f < 5 && !car.isFinished; f++)
                    StandInLoop.RunFrame();
                if (car.isFinished)
                    return car;
            }
            throw new Xunit.Sdk.XunitException("no car finished; the player is " + Game.mainPlayer.currentState);
        }

        static PlayerController FinishNext() { return Finish(() => Game.aiPlayers.FirstOrDefault(p => p.currentState == EPlayerState.MoveInRoad)); }

        // The player steers off the road once past the start's safe stretch (or is pushed off first).
        static void SteerOff()
        {
            var main = Game.mainPlayer;
            for (int n = 600; n > 0 && main.currentState != EPlayerState.Fly; n--)
            {
                if (main.currentState == EPlayerState.MoveInRoad && main.moveInfo.moveDistance > Game.roadManager.config.start_safe_distance + 5)
                    StandInPointer.Drag(Ui<UI_Fight>().img_bg.gameObject, new Vector2(300, 0));
                StandInLoop.RunFrame();
            }
            Assert.Equal(EPlayerState.Fly, main.currentState);
        }

        [Fact]
        public void RanksCrownRewardByRankAndTheBestTimeKeptOnALoss()
        {
            StartRace(d => { d._saveRoadTypes = new List<int> { 1 }; d._saveRoadTimes = new List<float> { 1f }; });
            // The search index a car keeps moves on with it from piece to piece of the road.
            for (int d = 0, index = 0, last = 0; d < Game.roadManager.totalLength; d++, last = index)
            {
                Game.roadManager.EvaluatePos(d, ref index);
                Assert.True(index >= last, "at " + d);
            }
            var first = FinishNext();
            RunUntil(() => IsOpen("UI_EndNotice"), 1);
            var second = FinishNext();
            // Finished cars first by time, then the others by distance; the leader wears the crown.
            Assert.Equal(new[] { first, second }, Game.allPlayers.Take(2));
            var rest = Game.allPlayers.Skip(2).Select(p => p.moveInfo.moveDistance).ToList();
            Assert.Equal(rest.OrderByDescending(d => d), rest);
            Assert.Equal(Enumerable.Range(1, 6), Game.allPlayers.Select(p => p.moveInfo.rankCount));
            Assert.True(first.kingObj.activeSelf);
            Assert.False(Game.allPlayers.Skip(1).Any(p => p.kingObj.activeSelf));

            // Third, with a reward list of two: the last reward.
            var road = Game.roadManager.config;
            var coins = road.reward_coins;
            road.reward_coins = new[] { 100, 50 };
            try
            {
                Finish(() => Game.mainPlayer);
                RunUntil(() => IsOpen("UI_End"), 3);
            }
            finally
            {
                road.reward_coins = coins;
            }
            var end = Ui<UI_End>();
            Assert.False(IsOpen("UI_EndNotice"));
            Assert.Equal("第3名", end.text_rank.text);
            Assert.Equal("50", end.text_reward_coin.text);
            Assert.Equal("150", end.text_ad_reward_coin.text);
            Assert.True(end.img_title_lose.gameObject.activeSelf);
            Assert.Equal("最佳成绩:1.000秒", end.text_best_score.text);
            Assert.Equal(1f, GlobalUnit.gameData.ReadFastTime(1));
            Assert.Equal(1, GlobalUnit.gameData.currentLevelId);
        }

        [Fact]
        public void AWinRaisesTheLevelWrappingAfterTheLastRoadAndKeepsTheBetterTime()
        {
            StartRace(d => { d.currentLevelId = 3; d._saveRoadTypes = new List<int> { 3 }; d._saveRoadTimes = new List<float> { 999f }; });
            Assert.Equal(3, Game.roadManager.config.id);
            var main = Game.mainPlayer;
            Finish(() => main);
            RunUntil(() => IsOpen("UI_End"), 3);
            // Bumped after the line, the winner rolls on and stops again: the race is not settled twice.
            main.moveInfo.freeSpeed = 5;
            main.AddForceChangeState(EPlayerState.FreeMove);
            RunUntil(() => main.currentState == EPlayerState.FreeMove, 1);
            RunUntil(() => main.currentState == EPlayerState.FreeIdle, 2);
            var end = Ui<UI_End>();
            Assert.Equal("第1名", end.text_rank.text);
            Assert.True(end.img_title_win.gameObject.activeSelf);
            Assert.Equal(string.Format("最佳成绩:{0:F3}秒", main.moveInfo.useTime), end.text_best_score.text); // this race's, the better
            Assert.Equal(Game.mainPlayer.moveInfo.useTime, GlobalUnit.gameData.ReadFastTime(3));
            Assert.Equal(1, GlobalUnit.gameData.currentLevelId);
            Assert.Equal(1, GlobalUnit.gameData.chapionCount);

            // Collected: back to the main screen over the showroom, the race gone.
            StandInPointer.Click(end.btn_get.gameObject);
            RunUntil(() => IsOpen("UI_Main") && !IsOpen("UI_Load"), 5);
            Assert.Equal(100, GlobalUnit.gameData.coinCount);
            Assert.True(Game.displayCmp.gameObject.activeSelf);
            Assert.True(Game.rootObj == null);
            // The showroom's car: its effects hidden, the body and the wheels shown.
            var car = Game.displayCmp.carParent.GetChild(0);
            Assert.All(car.GetComponentsInChildren<EffectTag>(true), e => Assert.False(e.gameObject.activeSelf));
            Assert.True(car.Find("SC_cheshen").gameObject.activeInHierarchy);
            Assert.True(car.Find("wheel_lf").GetChild(0).gameObject.activeInHierarchy);
        }

        [Fact]
        public void ReviveCostsDiamondsAndIsRefusedOnceTheRaceIsTimedOut()
        {
            StartRace(d => d.diamondCount = 50);
            SteerOff();
            RunUntil(() => IsOpen("UI_Dead"), 10);
            var dead = Ui<UI_Dead>();
            Assert.True(dead.btn_reborn.interactable);
            int diamonds = GlobalUnit.gameData.diamondCount; // 50 and any picked up on the way
            StandInPointer.Click(dead.btn_reborn.gameObject);
            Assert.Equal(diamonds - 20, GlobalUnit.gameData.diamondCount);
            Assert.Equal((diamonds - 20).ToString(), Ui<UI_Topinfo>().item_diamond.text_value.text);
            Assert.Equal(1, GlobalUnit.gameData.rebornCount);
            RunUntil(() => IsOpen("UI_Fight"), 2);
            Assert.False(IsOpen("UI_Dead"));

            // Falling again while a car finishes: the dead screen outlasts the end of the race.
            SteerOff();
            StandInLoop.RunFor(1);
            FinishNext();
            RunUntil(() => IsOpen("UI_Dead"), 10);
            RunUntil(() => Game.isTimeOut, 5);
            diamonds = GlobalUnit.gameData.diamondCount;
            StandInPointer.Click(dead.btn_reborn.gameObject);
            StandInLoop.RunFor(0.2f);
            Assert.Equal("游戏已结束", Ui<UI_Toast>().text_hint.text);
            Assert.Equal(diamonds, GlobalUnit.gameData.diamondCount);
            Assert.True(IsOpen("UI_Dead"));
            StandInPointer.Click(dead.text_continue.gameObject);
            RunUntil(() => IsOpen("UI_End"), 2);
            Assert.Equal("未完成", Ui<UI_End>().text_rank.text);
        }

        [Fact]
        public void TheRaceTimesOutAfterTheFirstFinisher()
        {
            StartRace(d => { });
            // Every other car finishes at once; the player, left alone on the road, is too late.
            while (Game.aiPlayers.Any(p => !p.isFinished))
                FinishNext();
            RunUntil(() => IsOpen("UI_EndNotice"), 1);
            StandInLoop.RunFor(1);
            float since = Game.passTime - Game.firstFinishTime;
            Assert.Equal((GlobalUnit.gameConfig.endNoticeTime - Mathf.CeilToInt(since) + 1).ToString(), Ui<UI_EndNotice>().text_time.text);
            RunUntil(() => Game.isTimeOut, 5);
            Assert.InRange(Game.passTime - Game.firstFinishTime, GlobalUnit.gameConfig.endNoticeTime, GlobalUnit.gameConfig.endNoticeTime + 0.1f);
            StandInLoop.RunFor(0.5f);
            Assert.False(IsOpen("UI_EndNotice"));
            RunUntil(() => IsOpen("UI_End"), 5);
            Assert.Equal(EPlayerState.NoAction, Game.mainPlayer.currentState);
            Assert.False(Game.mainPlayer.isFinished);
            var end = Ui<UI_End>();
            Assert.Equal("未完成", end.text_rank.text);
            Assert.Equal("1", end.text_reward_coin.text);
            Assert.False(end.btn_watchad.gameObject.activeSelf);
        }
    }
}
