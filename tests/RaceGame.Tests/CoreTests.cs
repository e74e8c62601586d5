using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using AlnoLor;
using UnityEngine;
using Xunit;

namespace RaceGame.Tests
{
    // The framework core (timers, events, states, saves).
    public class CoreTests
    {
        [Serializable]
        public class Part
        {
            public int n;
            public List<int> values = new List<int>();
        }

        [Fact]
        public void SavesSurviveARestartOnlyAfterSave()
        {
            var dir = Path.Combine(Path.GetTempPath(), "racegame-test-" + Guid.NewGuid().ToString("N"));
            Application.SetPaths(dir, dir);
            LTLocalData.instance.SaveLong("time", 1234567890123L);
            LTLocalData.instance.SaveObj("obj", new Part { n = 5, values = new List<int> { 1, 2 } });
            LTLocalData.instance.SaveAll();
            // This value is written after SaveAll, so after the reload below the test expects the
            // default 0 rather than 9.
            LTLocalData.instance.SaveInt("late", 9);
            Application.SetPaths(dir, dir); // a restart
            Assert.Equal(1234567890123L, LTLocalData.instance.GetLong("time"));
            var obj = LTLocalData.instance.GetObj<Part>("obj");
            Assert.Equal(5, obj.n);
            Assert.Equal(new[] { 1, 2 }, obj.values);
            Assert.Equal(0, LTLocalData.instance.GetInt("late"));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void TimersRepeatStopAndCanBeRemoved()
        {
            StandInLoop.Reset();
            var tm = LTTimeManager.instance;
            int three = 0, forever = 0, once = 0, self = 0, selfId = 0;
            // The third argument is the repeat count; as the assertions below expect, -1 repeats
            // without end, and a call without it fires once.
            tm.AddTimer(1f, () => three++, 3);
            int foreverId = tm.AddTimer(0.5f, () => forever++, -1);
            tm.AddTimer(1, () => once++);
            // selfId is still 0 when the lambda is built, but the lambda reads the variable only
            // when it runs, after the assignment, so it removes itself on its first call at 0.1 s.
            selfId = tm.AddTimer(0.1f, () => { self++; tm.RemoveTimer(selfId); }, -1);
            // ceil(59 - 0.001) gives 59 frames, that is 59/60 s, just short of the first
            // one-second tick.
            StandInLoop.RunFor(59 / 60f);
            Assert.Equal(0, three);
            StandInLoop.RunFrame(); // one second
            Assert.Equal(1, three);
            // 180 more frames bring the clock to 4 s. The three-times timer fires at 1, 2 and 3 s,
            // the one-shot fires only at 1 s, and the 0.5 s timer fires 8 times.
            StandInLoop.RunFor(3);
            Assert.Equal(3, three);
            Assert.Equal(1, once);
            Assert.Equal(1, self);
            Assert.Equal(8, forever);
            tm.RemoveTimer(foreverId);
            StandInLoop.RunFor(1);
            Assert.Equal(8, forever);
        }

        [Fact]
        public void TimerAddedFromAnotherThreadRunsOnTheMainThread()
        {
            StandInLoop.Reset();
            var helper = MonoHelper.instance; // LTSimpleClient makes it before its threads start
            int main = Thread.CurrentThread.ManagedThreadId, ranOn = -1;
            // The timer is added on a pool thread, and Wait blocks until that call returns. Even
            // with a delay of 0 the callback has not run yet; it runs during the next RunFrame on
            // this thread, which is where the loop installs its main-thread context.
            Task.Run(() => LTTimeManager.instance.AddTimerByInt(0, () => ranOn = Thread.CurrentThread.ManagedThreadId, 1)).Wait();
            Assert.Equal(-1, ranOn);
            StandInLoop.RunFrame();
            Assert.Equal(main, ranOn);
        }

        [Fact]
        public void EventsRunInOrderAndHandlersMayChangeWhileSending()
        {
            var log = new List<string>();
            const string id = "TEST_EVENT";
            Action<object> second = o => log.Add("second");
            Action<object> late = o => log.Add("late");
            LTEventCenter.Regist(id, o =>
            {
                log.Add("first:" + o);
                LTEventCenter.Remove(id, second);
                LTEventCenter.Regist(id, late);
            });
            LTEventCenter.Regist(id, second);
            // The expected log traces the rules. In the first send, second is not run, because
            // first removed it during that send, and late, which first added, is not run either.
            // The send without an argument gives "first:" and then late. An id nobody listens to
            // adds nothing and throws nothing.
            LTEventCenter.SendNotify(id, 5);
            LTEventCenter.SendNotify(id);
            LTEventCenter.SendNotify("TEST_NOBODY_LISTENS");
            Assert.Equal(new[] { "first:5", "first:", "late" }, log);
        }

        class State : BaseState
        {
            readonly List<string> _log;
            public State(int id, List<string> log) { this.id = id; _log = log; }
            /// <summary>
            /// A null exitState adds nothing after the sign, so the first entry reads "enter1&lt;".
            /// </summary>
            public override void OnEnter(BaseState exitState) { _log.Add("enter" + id + "<" + exitState?.id); }
            public override void OnExit(BaseState enterState) { _log.Add("exit" + id); }
            public override void OnRuning(float dt) { _log.Add("run" + id); }
        }

        [Fact]
        public void StateChangeExitsThenEntersAlsoForTheCurrentState()
        {
            var log = new List<string>();
            var fsm = new StateMachine<State>();
            // With no states added yet, running does nothing and currState stays null.
            fsm.OnRunning(0.1f);
            Assert.Null(fsm.currState);
            fsm.Add(new State(1, log));
            fsm.Add(new State(2, log));
            fsm.ChangeState(1);
            fsm.ChangeState(2);
            // Changing to the current state still exits it and enters it again, passing itself as
            // the exit state, which gives "enter2<2".
            fsm.ChangeState(2);
            fsm.ChangeState(9); // unknown: logged, state kept
            fsm.OnRunning(0.1f);
            Assert.Equal(new[] { "enter1<", "exit1", "enter2<1", "exit2", "enter2<2", "run2" }, log);
            Assert.Equal(2, fsm.currState.id);
        }
    }
}
