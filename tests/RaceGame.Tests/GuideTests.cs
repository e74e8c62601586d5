using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace RaceGame.Tests
{
    // The tutorial on road 0 and the steering hint, played through the host with typed commands.
    public class GuideTests
    {
        static string NewSave() { return Path.Combine(Path.GetTempPath(), "rg-guide-" + Guid.NewGuid().ToString("N")); }

        // Runs the host on a save folder with typed commands; gives what each show printed.
        static string[] RunHost(string save, string commands)
        {
            var (output, log) = HostProcess.Run(save, commands);
            Assert.DoesNotContain("NullReferenceException", log);
            return output.Split("open: ", StringSplitOptions.RemoveEmptyEntries);
        }

        // n drags of dx pixels on the race screen, a frame or two apart (a paused step moves one frame a drag).
        static string Drags(int dx, int n)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < n; i++)
                sb.Append("drag ui_fight/img_bg ").Append(dx).Append(" 0\nwait 0.02\n");
            return sb.ToString();
        }

        // From the main screen to the tutorial's fifth hint: each step waits for its pause, shows, then drags.
        static string ToTheLastFlight(int lastDrag)
        {
            return "wait 5\nclick btn_start\nwait 0.1\nshow\nwait 12\nshow\npress ui_fight/img_bg\n" + Drags(30, 30)
                + "wait 4\nshow\n" + Drags(-30, 40) + "wait 3\nshow\n" + Drags(-30, 40) + "wait 3\nshow\n" + Drags(30, 40)
                + "wait 12\nshow\n" + Drags(30, 4) + Drags(lastDrag, 8) + "wait 0.5\nshow\n";
        }

        static void AssertHint(string screen, string text, string anim)
        {
            Assert.StartsWith("UI_Fight, UI_ForceGuide", screen);
            Assert.Contains("ui_force_guide anim=" + anim + "\n    text_hint \"" + text + "\"", screen);
        }

        static void AssertSkipWon(string screen)
        {
            Assert.StartsWith("UI_End", screen);
            Assert.Contains("text_rank \"第1名\"", screen);
            Assert.Contains("img_title_win", screen);
            Assert.Contains("text_reward_coin \"50\"", screen);
        }

        [Fact]
        public void TutorialPlaysThroughToAWinAndTheNextStartIsARace()
        {
            string save = NewSave();
            var shows = RunHost(save, ToTheLastFlight(30) + "wait 5\nshow\nclick btn_get\nwait 3\nclick btn_start\nwait 0.5\nshow\n");

            // The fake loading screen instead of the match screen, then the six steps.
            Assert.Contains("ui_fakeload", shows[0]);
            Assert.DoesNotContain("UI_Match", shows[0]);
            for (int i = 0; i < 5; i++)
                AssertHint(shows[i + 1], ForceGuideConfig.noticeStr[i], ForceGuideConfig.noticeAnim[i]);
            Assert.Contains("text_hint \"调整方向直接飞向终点\"", shows[6]);
            Assert.Contains("anim=nothing", shows[6]);
            // No opponent agents and no steering hint in the tutorial; the results: first, a win.
            Assert.DoesNotContain("UI_UserGuide", string.Concat(shows));
            Assert.StartsWith("UI_End", shows[7]);
            Assert.Contains("img_title_win", shows[7]);
            Assert.Contains("text_rank \"第1名\"", shows[7]);
            Assert.Contains("text_current_score \"新手教学:", shows[7]);
            // Done: the next start is a normal race.
            Assert.StartsWith("UI_Match", shows[8]);
            Directory.Delete(save, true);
        }

        [Fact]
        public void AFallRespawnsTheCarAtItsLanding()
        {
            string save = NewSave();
            var sb = new StringBuilder(ToTheLastFlight(300));
            for (int i = 0; i < 12; i++)
                sb.Append("wait 0.5\nshow\n");
            var shows = RunHost(save, sb.ToString());

            // Turned far off the end, the car falls: the notice, and the car is back at its first landing (d ≈ 170).
            var notice = shows.Skip(7).FirstOrDefault(s => s.Contains("text_hint \"调整好方向飞向终点吧\""));
            Assert.NotNull(notice);
            Assert.Contains("anim=nothing", notice);
            var progress = notice.Split('\n').First(l => l.Contains("hprogress_progress"));
            Assert.True(float.Parse(progress.Split('=')[1]) < 0.6f, progress);
            Directory.Delete(save, true);
        }

        [Fact]
        public void SkipGivesTheResultsAndTheFirstRaceOfTheDayShowsTheSteeringHint()
        {
            string save = NewSave();
            var shows = RunHost(save, "wait 5\nclick btn_start\nwait 12\nshow\nclick btn_close\nwait 1\nshow\nclick btn_get\nwait 3\n"
                + "click btn_set\nwait 1\nclick btn_guide\nwait 12\nclick btn_close\nwait 1\nshow\nclick btn_get\nwait 3\n"
                + "click btn_start\nwait 7.5\nshow\npress ui_fight/img_bg\nwait 0.2\nshow\nrelease ui_fight/img_bg\nwait 5.2\nshow\n"
                + "click ui_user_guide/img_bg\nwait 0.5\nshow\n");
            string[] open = shows.Select(s => s.Split('\n')[0]).ToArray();

            AssertHint(shows[0], ForceGuideConfig.noticeStr[0], "right");
            // The skip finishes the main car: first, the tutorial done.
            AssertSkipWon(shows[1]);
            // Replayed from the settings and skipped again: the same results, with the view loaded before.
            AssertSkipWon(shows[2]);
            // The next start is a race; its start shows the hint, a press closes it, idle time opens it, a click closes it.
            Assert.Contains("UI_UserGuide", open[3]);
            Assert.DoesNotContain("UI_ForceGuide", open[3]);
            Assert.DoesNotContain("UI_UserGuide", open[4]);
            // (An opponent may knock the idle car off: a death closes the hint.)
            Assert.True(open[5].Contains("UI_UserGuide") != open[5].Contains("UI_Dead"), open[5]);
            Assert.DoesNotContain("UI_UserGuide", open[6]);

            // Later the same day the race starts without it.
            shows = RunHost(save, "wait 5\nclick btn_start\nwait 8\nshow\n");
            Assert.StartsWith("UI_Fight", shows[0]);
            Assert.DoesNotContain("UI_UserGuide", shows[0]);
            Directory.Delete(save, true);
        }

        [Fact]
        public void SteeringHintIsDueOncePerDay()
        {
            var data = new GameData();
            data.SafeCheck();
            Assert.True(data.shouldShowUserGuide);
            Assert.Equal(DateTime.Now.Date, new DateTime(data._lastUserGuideShowTick).Date);

            data.SafeCheck();
            Assert.False(data.shouldShowUserGuide);

            data._lastUserGuideShowTick = DateTime.Now.AddDays(-1).Ticks;
            data.SafeCheck();
            Assert.True(data.shouldShowUserGuide);
        }
    }
}
