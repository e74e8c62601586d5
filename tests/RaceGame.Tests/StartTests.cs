/*
 * Runs the host on a new save and checks the first screen it settles on and what loading logged; a
 * second test checks that a name typed in one run is saved and that a save edited in-process is
 * shown by the next run.
 */
using System;
using System.IO;
using System.Linq;
using AlnoLor;
using UnityEngine;
using Xunit;

namespace RaceGame.Tests
{
    // The start as a player sees it, through the host: logo, load screen, then the main screen over the showroom.
    public class StartTests
    {
        // GlobalUnit's save key.
        const string SaveKey = "race_game_01";

        /// <summary>
        /// A GUID without dashes gives each test its own directory.
        /// </summary>
        static string NewSave() { return Path.Combine(Path.GetTempPath(), "rg-start-" + Guid.NewGuid().ToString("N")); }

        /// <summary>
        /// The first line for a node, printed either alone or followed by a space and its
        /// attributes or text.
        /// </summary>
        static string Line(string output, string node)
        {
            return output.Split('\n').FirstOrDefault(l => l.TrimStart().StartsWith(node + " ") || l.Trim() == node);
        }

        [Fact]
        public void StartReachesTheMainScreen()
        {
            string save = NewSave();
            var (output, log) = HostProcess.Run(save, "wait 5\nshow\n");

            // The first line of the output is the open-screen list of the only show.
            string open = output.Split('\n')[0];
            Assert.Contains("UI_Main", open);
            Assert.Contains("UI_Topinfo", open);
            Assert.DoesNotContain("UI_Load", open);
            Assert.DoesNotContain("ui_logo", output);
            foreach (var node in new[] { "btn_start", "btn_set", "btn_car", "btn_mission" })
                Assert.NotNull(Line(output, node));
            Assert.Equal("input_name input=\"你\"", Line(output, "input_name").Trim());
            // Coins and diamonds on the top bar both start at 0 on a new save.
            Assert.Equal(2, output.Split('\n').Count(l => l.Trim() == "text_value \"0\""));

            // Every table the game reads, then the two analytics events in order.
            var tables = typeof(GameManager).Assembly.GetTypes().Where(t => typeof(IConfig).IsAssignableFrom(t) && !t.IsInterface);
            // Each config table is created only to read its key, which is part of the message
            // logged when that table finishes loading.
            foreach (var table in tables)
                Assert.Contains("配置" + ((IConfig)Activator.CreateInstance(table)).GetKeyName() + "加载完成", log);
            // ENTER_GAME must be logged, and LOAD_SUCCESS must come after it; the full log is
            // shown if the check fails.
            int enter = log.IndexOf("event ENTER_GAME"), loaded = log.IndexOf("event LOAD_SUCCESS");
            Assert.True(enter >= 0 && loaded > enter, log);
            Assert.DoesNotContain("Exception", log);
            Assert.DoesNotContain("Error", log);
            Directory.Delete(save, true);
        }

        [Fact]
        public void SaveIsReadBackAfterARestart()
        {
            string save = NewSave();
            HostProcess.Run(save, "wait 5\ntype input_name Racer7\nquit\n");

            // The name typed on the main screen is in the save; coins and diamonds are put beside it.
            StandInLoop.Reset();
            // The in-process game is pointed at the save the first run wrote.
            Application.SetPaths(Path.Combine(AppContext.BaseDirectory, "Assets"), save);
            var data = LTLocalData.instance.GetObj<GameData>(SaveKey);
            Assert.Equal("Racer7", data.playerName);
            data.coinCount = 1234;
            data.diamondCount = 56;
            // Written back to disk so the next host process starts with the edited values.
            LTLocalData.instance.SaveObj(SaveKey, data);
            LTLocalData.instance.SaveAll();

            // The restarted host must show both the saved name and the edited totals.
            var (output, _) = HostProcess.Run(save, "wait 5\nshow\n");
            Assert.Equal("input_name input=\"Racer7\"", Line(output, "input_name").Trim());
            Assert.Contains("text_value \"1234\"", output);
            Assert.Contains("text_value \"56\"", output);
            Directory.Delete(save, true);
        }
    }
}
