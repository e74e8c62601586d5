/*
 * Each test runs the host as a separate process on a new save directory, feeding it one script of
 * typed commands ending in quit. Run splits the output at each "open: " marker, so shows[i] is the
 * i-th show, starting with its comma-separated list of open screens and followed by the printed
 * node tree. Load and Store reopen the same save in-process with the game's own LTLocalData, so a
 * test can seed a save before a run and check what was written after it. A save can be carried
 * across several Run calls, and the test deletes it at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AlnoLor;
using UnityEngine;
using Xunit;

namespace RaceGame.Tests
{
    // The screens around the race, played through the host as a user would; the save is read back between runs.
    public class ScreenTests
    {
        /// <summary>
        /// The key GameData is stored under; it must match the key the host reads, or Load returns
        /// a different object than the one the host saved.
        /// </summary>
        const string SaveKey = "race_game_01";
        // From the main screen through a whole race (its end screen's btn_get goes back), then the second start.
        const string RaceThenStart = "wait 5\nclick btn_start\nwait 200\nclick btn_get\nwait 4\nclick btn_start\nwait 0.5\n";

        /// <summary>
        /// The "N" format gives a dashless GUID, so each call names a separate directory and tests
        /// never share a save.
        /// </summary>
        static string NewSave() { return Path.Combine(Path.GetTempPath(), "rg-screens-" + Guid.NewGuid().ToString("N")); }

        // Runs the host with typed commands; gives each show's print (from its "open:" line on) and the log.
        static (string[] shows, string log) Run(string save, string commands)
        {
            // quit is appended so the host exits once the script runs out instead of waiting for
            // more input.
            var (output, log) = HostProcess.Run(save, commands + "quit\n");
            if (!commands.StartsWith(RaceThenStart)) // what a race logs is the race's
                Assert.DoesNotContain("Exception", log);
            // Splitting on the marker and dropping empty entries removes the empty piece in front
            // of a leading "open: ", so shows[0] is the first show and StartsWith can check the
            // screen order.
            return (output.Split("open: ", StringSplitOptions.RemoveEmptyEntries), log);
        }

        /// <summary>
        /// Reset and SetPaths come before the read so LTLocalData reads this save's files and not
        /// state left in-process by an earlier test or run.
        /// </summary>
        static GameData Load(string save)
        {
            StandInLoop.Reset();
            Application.SetPaths(Path.Combine(AppContext.BaseDirectory, "Assets"), save);
            return LTLocalData.instance.GetObj<GameData>(SaveKey);
        }

        /// <summary>
        /// Load is called only for its reset and path setup; SaveAll then writes the data to disk,
        /// where the next host process reads it.
        /// </summary>
        static void Store(string save, GameData data)
        {
            Load(save);
            LTLocalData.instance.SaveObj(SaveKey, data);
            LTLocalData.instance.SaveAll();
        }

        /// <summary>
        /// Counts lines whose trimmed text equals the given print exactly, e.g. the number of
        /// "img_lock" nodes still shown in the garage.
        /// </summary>
        static int Count(string show, string line) { return show.Split('\n').Count(l => l.Trim() == line); }

        /// <summary>
        /// Six shows, in order: the main screen, settings, garage, missions, the main screen after
        /// closing missions, and the screen just after start.
        /// </summary>
        [Fact]
        public void MainScreenSavesTheNameOpensEachScreenAndStartsTheTutorial()
        {
            string save = NewSave();
            var (shows, log) = Run(save, "wait 5\nshow\ntype input_name Ace\nclick btn_set\nwait 1\nshow\nclick btn_close\nwait 1\n" +
                "click btn_car\nwait 1.5\nshow\nclick btn_back\nwait 1\nclick btn_mission\nwait 1\nshow\nclick btn_get\nwait 2\nclick btn_close\nwait 1.5\nshow\n" +
                "click btn_start\nwait 0.1\nshow\n");
            Assert.Contains("img_red", shows[0]); // the daily login is finished and unclaimed
            Assert.Contains("showNativeBannerAd", log);
            // StartsWith pins the order of the open-screen list, with the main screen listed first
            // under the opened one.
            Assert.StartsWith("UI_Main, UI_Set,", shows[1]);
            Assert.StartsWith("UI_Main, UI_Skin,", shows[2]);
            Assert.StartsWith("UI_Main, UI_Mission,", shows[3]);
            Assert.DoesNotContain("img_red", shows[4]);
            // The save was never seeded, so start leads to UI_Fakeload and the FIRST_START_GAME
            // event instead of a race.
            Assert.StartsWith("UI_Fakeload,", shows[5]);
            Assert.Contains("event FIRST_START_GAME", log);
            // The name typed and confirmed with btn_set is on disk after the host quits.
            Assert.Equal("Ace", Load(save).playerName);
            Directory.Delete(save, true);
        }

        /// <summary>
        /// Four shows: car 2 selected, a failed unlock of car 2, a failed unlock of car 3, and car
        /// 2 bought after the daily mission's coins were claimed.
        /// </summary>
        [Fact]
        public void GarageBuysWhatTheWalletAllowsAndKeepsTheCarInUse()
        {
            string save = NewSave();
            var (shows, _) = Run(save, "wait 5\nclick btn_car\nwait 1.5\nclick img_normal_bg#2\nwait 0.5\nshow\nclick btn_unlock\nwait 0.1\nshow\n" +
                "click img_normal_bg#3\nwait 0.5\nclick btn_unlock\nwait 0.1\nshow\nclick btn_back\nwait 1\n" +
                "click btn_mission\nwait 1\nclick btn_get\nwait 2\nclick btn_close\nwait 1\n" +
                "click btn_car\nwait 1.5\nclick img_normal_bg#2\nwait 0.5\nclick btn_unlock\nwait 0.1\nshow\nclick btn_back\nwait 1\n");
            // Car 2 against car 1 in use: handles better (green beyond the bar).
            Assert.Contains("text_name \"疾风 Lv.1\"", shows[0]);
            // The bar is matched with its exact indentation and nesting, so any change to how show
            // prints the tree breaks this check.
            Assert.Contains("hprogress value=0.55\n          fill_red\n            fill_red fill=0\n          fill_green\n            fill_green fill=0.7\n        text_value \"140\"", shows[0]);
            Assert.Contains("text_intro \"漂移时车身侧滑减半,更容易控制\"", shows[0]);
            // Three locked cars before the purchase and two after it.
            Assert.Equal(3, Count(shows[0], "img_lock"));
            Assert.Contains("text_hint \"金币不足\"", shows[1]);
            Assert.Contains("text_hint \"钻石不足\"", shows[2]);
            // With the daily login's 100 coins it is bought, used and the top bar shows what is left.
            Assert.Contains("text_hint \"购买成功\"", shows[3]);
            Assert.Contains("btn_using", shows[3]);
            Assert.Equal(2, Count(shows[3], "img_lock"));
            // Both top-bar values print 0, which with the stored coinCount of 0 means the purchase
            // used all the claimed coins.
            Assert.Equal(2, Count(shows[3], "text_value \"0\""));

            (shows, _) = Run(save, "wait 5\nclick btn_car\nwait 1.5\nshow\n");
            Assert.Contains("text_name \"疾风 Lv.1\"", shows[0]);
            Assert.Contains("btn_using", shows[0]);
            var data = Load(save);
            // The car shown as number 2 is stored as useCarIndex 1.
            Assert.Equal(1, data.useCarIndex);
            Assert.Equal(0, data.coinCount);
            Directory.Delete(save, true);
        }

        [Fact]
        public void TrialCarRacesWithTheOfferedCarAndUnlocksItForGood()
        {
            string save = NewSave();
            // hadEnterForceGuide skips the tutorial so the race starts directly; car 2 has two
            // trials counted and car 3 four.
            Store(save, new GameData { hadEnterForceGuide = true, tryUnlockDict = new TryCountDict { { 2, 2 }, { 3, 4 } } });
            // shows[0] is the offer that appears on the second start after a race, and shows[1] is
            // taken after btn_try is pressed.
            var (shows, log) = Run(save, RaceThenStart + "show\nclick btn_try\nwait 0.5\nshow\n");
            Assert.StartsWith("UI_Main, UI_Topinfo, UI_TrySkin", shows[0]);
            Assert.Contains("text_speed \"速度 135\"", shows[0]);
            Assert.Contains("text_skill \"漂移时车身侧滑减半,更容易控制\"", shows[0]);
            Assert.Contains("text_hint \"再试用<color=\"red\">1</color>次，永久解锁该赛车\"", shows[0]);
            Assert.DoesNotContain("UI_Main", shows[1]);
            // Splitting on the event text yields one more piece than there are events, so two
            // START_LEVEL events give three pieces: the first race and the trial race.
            Assert.Equal(2, log.Split("event START_LEVEL").Length - 1);
            // The third trial unlocks car 2; the other count is written and read back.
            var data = Load(save);
            Assert.Contains(2, data._unlockCarIds);
            // Car 2's entry is removed once it is unlocked, and car 3's count is written back
            // unchanged.
            Assert.Equal(new Dictionary<int, int> { { 3, 4 } }, data.tryUnlockDict);

            (shows, _) = Run(save, "wait 5\nclick btn_car\nwait 1.5\nshow\n");
            Assert.Equal(2, Count(shows[0], "img_lock"));
            Directory.Delete(save, true);
        }

        [Fact]
        public void SkippedTrialVideoStartsNothing()
        {
            string save = NewSave();
            Store(save, new GameData { hadEnterForceGuide = true });
            // skipad before btn_try makes the video end skipped, so only the toast and no second
            // race follow.
            var (shows, log) = Run(save, RaceThenStart + "skipad\nclick btn_try\nwait 0.5\nshow\n");
            Assert.StartsWith("UI_Main, UI_Toast, UI_Topinfo", shows[0]);
            Assert.Contains("text_hint \"跳过广告无法获得奖励\"", shows[0]);
            Assert.Equal(1, log.Split("event START_LEVEL").Length - 1);
            // A skipped video records no trial.
            Assert.Empty(Load(save).tryUnlockDict);
            Directory.Delete(save, true);
        }

        [Fact]
        public void SettingsToggleAndSaveOnCloseAndReplayTheTutorial()
        {
            string save = NewSave();
            // Clicking the off image of music turns music on, and clicking the on image of shake
            // turns shake off; both are saved when the screen closes.
            var (shows, _) = Run(save, "wait 5\nclick btn_set\nwait 1\nclick item_music/img_togle_off\nclick item_shake/img_togle_on\nshow\nclick btn_close\nwait 1\n");
            Assert.Contains("item_music\n        img_togle_on\n      item_shake\n        img_togle_off", shows[0]);
            var data = Load(save);
            Assert.True(data.isMusicOn);
            Assert.False(data.isShakeOn);

            string log;
            (shows, log) = Run(save, "wait 5\nclick btn_set\nwait 1\nshow\nclick btn_guide\nwait 0.5\nshow\n");
            Assert.Contains("item_shake\n        img_togle_off", shows[0]);
            Assert.StartsWith("UI_Fakeload,", shows[1]);
            Assert.Contains("event FIRST_START_GAME", log);
            Directory.Delete(save, true);
        }

        [Fact]
        public void MissionsMadeOnANewDayPayOnceAndJump()
        {
            string save = NewSave();
            // A generation time a day old makes the game build a new list, replacing the stored
            // list with mission 2.
            Store(save, new GameData { missionGenTime = DateTime.Now.AddDays(-1).Ticks, _missionIds = new List<int> { 2 }, _missionProgress = new List<int> { 0 } });
            var (shows, log) = Run(save, "wait 5\nclick btn_mission\nwait 1\nshow\nclick btn_get\nwait 0.3\nshow\nwait 2\nclick btn_get\nwait 2\nshow\nclick btn_close\nwait 1\n");
            // One fixed mission and five random ones, the finished login first.
            Assert.Equal(6, Count(shows[0], "item(Clone)"));
            Assert.Contains("item(Clone)\n            text_title \"每日登录\"\n            text_intro \"今天登录游戏\"\n            text_progress \"<color=\"#ff2222\">1</color>/1\"", shows[0]);
            Assert.Equal(1, Count(shows[0], "btn_get"));
            // Claiming plays ten flying coin objects.
            Assert.Equal(10, Count(shows[1], "img_coin(Clone)"));
            // The second click in the script finds no btn_get, which the host logs instead of
            // failing.
            Assert.Contains("no active UI object btn_get", log); // claimed: its button is gone
            Assert.Contains("text_value \"100\"", shows[2]);
            Assert.Equal(1, Count(shows[2], "btn_getted"));
            var data = Load(save);
            Assert.Equal(100, data.coinCount);
            // Only the date is compared, since the generation time is a full timestamp taken
            // during the run.
            Assert.Equal(new DateTime(data.missionGenTime).Date, DateTime.Now.Date);

            // Today's list: the watch-ad mission's video counts at once; the level-3 achievement gives car 4.
            data._missionIds = new List<int> { 1, 5, 3 };
            // The list is written directly and reloaded in a new run, so generation does not
            // replace it.
            data._missionProgress = new List<int> { -1, 0, 0 };
            data.currentLevelId = 3;
            Store(save, data);
            (shows, _) = Run(save, "wait 5\nclick btn_mission\nwait 1\nclick btn_go#2\nwait 1\nshow\nclick btn_achieve\nwait 0.5\nclick btn_get\nwait 0.5\nshow\n" +
                "click btn_daily\nclick btn_go\nwait 1\nshow\n");
            Assert.Contains("text_title \"看看广告\"\n            text_intro \"观看1次视频\"\n            text_progress \"<color=\"#ff2222\">1</color>/1\"\n            hprogress value=1\n            img_diamond\n            text_reward_count \"x30\"\n            btn_get", shows[0]);
            Assert.Contains("text_title \"闯关达人\"\n            text_intro \"到达第3关,解锁赛车天马\"\n            text_progress \"<color=\"#ff2222\">3</color>/3\"\n            hprogress value=1\n            img_car\n              img_car_icon\n            btn_getted", shows[1]);
            Assert.StartsWith("UI_Main, UI_Topinfo", shows[2]); // 名列前茅 leads to the map
            data = Load(save);
            Assert.Contains(4, data._unlockCarIds);
            // Claiming the level-3 achievement records it and adds car 4 to the unlocked cars.
            Assert.Equal(new List<int> { 3 }, data._finishedArchieve);
            Directory.Delete(save, true);
        }

        [Fact]
        public void FreeDiamondsAfterAWatchedVideoThenTheCooldown()
        {
            string save = NewSave();
            // Three shows: the free-diamond popup, the popup after a skipped video, and the popup
            // reopened after a watched video.
            var (shows, _) = Run(save, "wait 5\nclick btn_add_diamond\nwait 0.5\nshow\nskipad\nclick btn_watchad\nwait 0.5\nshow\nclick btn_watchad\nwait 2\nclick btn_add_diamond\nwait 1\nshow\n");
            Assert.Contains("text_intro \"随机获得20-100钻石\"", shows[0]);
            Assert.Contains("btn_watchad\n", shows[0]);
            Assert.StartsWith("UI_AddDiamond,", shows[1]); // skipped: nothing granted, still open
            Assert.Equal(2, Count(shows[1], "text_value \"0\""));
            // Only the prefix is matched because the countdown has already ticked a few seconds
            // below five minutes.
            Assert.Contains("btn_watchad_disable\n      text_time \"00:04:5", shows[2]);
            int diamonds = Load(save).diamondCount;
            // The granted amount is random, so the test reads it from the save and checks that the
            // top bar prints that same number.
            Assert.InRange(diamonds, 20, 99);
            Assert.Contains("text_value \"" + diamonds + "\"", shows[2]);
            Directory.Delete(save, true);
        }
    }
}
