using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using AlnoLor;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace RaceGame.Tests
{
    // The stand-in engine's rules and the framework core (timers, events, states, saves).
    public class CoreTests
    {
        class Probe : MonoBehaviour
        {
            public List<string> log = new List<string>();
            void Awake() { log.Add("Awake"); }
            void OnEnable() { log.Add("OnEnable"); }
            void Start() { log.Add("Start"); }
            void Update() { log.Add("Update"); }
            void OnDisable() { log.Add("OnDisable"); }
            void OnDestroy() { log.Add("OnDestroy"); }
        }

        [Serializable]
        public class Part
        {
            public int n;
            public Transform target;
            public List<int> values = new List<int>();
        }

        class Holder : MonoBehaviour
        {
            public int count;
            [SerializeField] float _speed;
            int _hidden;
            public Transform child;
            public GameObject outside;
            public Part part;
            public AnimationCurve curve;
            public int countInAwake;
            public float speed { get { return _speed; } set { _speed = value; } }
            public int hidden { get { return _hidden; } set { _hidden = value; } }
            void Awake() { countInAwake = count; }
        }

        class Data : ScriptableObject
        {
            public Vector3 startPos;
            public List<float> list = new List<float>();
        }

        [Fact]
        public void LifecycleAndDestroyedObjectsReadAsNull()
        {
            StandInLoop.Reset();
            var go = new GameObject("probe");
            var p = go.AddComponent<Probe>();
            Assert.Equal("Awake OnEnable", string.Join(" ", p.log));
            StandInLoop.RunFrame();
            go.SetActive(false);
            go.SetActive(true);
            Assert.Equal("Awake OnEnable Start Update OnDisable OnEnable", string.Join(" ", p.log));

            Object.Destroy(go);
            Assert.False(go == null); // Destroy waits for the end of the frame
            StandInLoop.RunFrame();
            Assert.EndsWith("Update OnDisable OnDestroy", string.Join(" ", p.log));
            Assert.True(go == null);
            Assert.True(p == null);
            Assert.True(p.Equals(null));
            Assert.False(ReferenceEquals(p, null));
        }

        [Fact]
        public void InstantiateCopiesSerializedFieldsAndRemapsInnerReferences()
        {
            StandInLoop.Reset();
            var root = new GameObject("root");
            var kid = new GameObject("kid");
            kid.transform.SetParent(root.transform);
            var outside = new GameObject("outside");
            var h = root.AddComponent<Holder>();
            h.count = 3;
            h.speed = 2.5f;
            h.hidden = 7;
            h.child = kid.transform;
            h.outside = outside;
            h.part = new Part { n = 4, target = kid.transform };
            h.part.values.Add(1);
            h.curve = new AnimationCurve(new Keyframe(0, 0, 0, 0), new Keyframe(1, 2, 0, 0));

            var copy = Object.Instantiate(h);
            Assert.NotSame(h, copy);
            Assert.Equal("root(Clone)", copy.name);
            Assert.Equal(3, copy.countInAwake); // fields are in place before Awake
            Assert.Equal(2.5f, copy.speed);
            Assert.Equal(0, copy.hidden); // private and not serialized
            Assert.Same(copy.transform.Find("kid"), copy.child);
            Assert.NotSame(kid.transform, copy.child);
            Assert.Same(outside, copy.outside);
            Assert.NotSame(h.part, copy.part);
            Assert.Equal(4, copy.part.n);
            Assert.Same(copy.child, copy.part.target);
            copy.part.values.Add(2);
            Assert.Single(h.part.values);
            Assert.NotSame(h.curve, copy.curve);
            Assert.Equal(2f, copy.curve.Evaluate(1));

            var data = ScriptableObject.CreateInstance<Data>();
            data.list.Add(1);
            var dataCopy = Object.Instantiate(data);
            dataCopy.startPos = new Vector3(1, 2, 3);
            dataCopy.list.Add(2);
            Assert.Equal(Vector3.zero, data.startPos);
            Assert.Single(data.list);
        }

        [Fact]
        public void SavesSurviveARestartOnlyAfterSave()
        {
            var dir = Path.Combine(Path.GetTempPath(), "racegame-test-" + Guid.NewGuid().ToString("N"));
            Application.SetPaths(dir, dir);
            LTLocalData.instance.SaveLong("time", 1234567890123L);
            LTLocalData.instance.SaveObj("obj", new Part { n = 5, values = new List<int> { 1, 2 } });
            LTLocalData.instance.SaveAll();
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
            tm.AddTimer(1f, () => three++, 3);
            int foreverId = tm.AddTimer(0.5f, () => forever++, -1);
            tm.AddTimer(1, () => once++);
            selfId = tm.AddTimer(0.1f, () => { self++; tm.RemoveTimer(selfId); }, -1);
            StandInLoop.RunFor(59 / 60f);
            Assert.Equal(0, three);
            StandInLoop.RunFrame(); // one second
            Assert.Equal(1, three);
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
            Task.Run(() => LTTimeManager.instance.AddTimerByInt(0, () => ranOn = Thread.CurrentThread.ManagedThreadId, 1)).Wait();
            Assert.Equal(-1, ranOn);
            StandInLoop.RunFrame();
            Assert.Equal(main, ranOn);
        }

        [Fact]
        public void AwaitersResumeOnTheMainThreadOnGameTime()
        {
            StandInLoop.Reset();
            var frames = new List<int>();
            async void Run()
            {
                await Awaiters.NextFrame;
                frames.Add(Time.frameCount);
                await Awaiters.Seconds(1);
                frames.Add(Time.frameCount);
                await Task.Run(() => { });
                frames.Add(Thread.CurrentThread.ManagedThreadId);
            }
            Run();
            Assert.Empty(frames);
            StandInLoop.RunFor(61 / 60f);
            for (int i = 0; i < 400 && frames.Count < 3; i++) // the task ends on a pool thread
            {
                Thread.Sleep(5);
                StandInLoop.RunFrame();
            }
            Assert.Equal(new[] { 1, 61, Thread.CurrentThread.ManagedThreadId }, frames);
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
            LTEventCenter.SendNotify(id, 5);
            LTEventCenter.SendNotify(id);
            LTEventCenter.SendNotify("TEST_NOBODY_LISTENS");
            Assert.Equal(new[] { "first:5", "first:", "late" }, log);
        }

        class State : BaseState
        {
            readonly List<string> _log;
            public State(int id, List<string> log) { this.id = id; _log = log; }
            public override void OnEnter(BaseState exitState) { _log.Add("enter" + id + "<" + exitState?.id); }
            public override void OnExit(BaseState enterState) { _log.Add("exit" + id); }
            public override void OnRuning(float dt) { _log.Add("run" + id); }
        }

        [Fact]
        public void StateChangeExitsThenEntersAlsoForTheCurrentState()
        {
            var log = new List<string>();
            var fsm = new StateMachine<State>();
            fsm.OnRunning(0.1f);
            Assert.Null(fsm.currState);
            fsm.Add(new State(1, log));
            fsm.Add(new State(2, log));
            fsm.ChangeState(1);
            fsm.ChangeState(2);
            fsm.ChangeState(2);
            fsm.ChangeState(9); // unknown: logged, state kept
            fsm.OnRunning(0.1f);
            Assert.Equal(new[] { "enter1<", "exit1", "enter2<1", "exit2", "enter2<2", "run2" }, log);
            Assert.Equal(2, fsm.currState.id);
        }
    }
}
